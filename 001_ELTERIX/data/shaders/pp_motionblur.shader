void main(){gl_Position=ftransform();gl_TexCoord[0]=gl_MultiTexCoord0;gl_FrontColor=gl_Color;}
//fragment
uniform sampler2D colorMap,accumMap;
void main(){vec2 u=gl_TexCoord[0].xy;gl_FragColor=vec4(mix(texture2D(accumMap,u).rgb,texture2D(colorMap,u).rgb,0.6),1.0);}
