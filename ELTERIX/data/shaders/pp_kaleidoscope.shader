// Post effect: the frame seen through a turning kaleidoscope of mirrored 60-degree segments.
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
    vec2 fromCentre = gl_TexCoord[0].xy - 0.5;
    // 1.0471976 is 60 degrees in radians, one kaleidoscope segment.
    float segment = 1.0471976;
    // The angle around the centre, turning with time, wrapped into one segment.
    float angle = mod(atan(fromCentre.y, fromCentre.x) + t * 0.2, segment);
    // Mirror the segment's second half onto its first.
    angle = min(angle, segment - angle);
    gl_FragColor = vec4(texture2D(colorMap, 0.5 + length(fromCentre) * vec2(cos(angle), sin(angle))).rgb, 1.0);
}
