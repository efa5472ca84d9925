varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform vec3 eye,lightpos,diffuse;
uniform int maxIterations;
uniform float time,bass;
uniform vec4 metaball[10];
uniform samplerCube tex0;
float f(vec3 p){float s=0.0;for(int i=0;i<10;i++){vec3 v=p-metaball[i].xyz;s+=metaball[i].w/dot(v,v);}return s;}
void main(){
vec3 d=normalize(r);
float T=12.0/(1.0+0.2*bass),a=0.5,b=0.0;
gl_FragColor=textureCube(tex0,d);
for(int i=0;i<100;i++){b=a+0.06;if(f(eye+d*b)>T)break;a=b;}
if(f(eye+d*b)<T)return;
for(int i=0;i<32;i++){if(i>=maxIterations)break;float m=(a+b)*0.5;if(f(eye+d*m)>T)b=m;else a=m;}
vec3 p=eye+d*b,n=vec3(0.0);
for(int i=0;i<10;i++){vec3 v=p-metaball[i].xyz;float q=dot(v,v);n+=metaball[i].w*v/(q*q);}
n=normalize(n);
vec3 L=normalize(lightpos-p);
gl_FragColor=vec4(diffuse*(0.15+0.6*max(dot(n,L),0.0))+0.5*textureCube(tex0,reflect(d,n)).rgb+pow(max(dot(reflect(-L,n),-d),0.0),30.0),1.0);}
