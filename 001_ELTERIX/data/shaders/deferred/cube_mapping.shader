varying vec3 n,v;
void main(){gl_Position=ftransform();n=gl_NormalMatrix*gl_Normal;v=vec3(gl_ModelViewMatrix*gl_Vertex);}
//fragment
uniform samplerCube tex0;
varying vec3 n,v;
void main(){
vec3 N=normalize(n);
gl_FragData[0]=vec4(N*0.5+0.5,1.0);
gl_FragData[1]=textureCube(tex0,reflect(normalize(v),N));
gl_FragData[2]=vec4(gl_FrontMaterial.specular.rgb,gl_FrontMaterial.shininess/128.0);}
