// Post effect: the frame with film grain, random grain plus a scrolling noise texture.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D colorMap;
uniform sampler2D noise;
uniform float t;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    // Per-pixel pseudo-random grain; the time offset gives new grain every frame.
    float grain = fract(sin(dot(floor(gl_FragCoord.xy) + fract(t * 7.13) * 97.0, vec2(12.9898, 78.233))) * 43758.5453);
    // The noise texture, tiled four times and scrolled with time.
    float noiseValue = texture2D(noise, texCoord * 4.0 + fract(t * vec2(3.1, 1.7))).r;
    gl_FragColor = vec4(texture2D(colorMap, texCoord).rgb + (grain + noiseValue - 1.0) * 0.15, 1.0);
}
