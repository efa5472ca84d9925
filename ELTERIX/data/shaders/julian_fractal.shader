// A quaternion Julia set, ray-marched per pixel inside its bounding sphere.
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
uniform vec4 c;
uniform vec3 eye;
uniform vec3 diffuse;
uniform float epsilon;
uniform float delta;
uniform float threshold;
uniform float radius_2;
uniform int maxIterations;

vec4 quaternionMultiply(vec4 a, vec4 b)
{
    return vec4(a.x * b.x - dot(a.yzw, b.yzw), a.x * b.yzw + b.x * a.yzw + cross(a.yzw, b.yzw));
}

// Iterates z = z * z + c beside its derivative; their lengths bound the distance to the set.
float distanceEstimate(vec3 point)
{
    vec4 z = vec4(point, 0.0);
    vec4 derivative = vec4(1.0, 0.0, 0.0, 0.0);
    for (int i = 0; i < 64; i++)
    {
        if (i >= maxIterations)
            break;
        derivative = 2.0 * quaternionMultiply(z, derivative);
        z = quaternionMultiply(z, z) + c;
        if (dot(z, z) > threshold)
            break;
    }
    float zLength = length(z);
    return 0.5 * zLength * log(zLength) / length(derivative);
}

void main()
{
    // The camera looks from the eye at the set's centre; an eye at the centre looks down -z.
    vec3 forward = dot(eye, eye) > 0.0 ? normalize(-eye) : vec3(0.0, 0.0, -1.0);
    vec3 right = normalize(cross(forward, vec3(0.0, 1.0, 0.0)));
    vec3 rayDirection = normalize(viewRay.x * right + viewRay.y * cross(right, forward) - viewRay.z * forward);
    vec3 rayPoint = eye;
    // The ray's line crosses the bounding sphere where a quadratic in the distance along it is 0.
    float halfB = dot(rayPoint, rayDirection);
    float discriminant = halfB * halfB - dot(rayPoint, rayPoint) + radius_2;
    gl_FragColor = vec4(0.0, 0.0, 0.0, 1.0);
    if (discriminant < 0.0)
        return;
    // The march starts at the nearer crossing, also when that lies behind the eye.
    rayPoint += rayDirection * (-halfB - sqrt(discriminant));
    for (int i = 0; i < 128; i++)
    {
        float estimate = distanceEstimate(rayPoint);
        if (estimate < epsilon)
        {
            // Central differences of the estimate give the surface normal.
            vec2 offset = vec2(max(delta, 0.001), 0.0);
            vec3 normal = normalize(vec3(
                distanceEstimate(rayPoint + offset.xyy) - distanceEstimate(rayPoint - offset.xyy),
                distanceEstimate(rayPoint + offset.yxy) - distanceEstimate(rayPoint - offset.yxy),
                distanceEstimate(rayPoint + offset.yyx) - distanceEstimate(rayPoint - offset.yyx)));
            gl_FragColor = vec4(diffuse * (0.2 + 0.8 * abs(dot(normal, rayDirection))), 1.0);
            return;
        }
        rayPoint += rayDirection * estimate;
        if (dot(rayPoint, rayPoint) > radius_2 + 0.01)
            return;
    }
}
