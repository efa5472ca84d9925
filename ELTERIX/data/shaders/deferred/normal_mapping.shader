// G-buffer pass: a textured surface whose normal comes from a tangent-space normal map.
varying vec3 viewNormal;
varying vec3 viewTangent;

void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    viewNormal = gl_NormalMatrix * gl_Normal;
    // Unit 1 carries the vertex tangent.
    viewTangent = gl_NormalMatrix * gl_MultiTexCoord1.xyz;
}

//fragment
uniform sampler2D tex0;
uniform sampler2D tex1;
varying vec3 viewNormal;
varying vec3 viewTangent;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    vec3 normal = normalize(viewNormal);
    // The tangent made perpendicular to the normal again after interpolation.
    vec3 tangent = normalize(viewTangent - normal * dot(normal, viewTangent));
    vec3 mappedNormal = texture2D(tex1, texCoord).xyz * 2.0 - 1.0;
    // The tangent-space normal turned into view space, then packed from -1..1 into 0..1.
    gl_FragData[0] = vec4(normalize(mappedNormal.x * tangent
        + mappedNormal.y * cross(normal, tangent)
        + mappedNormal.z * normal) * 0.5 + 0.5, 1.0);
    gl_FragData[1] = texture2D(tex0, texCoord);
    // Shininess (0..128 in GL) divided by 128 to fit the 0..1 target.
    gl_FragData[2] = vec4(gl_FrontMaterial.specular.rgb, gl_FrontMaterial.shininess / 128.0);
}
