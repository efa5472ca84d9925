varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform sampler2D normalMap,depthMap,colorMap,specularMap;
uniform int fogType;
uniform float lightNum;
uniform vec2 planes;
void main(){
vec2 u=gl_TexCoord[0].xy;
float d=texture2D(depthMap,u).r;
if(d==1.0)discard;
float z=planes.y/(d+planes.x),a=1.0;
vec3 p=r*(z/-r.z),N=normalize(texture2D(normalMap,u).xyz*2.0-1.0);
vec4 c=texture2D(colorMap,u),s=texture2D(specularMap,u);
vec3 L=gl_LightSource[0].position.xyz-p;
float l=length(L);
L/=l;
a=1.0/(gl_LightSource[0].constantAttenuation+gl_LightSource[0].linearAttenuation*l+gl_LightSource[0].quadraticAttenuation*l*l);
vec3 H=normalize(L-normalize(p));
vec3 o=(gl_LightSource[0].ambient.rgb+gl_LightSource[0].diffuse.rgb*max(dot(N,L),0.0)*a)*c.rgb
+gl_LightSource[0].specular.rgb*s.rgb*pow(max(dot(N,H),0.0),max(s.a*128.0,1.0))*a;
if(fogType!=0)o=mix(o,gl_Fog.color.rgb,clamp((z-gl_Fog.start)/(gl_Fog.end-gl_Fog.start),0.0,1.0));
gl_FragColor=vec4(o,1.0);}
