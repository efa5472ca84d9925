void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D noise;
uniform float t;
void main(){
vec2 p=floor(gl_FragCoord.xy*0.5)+fract(t*7.13)*97.0;
float h=fract(sin(dot(p,vec2(12.9898,78.233)))*43758.5453);
h*=texture2D(noise,gl_TexCoord[0].xy+fract(t*vec2(3.1,1.7))).r*1.5+0.25;
gl_FragColor=vec4(vec3(h*(0.85+0.15*sin(gl_FragCoord.y*3.1416))),1.0);}
