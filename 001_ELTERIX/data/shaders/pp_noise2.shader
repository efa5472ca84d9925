void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D colorMap,noise;
uniform float t;
void main(){
vec2 u=gl_TexCoord[0].xy;
float g=fract(sin(dot(floor(gl_FragCoord.xy)+fract(t*7.13)*97.0,vec2(12.9898,78.233)))*43758.5453);
float n=texture2D(noise,u*4.0+fract(t*vec2(3.1,1.7))).r;
gl_FragColor=vec4(texture2D(colorMap,u).rgb+(g+n-1.0)*0.15,1.0);}
