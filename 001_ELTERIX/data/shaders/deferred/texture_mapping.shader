varying vec3 n;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;n=gl_NormalMatrix*gl_Normal;}
//fragment
uniform sampler2D tex0;
varying vec3 n;
void main(){
gl_FragData[0]=vec4(normalize(n)*0.5+0.5,1.0);
gl_FragData[1]=texture2D(tex0,gl_TexCoord[0].xy);
gl_FragData[2]=vec4(gl_FrontMaterial.specular.rgb,gl_FrontMaterial.shininess/128.0);}
