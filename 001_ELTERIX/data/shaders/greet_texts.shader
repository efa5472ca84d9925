void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D tex;
uniform int coord;
void main(){
vec2 u=gl_TexCoord[0].xy;
u.y=(31.0-float(coord)+u.y)/31.0;
gl_FragColor=texture2D(tex,u)*gl_Color;}
