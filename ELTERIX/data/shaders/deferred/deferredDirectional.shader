// Adds the directional light's light to the frame, in screen space, from the G-buffer.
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
uniform sampler2D depthMap;
uniform sampler2D colorMap;
uniform sampler2D specularMap;
uniform int fogType;
uniform float lightNum;
uniform vec2 planes;

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    float depth = texture2D(depthMap, texCoord).r;
    // Depth 1.0 is the cleared background, which no light reaches.
    if (depth == 1.0)
        discard;
    // planes turns the 0..1 depth back into the view-space distance in front of the camera.
    float viewDistance = planes.y / (depth + planes.x);
    float attenuation = 1.0;
    // The view ray scaled so its z is -viewDistance gives the pixel's view-space position.
    vec3 viewPosition = viewRay * (viewDistance / -viewRay.z);
    vec3 normal = normalize(texture2D(normalMap, texCoord).xyz * 2.0 - 1.0);
    vec4 diffuseColor = texture2D(colorMap, texCoord);
    vec4 specular = texture2D(specularMap, texCoord);
    vec3 lightDirection = normalize(gl_LightSource[0].position.xyz);
    vec3 halfVector = normalize(lightDirection - normalize(viewPosition));
    // The specular map's alpha holds shininess / 128.
    vec3 color = (gl_LightSource[0].ambient.rgb + gl_LightSource[0].diffuse.rgb * max(dot(normal, lightDirection), 0.0) * attenuation) * diffuseColor.rgb
        + gl_LightSource[0].specular.rgb * specular.rgb * pow(max(dot(normal, halfVector), 0.0), max(specular.a * 128.0, 1.0)) * attenuation;
    if (fogType != 0)
        color = mix(color, gl_Fog.color.rgb, clamp((viewDistance - gl_Fog.start) / (gl_Fog.end - gl_Fog.start), 0.0, 1.0));
    gl_FragColor = vec4(color, 1.0);
}
