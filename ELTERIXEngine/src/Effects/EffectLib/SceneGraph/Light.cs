/*
 * Scene node that sets up one fixed-function OpenGL light from its colours, attenuation and type,
 * and supplies matrices for viewing the scene from the light. SetActive must be called while the
 * view matrix is current, because it uploads the position through the modelview. Point and spot
 * lights take their position from the node's world matrix, while a directional light uses the
 * direction from its world position to the origin.
 */
using System;
using Tao.OpenGl;

using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Graphics;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    public class Light : SceneNode
    {
        public enum LightType { Point, Directional, SpotLight }
        private Vector3 lightDirection = new Vector3(0, 0, -1);
        private Color ambient = new Color(0, 0, 0, 1);
        private Color specular = new Color(1, 1, 1, 1);
        private Color diffuse = new Color(0.5f, 0.5f, 0.5f, 1);
        /// <summary>
        /// Spot cone half-angle in degrees and the falloff exponent toward its edge; OpenGL accepts
        /// cutoffs of 0 to 90 or 180, and exponents of 0 to 128.
        /// </summary>
        private float spotCutoff = 60;
        private float spotExponent = 2;
        private LightType type;
        /// <summary>
        /// OpenGL scales the light by 1 / (constant + linear * d + quadratic * d²) at distance d,
        /// so the defaults 1, 0, 0 give no falloff. For example, 1, 0.1, 0 at d = 10 halves the
        /// light.
        /// </summary>
        protected float attenuationConst = 1.0f;
        protected float attenuationLinear;
        protected float attenuationQuad;

        public LightType Type
        {
            get { return type; }
            set { type = value; }
        }
        public Vector3 LightDirection
        {
            get { return lightDirection; }
            set { lightDirection = value; }
        }
        public Color Ambient
        {
            get { return ambient; }
            set { ambient = value; }
        }
        public Color Diffuse
        {
            get { return diffuse; }
            set { diffuse = value; }
        }
        public Color Specular
        {
            get { return specular; }
            set { specular = value; }
        }
        public float SpotCutoff
        {
            get { return spotCutoff; }
            set { spotCutoff = value; }
        }
        public float SpotExponent
        {
            get { return spotExponent; }
            set { spotExponent = value; }
        }
        public float AttenuationConstant
        {
            get { return attenuationConst; }
            set { attenuationConst = value; }
        }
        public float AttenuationLinear
        {
            get { return attenuationLinear; }
            set { attenuationLinear = value; }
        }
        public float AttenuationQuadratic
        {
            get { return attenuationQuad; }
            set { attenuationQuad = value; }
        }

        public Light(string pName)
            : base(pName)
        {
        }
        public void SetActive()
        {
            SetActive(0);
        }
        /// <summary>
        /// id selects GL_LIGHT0 + id, so id 2 drives GL_LIGHT2. For point and spot lights the world
        /// matrix is multiplied onto the current modelview and left there, so callers needing the
        /// earlier matrix must save it around this call.
        /// </summary>
        public void SetActive(int id)
        {
            // The position is the origin with w = 1, making it a positional light placed by the
            // world matrix applied before it; a directional light replaces it below.
            float[] dir = { 0f, 0f, 0f, 1.0f };
            int light;
            light = Gl.GL_LIGHT0 + id;

            // GL_POSITION is transformed by the current modelview, so the matrix must be
            // multiplied before the position is set. A directional light shines from its world
            // position towards the origin: that direction goes with w = 0 under the camera alone.
            if (type == LightType.Directional)
            {
                (Vector3.Zero * worldMatrix).Data(dir);
                dir[3] = 0;
            }
            else
                Gl.glMultMatrixf(worldMatrix.Data());
            Gl.glEnable(light);
            Gl.glLightfv(light, Gl.GL_AMBIENT, ambient.Data());
            Gl.glLightfv(light, Gl.GL_DIFFUSE, diffuse.Data());
            Gl.glLightfv(light, Gl.GL_SPECULAR, specular.Data());
            Gl.glLightf(light, Gl.GL_CONSTANT_ATTENUATION,
                        attenuationConst);
            Gl.glLightf(light, Gl.GL_LINEAR_ATTENUATION,
                        attenuationLinear);
            Gl.glLightf(light, Gl.GL_QUADRATIC_ATTENUATION,
                        attenuationQuad);
            Gl.glLightfv(light, Gl.GL_POSITION, dir);

            // OpenGL reads only the first three spot direction components and transforms them by
            // the current modelview, so the spot direction turns with the node's world
            // orientation.
            if (type == LightType.SpotLight)
            {
                // The direction is written into dir after the position call has already used it.
                lightDirection.Data(dir);
                dir[3] = 1;
                Gl.glLightfv(light, Gl.GL_SPOT_DIRECTION, dir);
                Gl.glLightf(light, Gl.GL_SPOT_CUTOFF, spotCutoff);
                Gl.glLightf(light, Gl.GL_SPOT_EXPONENT, spotExponent);
            }
        }
        /// <summary>
        /// Fixed frustum that ignores the light's settings: 45 degree field of view, aspect 1.3333,
        /// near 0.1, far 100.
        /// </summary>
        public Matrix4 GetLightProjectionMatrix()
        {
            return Matrix4.PerspectiveMatrix(45.0f, 1.3333f, 0.1f, 100);
        }
        /// <summary>
        /// Looks from the node's world position toward the origin with +Y up, the same direction a
        /// directional light uses.
        /// </summary>
        public Matrix4 GetLightModelViewMatrix()
        {
            return Matrix4.LookAtMatrix(Vector3.Zero * worldMatrix,
                                        Vector3.Zero,
                                        new Vector3(0, 1, 0));
        }
    }
}
