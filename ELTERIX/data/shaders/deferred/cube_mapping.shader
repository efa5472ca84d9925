// G-buffer pass: a mirror-like surface coloured by the cube map in its reflected view direction.
varying vec3 viewNormal;
varying vec3 viewPosition;

void main()
{
    gl_Position = ftransform();
    viewNormal = gl_NormalMatrix * gl_Normal;
    viewPosition = vec3(gl_ModelViewMatrix * gl_Vertex);
}

//fragment
uniform samplerCube tex0;
varying vec3 viewNormal;
varying vec3 viewPosition;

void main()
{
    vec3 normal = normalize(viewNormal);
    // The normal packed from -1..1 into 0..1.
    gl_FragData[0] = vec4(normal * 0.5 + 0.5, 1.0);
    gl_FragData[1] = textureCube(tex0, reflect(normalize(viewPosition), normal));
    // Shininess (0..128 in GL) divided by 128 to fit the 0..1 target.
    gl_FragData[2] = vec4(gl_FrontMaterial.specular.rgb, gl_FrontMaterial.shininess / 128.0);
}
