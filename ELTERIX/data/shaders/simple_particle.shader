// Particles: each a textured point sprite, sized by its distance and tinted by its colour.
void main()
{
    vec4 eyePosition = gl_ModelViewMatrix * vec4(gl_Vertex.xyz, 1.0);
    gl_Position = gl_ProjectionMatrix * eyePosition;
    // gl_Vertex.w carries the particle size; point size scaled by distance, at least one pixel.
    gl_PointSize = max(gl_Vertex.w * 600.0 / -eyePosition.z, 1.0);
    // Point sprites replace this coordinate across the point (GL_COORD_REPLACE, set by the Renderer).
    gl_TexCoord[0] = vec4(0.5, 0.5, 0.0, 1.0);
    gl_FrontColor = gl_Color;
}

//fragment
uniform sampler2D tex0;

void main()
{
    gl_FragColor = texture2D(tex0, gl_TexCoord[0].xy) * gl_Color;
}
