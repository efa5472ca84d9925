varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform vec4 c;
uniform vec3 eye,diffuse;
uniform float epsilon,delta,threshold,radius_2;
uniform int maxIterations;
vec4 qm(vec4 a,vec4 b){return vec4(a.x*b.x-dot(a.yzw,b.yzw),a.x*b.yzw+b.x*a.yzw+cross(a.yzw,b.yzw));}
float de(vec3 p){
vec4 z=vec4(p,0.0),d=vec4(1.0,0.0,0.0,0.0);
for(int i=0;i<64;i++){
if(i>=maxIterations)break;
d=2.0*qm(z,d);z=qm(z,z)+c;
if(dot(z,z)>threshold)break;}
float l=length(z);
return 0.5*l*log(l)/length(d);}
void main(){
vec3 f=dot(eye,eye)>0.0?normalize(-eye):vec3(0.0,0.0,-1.0),s=normalize(cross(f,vec3(0.0,1.0,0.0)));
vec3 d=normalize(r.x*s+r.y*cross(s,f)-r.z*f),p=eye;
float b=dot(p,d),h=b*b-dot(p,p)+radius_2;
gl_FragColor=vec4(0.0,0.0,0.0,1.0);
if(h<0.0)return;
p+=d*(-b-sqrt(h));
for(int i=0;i<128;i++){
float e=de(p);
if(e<epsilon){
vec2 k=vec2(max(delta,0.001),0.0);
vec3 n=normalize(vec3(de(p+k.xyy)-de(p-k.xyy),de(p+k.yxy)-de(p-k.yxy),de(p+k.yyx)-de(p-k.yyx)));
gl_FragColor=vec4(diffuse*(0.2+0.8*abs(dot(n,d))),1.0);return;}
p+=d*e;
if(dot(p,p)>radius_2+0.01)return;}}
