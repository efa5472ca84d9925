varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform vec3 e,lightpos,diffuse;
uniform float time,fft;
uniform samplerCube tex0;
void main(){
vec3 d=normalize(r);
float a=max(dot(d.xy,d.xy),1e-6),b=dot(e.xy,d.xy),c=dot(e.xy,e.xy)-1.0;
float t=(-b+sqrt(max(b*b-a*c,0.0)))/a;
vec3 p=e+d*t,n=normalize(vec3(-p.xy,0.0)),L=lightpos-p;
float s=0.6+0.4*sin(p.z*4.0+time*3.0)*sin(atan(p.y,p.x)*6.0+time);
vec3 x=textureCube(tex0,normalize(vec3(p.xy,sin(p.z*0.5)))).rgb*(1.0+fft);
float l=0.3+max(dot(n,normalize(L)),0.0);
gl_FragColor=vec4((diffuse*s+x)*l*exp(-0.03*t),1.0);}
