// G-buffer pass: a normal-mapped surface whose texture lookup is shifted by its height map (parallax).
varying vec3 viewNormal;
varying vec3 viewTangent;
varying vec3 viewPosition;

void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    viewNormal = gl_NormalMatrix * gl_Normal;
    // Unit 1 carries the vertex tangent.
    viewTangent = gl_NormalMatrix * gl_MultiTexCoord1.xyz;
    viewPosition = vec3(gl_ModelViewMatrix * gl_Vertex);
}

//fragment
uniform sampler2D tex0;
uniform sampler2D tex1;
varying vec3 viewNormal;
varying vec3 viewTangent;
varying vec3 viewPosition;

void main()
{
    vec3 normal = normalize(viewNormal);
    // The tangent made perpendicular to the normal again after interpolation.
    vec3 tangent = normalize(viewTangent - normal * dot(normal, viewTangent));
    vec3 bitangent = cross(normal, tangent);
    vec3 eyeDirection = normalize(-viewPosition);
    vec2 texCoord = gl_TexCoord[0].xy;
    // The height in the normal map's alpha, scaled to -0.02..0.02, shifts the lookup along the
    // eye direction's tangent-plane part.
    texCoord += (texture2D(tex1, texCoord).a * 0.04 - 0.02) * vec2(dot(eyeDirection, tangent), dot(eyeDirection, bitangent));
    vec3 mappedNormal = texture2D(tex1, texCoord).xyz * 2.0 - 1.0;
    // The tangent-space normal turned into view space, then packed from -1..1 into 0..1.
    gl_FragData[0] = vec4(normalize(mappedNormal.x * tangent
        + mappedNormal.y * bitangent
        + mappedNormal.z * normal) * 0.5 + 0.5, 1.0);
    gl_FragData[1] = texture2D(tex0, texCoord);
    // Shininess (0..128 in GL) divided by 128 to fit the 0..1 target.
    gl_FragData[2] = vec4(gl_FrontMaterial.specular.rgb, gl_FrontMaterial.shininess / 128.0);
}
