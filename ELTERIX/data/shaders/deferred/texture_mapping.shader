// G-buffer pass: a plainly textured surface with its interpolated vertex normal.
varying vec3 viewNormal;

void main()
{
    gl_Position = ftransform();
    gl_TexCoord[0] = gl_MultiTexCoord0;
    viewNormal = gl_NormalMatrix * gl_Normal;
}

//fragment
uniform sampler2D tex0;
varying vec3 viewNormal;

void main()
{
    // The normal packed from -1..1 into 0..1.
    gl_FragData[0] = vec4(normalize(viewNormal) * 0.5 + 0.5, 1.0);
    gl_FragData[1] = texture2D(tex0, gl_TexCoord[0].xy);
    // Shininess (0..128 in GL) divided by 128 to fit the 0..1 target.
    gl_FragData[2] = vec4(gl_FrontMaterial.specular.rgb, gl_FrontMaterial.shininess / 128.0);
}
