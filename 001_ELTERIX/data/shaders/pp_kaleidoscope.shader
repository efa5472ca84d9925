void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D colorMap;
uniform float t;
void main(){
vec2 p=gl_TexCoord[0].xy-0.5;
float s=1.0471976,a=mod(atan(p.y,p.x)+t*0.2,s);
a=min(a,s-a);
gl_FragColor=vec4(texture2D(colorMap,0.5+length(p)*vec2(cos(a),sin(a))).rgb,1.0);}
