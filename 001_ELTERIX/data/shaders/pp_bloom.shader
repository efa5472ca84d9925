void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D colorMap;
uniform float strength;
void main(){
vec2 u=gl_TexCoord[0].xy;
vec3 b=vec3(0.0);
for(int i=-2;i<3;i++)for(int j=-2;j<3;j++)b+=max(texture2D(colorMap,u+vec2(float(i),float(j))*0.006).rgb-0.6,0.0);
gl_FragColor=vec4(texture2D(colorMap,u).rgb+b*strength*0.08,1.0);}
