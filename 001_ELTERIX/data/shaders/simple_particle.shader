void main(){
vec4 e=gl_ModelViewMatrix*vec4(gl_Vertex.xyz,1.0);
gl_Position=gl_ProjectionMatrix*e;
gl_PointSize=max(gl_Vertex.w*600.0/-e.z,1.0);
gl_TexCoord[0]=vec4(0.5,0.5,0.0,1.0);
gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D tex0;
void main(){gl_FragColor=texture2D(tex0,gl_TexCoord[0].xy)*gl_Color;}
