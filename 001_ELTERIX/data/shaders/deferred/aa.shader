varying vec3 r;
void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;r=gl_MultiTexCoord1.xyz/gl_MultiTexCoord1.w;}
//fragment
varying vec3 r;
uniform sampler2D normalMap,colorMap,depthMap;
vec3 n(vec2 p){return texture2D(normalMap,p).xyz*2.0-1.0;}
void main(){
vec2 u=gl_TexCoord[0].xy,x=vec2(dFdx(u.x),0.0),y=vec2(0.0,dFdy(u.y));
vec3 m=n(u);
float e=clamp(2.0-0.5*(dot(m,n(u+x))+dot(m,n(u-x))+dot(m,n(u+y))+dot(m,n(u-y))),0.0,1.0);
vec3 b=(texture2D(colorMap,u+x)+texture2D(colorMap,u-x)+texture2D(colorMap,u+y)+texture2D(colorMap,u-y)).rgb*0.25;
gl_FragColor=vec4(mix(texture2D(colorMap,u).rgb,b,e*0.5),1.0);
gl_FragDepth=texture2D(depthMap,u).r;}
