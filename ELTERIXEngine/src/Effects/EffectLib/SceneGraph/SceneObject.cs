/*
 * A named scene node that draws its mesh with an optional material, draws the mesh again without
 * the material for shadow passes, and skips both draws when it is hidden.
 */
using ELTERIX.Engine;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Mathlib;
using Tao.OpenGl;
using Tao.DevIl;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    public class SceneObject: SceneNode
    {
        private Material material;
        public Material Material
        {
            get { return material; }
            set { material = value; }
        }
        private Mesh mesh;
        public Mesh Mesh
        {
            get { return mesh; }
            set { mesh = value; }
        }

        public SceneObject(string pName)
            : base(pName)
        {}

        public void Render()
        {
            if (isVisible)
            {
                // This multiplies the current matrix by the world matrix instead of loading it, so
                // transforms pile up across objects unless the caller pushes and pops around each
                // one.
                Gl.glMultMatrixf(worldMatrix.Data());

                if(mesh != null)
                {
                    if (material != null)
                        material.Bind(this);

                    mesh.Render();

                    if (material != null)
                        material.Unbind();
                }
            }
        }

        public void RenderShadow()
        {
            if (isVisible)
            {
                // The material is left out here, so only the geometry reaches the shadow pass.
                Gl.glMultMatrixf(worldMatrix.Data());

                if (mesh != null)
                    mesh.Render();
            }
        }
    }
}
