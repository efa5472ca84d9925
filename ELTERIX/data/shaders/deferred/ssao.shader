// Screen-space ambient occlusion: a factor that darkens the frame where nearby geometry hides a pixel.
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
uniform sampler2D depthMap;
uniform sampler2D noiseMap;
uniform vec3 sv[32];
uniform mat4 projectionMatrix;
uniform vec2 planes;

// planes turns the 0..1 depth back into the view-space distance in front of the camera.
float depthToViewDistance(vec2 texCoord)
{
    return planes.y / (texture2D(depthMap, texCoord).r + planes.x);
}

void main()
{
    vec2 texCoord = gl_TexCoord[0].xy;
    gl_FragColor = vec4(1.0);
    // Depth 1.0 is the cleared background, left unoccluded.
    if (texture2D(depthMap, texCoord).r == 1.0)
        return;
    float viewDistance = depthToViewDistance(texCoord);
    float occlusion = 0.0;
    // The sample sphere's radius, 0.25..0.75, varied per pixel by the noise texture tiled 16 times.
    float radius = 0.5 * (0.5 + texture2D(noiseMap, texCoord * 16.0).r);
    // The view ray scaled so its z is -viewDistance gives the pixel's view-space position.
    vec3 viewPosition = viewRay * (viewDistance / -viewRay.z);
    // sv holds 32 points on the unit sphere.
    for (int i = 0; i < 32; i++)
    {
        vec3 samplePosition = viewPosition + sv[i] * radius;
        vec4 clipPosition = projectionMatrix * vec4(samplePosition, 1.0);
        // The scene's distance at the sample's screen point (clip space mapped to 0..1).
        float sceneDistance = depthToViewDistance(clipPosition.xy / clipPosition.w * 0.5 + 0.5);
        // Positive when the scene there lies in front of the sample.
        float depthDifference = -samplePosition.z - sceneDistance;
        if (depthDifference > 0.02 && depthDifference < 1.0)
            occlusion += 1.0;
    }
    // Up to 16 hidden samples (about half, on a flat surface) leave full light; all 32 give black.
    gl_FragColor = vec4(vec3(min(1.0, 2.0 - occlusion / 16.0)), 1.0);
}
