// Post effect: the frame with its colours inverted.
void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D colorMap;

void main()
{
    gl_FragColor = vec4(1.0 - texture2D(colorMap, gl_TexCoord[0].xy).rgb, 1.0);
}
