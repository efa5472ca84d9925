// Post effect: bloom, the frame plus a glow from its bright parts.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D colorMap;
uniform float strength;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    vec3 glow = vec3(0.0);
    // Sum the brightness above 0.6 over a 5x5 grid of taps, 0.006 apart.
    for (int i = -2; i < 3; i++)
    {
        for (int j = -2; j < 3; j++)
        {
            glow += max(texture2D(colorMap, texCoord + vec2(float(i), float(j)) * 0.006).rgb - 0.6, 0.0);
        }
    }
    gl_FragColor = vec4(texture2D(colorMap, texCoord).rgb + glow * strength * 0.08, 1.0);
}
