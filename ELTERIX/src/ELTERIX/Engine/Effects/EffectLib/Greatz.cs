/*
 * Builds a small deferred-rendered scene once, in Load. The scene has a root helper scaled to 0.1,
 * a fixed camera at the origin aimed down negative Z, a white point light, and one textured mesh
 * whose scale pulses through an FFT modifier while keyframes spin it. The light and the mesh are
 * attached under the helper registered as "root", so the later FindNode("root") calls depend on
 * that name matching.
 */
using System;
using Tao.OpenGl;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Graphics.Shading;

namespace ELTERIX.Engine.Effects.EffectLib {
    public class Greatz : DeferredRender {

        public override void Load() {
            // Runs DeferredRender's own loading before any node of this scene is created.
            base.Load();

            SceneHelper root = this.CreateHelper("root");
            root.Scale.Constant = new Vector3(0.1f, 0.1f, 0.1f);

            this.SetRootNode(root);

            // add camera
            Camera camera = this.CreateCamera("thefuckingblackmetalcamera");
            camera.Position.AddKey(0f, new Vector3(0f, 0f, 0f));
            camera.Target.AddKey(0f, new Vector3(0f, 0.057f, -1f));

            // create light node
            Light light = this.CreateLight("light1");
            light.Type = Light.LightType.Point;
            light.Diffuse = Color.White;

            light.Position.Constant = new Vector3(0f, 0f, 10f);

            this.FindNode("root").AddChild(light);

            // create object node
            SceneObject pollen = this.CreateObject("pollen");
            pollen.Scale.Constant = new Vector3(1.53f, 1.53f, 1.53f);
  
            // The chained assignment gives all three axes one shared ModifierFFT instance, so X, Y
            // and Z scale together around the 1.53 base value.
            pollen.Scale.X.Modifier = pollen.Scale.Y.Modifier = pollen.Scale.Z.Modifier = 
                new ModifierFFT(Modifier.Operation.Modulation, 5, 15.0f, 0.5f);  

            pollen.Position.AddKey(0f, new Vector3(0f, 0f, -30f));
            pollen.Rotation.AddKey(0f, new Vector3(0f, 0f, 0f));
            
            // With these two keys, rotation goes from zero at time 0 to -1000 on every axis at
            // time 30000.
            pollen.Rotation.AddKey(30000f, new Vector3(-1000f, -1000f, -1000f));
          

            // The explicit cast throws if the resource is not a Mesh, and a null result would fail
            // on the DrawNormals line below.
            pollen.Mesh = (Mesh) Kernel.ResourceManager.Get("meshes/pollen.obj");
            pollen.Mesh.DrawNormals = false;

            Material material = this.CreateMaterial();
            material.Specular = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            material.Ambient = new Color(0.08f, 0.08f, 0.08f, 1.0f);
            material.Shininess = 20.0f;
            // Diffuse map first, then normal map, both for the normal_mapping shader set below.
            material.Textures.Add((Texture) Kernel.ResourceManager.Get("textures/pollen_diffuse.png"));
            material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/pollen_normal.png"));
            material.Shader = (Shader) Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            pollen.Material = material;

            this.FindNode("root").AddChild(pollen);
        }

        
    }
}
