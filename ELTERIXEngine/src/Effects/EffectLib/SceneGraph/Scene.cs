/*
 * A base effect that keeps a scene graph plus its own lists of lights, objects and particle
 * emitters, which the Create methods fill. A subclass sets the root with SetRootNode and draws in
 * RenderScene, calling RenderObjects, RenderShadows and RenderParticles in the order it needs.
 * Before each draw, Render brings the graph and the camera to the effect's time. Nodes that were
 * created but never attached under the root stay in the lists, yet they are skipped when drawing.
 */
using System.Collections.Generic;
using Tao.OpenGl;
using ELTERIX.Engine.Graphics;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    /// <summary>
    /// An effect that draws a scene graph. Nodes are made by the Create methods, which tie them to
    /// this scene, and are drawn once they hang under the root node.
    /// </summary>
    public abstract class Scene : Effect
    {
        private SceneNode root;
        private Camera activeCamera;
        /// <summary>
        /// This list is protected so that a subclass's RenderScene can set up the lights itself;
        /// the other lists are only walked here.
        /// </summary>
        protected List<Light> lightList = new List<Light>();
        private List<SceneObject> objectList = new List<SceneObject>();
        private List<ParticleEmitter> emitterList = new List<ParticleEmitter>();
        private int fogType;
        private Color fogColor = Color.Black;
        private float fogNear = 1.0f;
        private float fogFar = 100.0f;

        public Camera ActiveCamera
        {
            get { return activeCamera; }
        }
        /// <summary>
        /// 0 is no fog; otherwise linear fog from FogNear to FogFar.
        /// </summary>
        public int FogType
        {
            get { return fogType; }
            set { fogType = value; }
        }
        public Color FogColor
        {
            get { return fogColor; }
            set { fogColor = value; }
        }
        public float FogNear
        {
            get { return fogNear; }
            set { fogNear = value; }
        }
        public float FogFar
        {
            get { return fogFar; }
            set { fogFar = value; }
        }

        private T Own<T>(T node) where T : SceneNode
        {
            // Every Create method except CreateMaterial passes its node through here, so each such
            // node gets this scene as its ParentScene.
            node.ParentScene = this;
            return node;
        }

        public SceneHelper CreateHelper(string pName)
        {
            return Own(new SceneHelper(pName));
        }
        public Camera CreateCamera(string pName)
        {
            // The camera created last becomes the active one. Earlier cameras remain nodes but no
            // longer drive the view.
            activeCamera = Own(new Camera(pName));
            return activeCamera;
        }
        public Light CreateLight(string pName)
        {
            Light light = Own(new Light(pName));
            lightList.Add(light);
            return light;
        }
        public SceneObject CreateObject(string pName)
        {
            SceneObject obj = Own(new SceneObject(pName));
            objectList.Add(obj);
            return obj;
        }
        public Material CreateMaterial()
        {
            return new Material();
        }
        public MeshEmitter CreateMeshEmitter(string pName, int max)
        {
            MeshEmitter emitter = Own(new MeshEmitter(pName, max));
            emitterList.Add(emitter);
            return emitter;
        }
        public SphereEmitter CreateSphereEmitter(string pName, int max)
        {
            SphereEmitter emitter = Own(new SphereEmitter(pName, max));
            emitterList.Add(emitter);
            return emitter;
        }

        public void SetRootNode(SceneNode node)
        {
            root = node;
        }
        public SceneNode FindNode(string pName)
        {
            return root.FindNode(pName);
        }

        private bool UnderRoot(SceneNode node)
        {
            // Walks up the Parent chain. Reaching null means the node is detached or in another
            // tree. While no root is set, every node is rejected.
            while (node != null && node != root)
                node = node.Parent;
            return node != null;
        }

        /// <summary>
        /// Each object under its own pushed matrix, as SceneObject.Render multiplies without pushing.
        /// </summary>
        public void RenderObjects()
        {
            DrawObjects(false);
        }
        public void RenderShadows()
        {
            DrawObjects(true);
        }
        private void DrawObjects(bool shadow)
        {
            foreach (SceneObject obj in objectList)
            {
                if (!UnderRoot(obj))
                    continue;
                Gl.glPushMatrix();
                if (shadow)
                    obj.RenderShadow();
                else
                    obj.Render();
                Gl.glPopMatrix();
            }
        }
        public void RenderParticles()
        {
            foreach (ParticleEmitter emitter in emitterList)
            {
                if (!UnderRoot(emitter))
                    continue;
                // Emitters get the same matrix isolation as objects, so one emitter's transform
                // does not carry into the next.
                Gl.glPushMatrix();
                emitter.Render();
                Gl.glPopMatrix();
            }
        }

        public abstract void RenderScene();

        public override void PreRender()
        {
        }
        public override void Release()
        {
        }
        /// <summary>
        /// Brings the graph and the camera to pTime, then draws.
        /// </summary>
        public override void Render(int pTime)
        {
            root.Update(pTime);
            // The camera is also updated on its own, so its view matrix follows pTime even when it
            // does not hang under the root.
            activeCamera.Update(pTime);
            // RenderScene runs after both updates, so it draws with this frame's transforms and
            // view.
            RenderScene();
        }
    }
}
