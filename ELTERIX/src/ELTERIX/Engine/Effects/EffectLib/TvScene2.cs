/*
 * Builds a deferred-rendered scene in Load. It contains a television, a figure and a screen mesh
 * placed together, three nested rings spinning on different axes, a white directional light and a
 * sphere particle emitter, all attached under the "root" helper. The screen's texture is fetched
 * from a virtual resource path rather than an image file. The camera has position keys only from
 * 13000 onward. Only the emitter is kept in a field; every other node lives in locals and in the
 * scene graph.
 */
using System;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Graphics.Shading;


namespace ELTERIX.Engine.Effects.EffectLib {
    public class TvScene2 : DeferredRender {
        /// <summary>
        /// Assigned once in Load by CreateSphereEmitter, then configured and attached under root.
        /// </summary>
        private SphereEmitter emitterNode;

         public override void Load() {
            // Runs DeferredRender's own loading before this scene is built.
            base.Load();

            // Set before any shader resource is fetched below, and matches the single light this
            // scene creates.
            Kernel.ShaderManager.Define("MaxLights", 1);

            SceneHelper root = this.CreateHelper("root");
            root.Scale.Constant = new Vector3(0.1f, 0.1f, 0.1f);

            this.SetRootNode(root);

            // add camera
            Camera camera = this.CreateCamera("thefuckingblackmetalcamera");
            
            // Only two position keys: the camera moves from (0, 0.057, -0.37) at 13000 to (1, 1,
            // 1.5) at 20000, while the single target key keeps it aimed at (0, 0.057, -1).
            camera.Position.AddKey(13000f, new Vector3(0f, 0.057f, -0.37f));
            camera.Position.AddKey(20000f, new Vector3(1f, 1f, 1.5f));

            camera.Target.AddKey(0f, new Vector3(0f, 0.057f, -1f));
        
   

            // create light node
            Light light = this.CreateLight("light1");
            light.Type = Light.LightType.Directional;
            light.Diffuse = Color.White;
            light.Specular = new Color(0.6f, 0.6f, 0.6f, 0.6f);

            light.Position.Constant = new Vector3(10f, 10f, 10f);
            this.FindNode("root").AddChild(light);

            // create object node
            SceneObject tv = this.CreateObject("tv");
            // The tv, figure and screen share scale 0.53 and position (0, 0, -5), so their meshes
            // stay aligned as one object; moving one means changing all three.
            tv.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            tv.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            tv.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/tv.obj");
            tv.Mesh.DrawNormals = false; 
            
          
        
           
            Material material = this.CreateMaterial();
            material.Specular = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            material.Ambient = new Color(0.08f, 0.08f, 0.08f, 1.0f);
            material.Shininess = 20.0f;
            material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/tv_diffuse.png"));
            // Uses one diffuse texture with the texture_mapping shader, unlike the two-texture
            // materials used elsewhere.
            material.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/texture_mapping.shader");
            tv.Material = material;
            

            this.FindNode("root").AddChild(tv);


            // create object node
            SceneObject figure = this.CreateObject("figure");
            figure.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            figure.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            figure.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/figure.obj");
            figure.Mesh.DrawNormals = false;



            Material figureMaterial = this.CreateMaterial();
            figureMaterial.Specular = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            figureMaterial.Ambient = new Color(0.08f, 0.08f, 0.08f, 1.0f);
            figureMaterial.Shininess = 20.0f;
            figureMaterial.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/figure_diffuse.png"));
            // Diffuse map first, then normal map, for the relief_mapping shader below.
            figureMaterial.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/figure_normal.png"));
            figureMaterial.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/relief_mapping.shader");
            figure.Material = figureMaterial;


            this.FindNode("root").AddChild(figure);


            // create object node
            SceneObject tvscreen = this.CreateObject("screen");
            tvscreen.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            tvscreen.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            tvscreen.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/screen.obj");
            tvscreen.Mesh.DrawNormals = false;



            Material screenMaterial = this.CreateMaterial();
            screenMaterial.Specular = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            screenMaterial.Ambient = new Color(0.08f, 0.08f, 0.08f, 1.0f);
            screenMaterial.Shininess = 20.0f;
            // The screen's texture is whatever the resource manager holds under this virtual name,
            // not an image file.
            screenMaterial.Textures.Add((Texture)Kernel.ResourceManager.Get("virtual/textures/scene1"));
            screenMaterial.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/texture_mapping.shader");
            tvscreen.Material = screenMaterial;


            this.FindNode("root").AddChild(tvscreen);




            // create object node
            SceneObject ring1 = this.CreateObject("ring1");
            // The rings nest at scales 0.7, 0.8 and 0.9 around the same centre. Each turns 1000 on
            // a single axis between 0 and 19000: ring1 on Z, ring2 on X, ring3 on Y.
            ring1.Scale.Constant = new Vector3(0.7f, 0.7f, 0.7f);
            ring1.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            ring1.Rotation.AddKey(0f, new Vector3(0f, 0f, 0f));
            ring1.Rotation.AddKey(19000f, new Vector3(0f, 0f, 1000f));

 
            // All three rings fetch the same ring.obj resource; only scale, rotation axis and
            // material differ.
            ring1.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");
        
            Material ring1Material = this.CreateMaterial();
            ring1Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            ring1Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            ring1Material.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            ring1.Material = ring1Material;
            

            this.FindNode("root").AddChild(ring1);

            // create object node
            SceneObject ring2 = this.CreateObject("ring2");
            ring2.Scale.Constant = new Vector3(0.8f, 0.8f, 0.8f);
            ring2.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            ring2.Rotation.AddKey(0f, new Vector3(0f, 0f, 0f));
            ring2.Rotation.AddKey(19000f, new Vector3(1000f, 0f, 0f));

          
            ring2.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");

            Material ring2Material = this.CreateMaterial();
            ring2Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            ring2Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            ring2Material.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            ring2.Material = ring2Material;


            this.FindNode("root").AddChild(ring2);


            // create object node
            SceneObject ring3 = this.CreateObject("ring3");
            ring3.Scale.Constant = new Vector3(0.9f, 0.9f, 0.9f);
            ring3.Position.AddKey(0f, new Vector3(0f, 0f, -5f));


            ring3.Rotation.AddKey(0f, new Vector3(0f, 0f, 0f));
            ring3.Rotation.AddKey(19000f, new Vector3(0f, 1000f, 0f));

  
            ring3.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");

            Material ring3Material = this.CreateMaterial();
            ring3Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            ring3Material.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            ring3Material.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            ring3.Material = ring3Material;


            this.FindNode("root").AddChild(ring3);



            // create particle emitter
            emitterNode = this.CreateSphereEmitter("emitter01", 300);
            // Centred on the same (0, 0, -5) as the other objects, but scaled up to 3.53.
            emitterNode.Scale.Constant = new Vector3(3.53f, 3.53f, 3.53f);
            emitterNode.Position.AddKey(0f, new Vector3(0f, 0f, -5f));

            emitterNode.EmissionRate = 50.0f;
            emitterNode.TimeToLive = 10.0f;
            // Particle colour stays white while alpha goes from 0.8 at the start to 0.3 at the
            // end.
            emitterNode.ColorStart = new Color(1.0f, 1.0f, 1.0f, 0.8f);
            emitterNode.ColorEnd = new Color(1.0f, 1.0f, 1.0f, 0.3f);

            // Theta spans the full 0 to 360 range, while phi is limited to 180 to 270.
            emitterNode.MinTheta = 0.0f;
            emitterNode.MaxTheta = 360.0f;
            emitterNode.MinPhi = 180.0f;
            emitterNode.MaxPhi = 270.0f;

            emitterNode.Speed = 0.03f;
            emitterNode.Size = 0.01f;



            Material particleMaterial = this.CreateMaterial();
            // Standard alpha blending: the source is weighted by its alpha and the destination by
            // one minus that alpha.
            particleMaterial.BlendSrcMode = SrcBlendMode.SrcAlpha;
            particleMaterial.BlendDstMode = DstBlendMode.OneMinusSrcAlpha;
            // Depth testing and depth writes are both enabled for the particles.
            particleMaterial.ZBuffer = true;
            particleMaterial.ZWrite = true;
            particleMaterial.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/particle.png"));
            particleMaterial.Shader = (Shader)Kernel.ResourceManager.Get("shaders/simple_particle.shader");
            emitterNode.Material = particleMaterial;
           

            // The emitter is attached last, after all meshes, under the same root.
            this.FindNode("root").AddChild(emitterNode); 
        }

     


    }
}
