/*
 * A scene node whose view matrix is rebuilt on each Update from its position and Target splines.
 * The projection is fixed except for ZNear and ZFar. The inverse matrices let callers map back
 * from clip and view space without a general matrix inversion.
 */
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    /// <summary>
    /// Looks from its Position to its Target through a 45 degree, 4:3 perspective.
    /// </summary>
    public class Camera : SceneNode
    {
        private Spline3 target = new Spline3();
        /// <summary>
        /// With the defaults, nothing nearer than 0.1 or farther than 100 units from the eye is
        /// drawn.
        /// </summary>
        private float zNear = 0.1f;
        private float zFar = 100.0f;
        private Matrix4 viewMatrix = new Matrix4();

        public Camera(string pName)
            : base(pName)
        {}

        public Spline3 Target
        {
            get { return target; }
        }
        public float ZNear
        {
            get { return zNear; }
            set { zNear = value; }
        }
        public float ZFar
        {
            get { return zFar; }
            set { zFar = value; }
        }
        public Matrix4 PerspectiveMatrix
        {
            get { return Matrix4.PerspectiveMatrix(45.0f, 4.0f / 3.0f, zNear, zFar); }
        }
        public Matrix4 InversePerspectiveMatrix
        {
            get { return Matrix4.InversePerspectiveMatrix(45.0f, 4.0f / 3.0f, zNear, zFar); }
        }
        public Matrix4 ViewMatrix
        {
            get { return viewMatrix; }
        }
        /// <summary>
        /// The view is a rotation R and a translation t, so its inverse is R^T and -R^T t.
        /// </summary>
        public Matrix4 InverseViewMatrix
        {
            get
            {
                float[] d = viewMatrix.Data();
                // Entries 0 to 10 of Data() are read as the rotation and 12 to 14 as the
                // translation t. Each new fourth-column entry is minus the dot product of a
                // rotation row with t.
                return new Matrix4(d[0], d[1], d[2], -(d[0] * d[12] + d[1] * d[13] + d[2] * d[14]),
                                   d[4], d[5], d[6], -(d[4] * d[12] + d[5] * d[13] + d[6] * d[14]),
                                   d[8], d[9], d[10], -(d[8] * d[12] + d[9] * d[13] + d[10] * d[14]),
                                   0, 0, 0, 1);
            }
        }

        public override void Update(float pTime)
        {
            base.Update(pTime);
            // Up is fixed to +y, and the position and target splines are evaluated at the same
            // pTime.
            viewMatrix = Matrix4.LookAtMatrix(position.Evaluate(pTime), target.Evaluate(pTime), new Vector3(0, 1, 0));
        }
    }
}
