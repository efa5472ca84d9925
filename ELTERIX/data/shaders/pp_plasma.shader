// Post effect: the frame warped by moving plasma waves.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D colorMap;
uniform float t;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    // Shift the lookup by a small sum of sine waves travelling with time.
    texCoord += 0.01 * vec2(
        sin(texCoord.y * 10.0 + t * 2.0) + sin((texCoord.x + texCoord.y) * 7.0 + t * 1.3),
        sin(texCoord.x * 9.0 - t * 1.7) + sin(length(texCoord - 0.5) * 12.0 - t * 2.3));
    gl_FragColor = vec4(texture2D(colorMap, texCoord).rgb, 1.0);
}
