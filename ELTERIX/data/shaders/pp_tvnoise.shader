// TV static: random grey grain over the screen, shaded by a noise texture and scanlines.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D noise;
uniform float t;

void main()
{
    // Cells of 2x2 pixels, offset by time so the grain changes every frame.
    vec2 cell = floor(gl_FragCoord.xy * 0.5) + fract(t * 7.13) * 97.0;
    // Pseudo-random grain, one value per cell.
    float grain = fract(sin(dot(cell, vec2(12.9898, 78.233))) * 43758.5453);
    grain *= texture2D(noise, gl_TexCoord[0].xy + fract(t * vec2(3.1, 1.7))).r * 1.5 + 0.25;
    // sin(y * pi) alternates sign from one pixel row to the next: scanlines.
    gl_FragColor = vec4(vec3(grain * (0.85 + 0.15 * sin(gl_FragCoord.y * 3.1416))), 1.0);
}
