// Post effect: motion blur, the new frame mixed over the accumulated earlier frames.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D colorMap;
uniform sampler2D accumMap;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    gl_FragColor = vec4(mix(texture2D(accumMap, texCoord).rgb, texture2D(colorMap, texCoord).rgb, 0.6), 1.0);
}
