varying vec3 n,t,v;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;n=gl_NormalMatrix*gl_Normal;t=gl_NormalMatrix*gl_MultiTexCoord1.xyz;v=vec3(gl_ModelViewMatrix*gl_Vertex);}
//fragment
uniform sampler2D tex0,tex1;
varying vec3 n,t,v;
void main(){
vec3 N=normalize(n),T=normalize(t-N*dot(N,t)),B=cross(N,T),V=normalize(-v);
vec2 u=gl_TexCoord[0].xy;
u+=(texture2D(tex1,u).a*0.04-0.02)*vec2(dot(V,T),dot(V,B));
vec3 m=texture2D(tex1,u).xyz*2.0-1.0;
gl_FragData[0]=vec4(normalize(m.x*T+m.y*B+m.z*N)*0.5+0.5,1.0);
gl_FragData[1]=texture2D(tex0,u);
gl_FragData[2]=vec4(gl_FrontMaterial.specular.rgb,gl_FrontMaterial.shininess/128.0);}
