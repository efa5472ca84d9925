varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform sampler2D depthMap,noiseMap;
uniform vec3 sv[32];
uniform mat4 projectionMatrix;
uniform vec2 planes;
float Z(vec2 p){return planes.y/(texture2D(depthMap,p).r+planes.x);}
void main(){
vec2 u=gl_TexCoord[0].xy;
gl_FragColor=vec4(1.0);
if(texture2D(depthMap,u).r==1.0)return;
float z=Z(u),o=0.0,k=0.5*(0.5+texture2D(noiseMap,u*16.0).r);
vec3 p=r*(z/-r.z);
for(int i=0;i<32;i++){
vec3 q=p+sv[i]*k;
vec4 c=projectionMatrix*vec4(q,1.0);
float s=Z(c.xy/c.w*0.5+0.5),w=-q.z-s;
if(w>0.02&&w<1.0)o+=1.0;}
gl_FragColor=vec4(vec3(min(1.0,2.0-o/16.0)),1.0);}
