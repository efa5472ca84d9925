// Intro text: shows line "coord" of the four stacked in the text image.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D tex;
uniform int coord;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    // Map v into the band of line "coord"; v = 1 is the image's top, so line 1 is the top band.
    texCoord.y = (4.0 - float(coord) + texCoord.y) / 4.0;
    gl_FragColor = texture2D(tex, texCoord) * gl_Color;
}
