void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D colorMap;
uniform float t;
void main(){
vec2 u=gl_TexCoord[0].xy;
u+=0.01*vec2(sin(u.y*10.0+t*2.0)+sin((u.x+u.y)*7.0+t*1.3),sin(u.x*9.0-t*1.7)+sin(length(u-0.5)*12.0-t*2.3));
gl_FragColor=vec4(texture2D(colorMap,u).rgb,1.0);}
