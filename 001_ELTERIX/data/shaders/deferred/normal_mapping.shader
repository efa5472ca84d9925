varying vec3 n,t;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;n=gl_NormalMatrix*gl_Normal;t=gl_NormalMatrix*gl_MultiTexCoord1.xyz;}
//fragment
uniform sampler2D tex0,tex1;
varying vec3 n,t;
void main(){
vec2 u=gl_TexCoord[0].xy;
vec3 N=normalize(n),T=normalize(t-N*dot(N,t)),m=texture2D(tex1,u).xyz*2.0-1.0;
gl_FragData[0]=vec4(normalize(m.x*T+m.y*cross(N,T)+m.z*N)*0.5+0.5,1.0);
gl_FragData[1]=texture2D(tex0,u);
gl_FragData[2]=vec4(gl_FrontMaterial.specular.rgb,gl_FrontMaterial.shininess/128.0);}
