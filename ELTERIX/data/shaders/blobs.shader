// Metaballs, ray-marched per pixel in front of a cube map that they reflect.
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
uniform vec3 eye;
uniform vec3 lightpos;
uniform vec3 diffuse;
uniform int maxIterations;
uniform float time;
uniform float bass;
uniform vec4 metaball[10];
uniform samplerCube tex0;

// The sum of each ball's strength (w) over its squared distance from the point.
float field(vec3 point)
{
    float sum = 0.0;
    for (int i = 0; i < 10; i++)
    {
        vec3 fromBall = point - metaball[i].xyz;
        sum += metaball[i].w / dot(fromBall, fromBall);
    }
    return sum;
}

void main()
{
    vec3 rayDirection = normalize(viewRay);
    // The surface is where the field reaches the threshold; the bass makes the balls swell.
    float threshold = 12.0 / (1.0 + 0.2 * bass);
    float nearDistance = 0.5;
    float farDistance = 0.0;
    gl_FragColor = textureCube(tex0, rayDirection);
    // Steps along the ray until the field passes the threshold, ...
    for (int i = 0; i < 100; i++)
    {
        farDistance = nearDistance + 0.06;
        if (field(eye + rayDirection * farDistance) > threshold)
            break;
        nearDistance = farDistance;
    }
    if (field(eye + rayDirection * farDistance) < threshold)
        return;
    // ... then halves the last step maxIterations times.
    for (int i = 0; i < 32; i++)
    {
        if (i >= maxIterations)
            break;
        float middleDistance = (nearDistance + farDistance) * 0.5;
        if (field(eye + rayDirection * middleDistance) > threshold)
            farDistance = middleDistance;
        else
            nearDistance = middleDistance;
    }
    vec3 surfacePoint = eye + rayDirection * farDistance;
    vec3 normal = vec3(0.0);
    for (int i = 0; i < 10; i++)
    {
        vec3 fromBall = surfacePoint - metaball[i].xyz;
        float squaredDistance = dot(fromBall, fromBall);
        normal += metaball[i].w * fromBall / (squaredDistance * squaredDistance);
    }
    normal = normalize(normal);
    vec3 lightDirection = normalize(lightpos - surfacePoint);
    gl_FragColor = vec4(diffuse * (0.15 + 0.6 * max(dot(normal, lightDirection), 0.0))
        + 0.5 * textureCube(tex0, reflect(rayDirection, normal)).rgb
        + pow(max(dot(reflect(-lightDirection, normal), -rayDirection), 0.0), 30.0), 1.0);
}
