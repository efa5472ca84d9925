// Anti-aliasing pass: softens edges where the G-buffer normals bend, and writes the scene depth back.
varying vec3 viewRay;

void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    // Unit 1 carries the unprojected screen corner, so the ray interpolates to each pixel's.
    viewRay = gl_MultiTexCoord1.xyz / gl_MultiTexCoord1.w;
}

//fragment
varying vec3 viewRay;
uniform sampler2D normalMap;
uniform sampler2D colorMap;
uniform sampler2D depthMap;

// Unpacks the G-buffer normal from 0..1 back to -1..1.
vec3 normalAt(vec2 texCoord)
{
    return texture2D(normalMap, texCoord).xyz * 2.0 - 1.0;
}

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    // One pixel across and one pixel down, in texture coordinates.
    vec2 offsetX = vec2(dFdx(texCoord.x), 0.0);
    vec2 offsetY = vec2(0.0, dFdy(texCoord.y));
    vec3 centreNormal = normalAt(texCoord);
    // 0 where the four neighbours' normals match the centre's, rising to 1 as they bend away.
    float edge = clamp(2.0 - 0.5 * (dot(centreNormal, normalAt(texCoord + offsetX))
        + dot(centreNormal, normalAt(texCoord - offsetX))
        + dot(centreNormal, normalAt(texCoord + offsetY))
        + dot(centreNormal, normalAt(texCoord - offsetY))), 0.0, 1.0);
    vec3 blurred = (texture2D(colorMap, texCoord + offsetX)
        + texture2D(colorMap, texCoord - offsetX)
        + texture2D(colorMap, texCoord + offsetY)
        + texture2D(colorMap, texCoord - offsetY)).rgb * 0.25;
    gl_FragColor = vec4(mix(texture2D(colorMap, texCoord).rgb, blurred, edge * 0.5), 1.0);
    gl_FragDepth = texture2D(depthMap, texCoord).r;
}
