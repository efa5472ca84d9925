// A tunnel: the inside of a cylinder of radius 1 along z, ray-traced per pixel from the eye e.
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
uniform vec3 e;
uniform vec3 lightpos;
uniform vec3 diffuse;
uniform float time;
uniform float fft;
uniform samplerCube tex0;

void main()
{
    vec3 rayDirection = normalize(viewRay);
    // The ray meets the cylinder where a * t * t + 2 * halfB * t + c = 0; the far root is taken.
    float a = max(dot(rayDirection.xy, rayDirection.xy), 1e-6);
    float halfB = dot(e.xy, rayDirection.xy);
    float c = dot(e.xy, e.xy) - 1.0;
    float hitDistance = (-halfB + sqrt(max(halfB * halfB - a * c, 0.0))) / a;
    vec3 wallPoint = e + rayDirection * hitDistance;
    vec3 normal = normalize(vec3(-wallPoint.xy, 0.0));
    vec3 toLight = lightpos - wallPoint;
    // Bands along the tunnel and around it, moving with time.
    float pattern = 0.6 + 0.4 * sin(wallPoint.z * 4.0 + time * 3.0) * sin(atan(wallPoint.y, wallPoint.x) * 6.0 + time);
    vec3 reflection = textureCube(tex0, normalize(vec3(wallPoint.xy, sin(wallPoint.z * 0.5)))).rgb * (1.0 + fft);
    float lighting = 0.3 + max(dot(normal, normalize(toLight)), 0.0);
    // The picture fades with distance.
    gl_FragColor = vec4((diffuse * pattern + reflection) * lighting * exp(-0.03 * hitDistance), 1.0);
}
