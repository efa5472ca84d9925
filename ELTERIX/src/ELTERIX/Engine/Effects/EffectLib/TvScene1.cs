/*
 * Builds a scene for the deferred renderer: a root helper scaled to one tenth, a keyframed camera,
 * one directional light, three meshes placed at the same spot, three rings that spin, and a sphere
 * particle emitter. Everything is created in Load, and every mesh, the light and the emitter are
 * attached as children of the root node, so their placement is relative to it. Drawing comes from
 * DeferredRender; this class only creates nodes, materials and keyframes.
 */
using System;

using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class TvScene1 : DeferredRender
    {
        /// <summary>
        /// The particle node, kept in a field after Load creates and attaches it.
        /// </summary>
        private SphereEmitter emitterNode;

        public override void Load()
        {
            base.Load();
            // The scene below creates exactly one light, in line with this define of 1.
            Kernel.ShaderManager.Define("MaxLights", 1);

            SceneHelper root = CreateHelper("root");
			// Nodes added below are children of this one, so their transforms sit under its 0.1
			// scale.
			root.Scale.Constant = new Vector3(0.1f, 0.1f, 0.1f);
			SetRootNode(root);
			
			Camera cam = CreateCamera("thefuckingblackmetalcamera");
			
			// Position moves from (1, 1, 1.5) at time 0 to (0, 0.057, -0.37) at time 8000; with
			// the single target key at (0, 0.057, -1), the camera ends up looking straight along
			// -z.
			cam.Position.AddKey(0f, new Vector3(1f, 1f, 1.5f), new Vector3(), new Vector3());
			cam.Position.AddKey(8000f, new Vector3(0f, 0.057f, -0.37f), new Vector3(), new Vector3());
			
			cam.Target.AddKey(0f, new Vector3(0f, 0.057f, -1f), new Vector3(), new Vector3());
			
            Light l = CreateLight("light1");
            l.Type = Light.LightType.Directional;
            l.Diffuse = Color.White;
            l.Specular = new Color(0.6F, 0.6F, 0.6F, 0.6F);
            l.Position.Constant = new Vector3(10F, 10, 10);
            
            FindNode("root").AddChild(l);

            // The tv, the next mesh and the screen all use scale 0.53 and position (0, 0, -5), so
            // the three meshes share one origin.
            SceneObject so = CreateObject("tv");
            so.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            so.Position.AddKey(0f, new Vector3(0, 0f, -5f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/tv.obj");
            so.Mesh.DrawNormals = false;			
            Material mat = CreateMaterial();
            mat.Specular = new Color(0f, 0f, 0f, 1f);
            mat.Ambient = new Color(0.08f, 0.08f, 0.08f, 1f);
            mat.Shininess = 20f;
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/tv_diffuse.png"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/texture_mapping.shader");
            so.Material = mat;
            
            FindNode("root").AddChild(so);
            
            // Placed like the tv, but with a diffuse and a normal texture and the relief-mapping
            // shader.
            so = CreateObject("alja");
            so.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            so.Position.AddKey(0f, new Vector3(0, 0f, -5f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/alja.obj");
            so.Mesh.DrawNormals = false;			
            mat = CreateMaterial();
            mat.Specular = new Color(0f, 0f, 0f, 1f);
            mat.Ambient = new Color(0.08f, 0.08f, 0.08f, 1f);
            mat.Shininess = 20f;
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/alja_diffuse.png"));
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/alja_normal.png"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/relief_mapping.shader");
            so.Material = mat;
            
            FindNode("root").AddChild(so);
            
            so = CreateObject("screen");
            so.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
            so.Position.AddKey(0f, new Vector3(0f, 0, -5f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/screen.obj");
            so.Mesh.DrawNormals = false;
            mat = CreateMaterial();
            mat.Specular = new Color(0f, 0f, 0f, 1f);
            mat.Ambient = new Color(0.08f, 0.08f, 0.08f, 1f);
            mat.Shininess = 20f;
            // The screen uses the same shader as the tv, with its only texture fetched from the
            // virtual/textures/scene1 resource.
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("virtual/textures/scene1"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/texture_mapping.shader");
            so.Material = mat;
			
            FindNode("root").AddChild(so);
            
            // Three rings share one mesh and texture pair; scales 0.7, 0.8 and 0.9 nest them, and
            // each gets a rotation key of 1000 at time 19000 on a different axis (z here, then x,
            // then y), so they turn about separate axes. Their materials set no specular, ambient
            // or shininess, so those stay at CreateMaterial's defaults.
            so = CreateObject("ring1");
            so.Scale.Constant = new Vector3(0.7f, 0.7f, 0.7f);
            so.Position.AddKey(0f, new Vector3(0, 0f, -5f), new Vector3(), new Vector3());
            so.Rotation.AddKey(0f, new Vector3(0, 0, 0f), new Vector3(), new Vector3());
            so.Rotation.AddKey(19000f, new Vector3(0, 0f, 1000f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");		
            mat = CreateMaterial();
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            so.Material = mat;
            
            FindNode("root").AddChild(so);
            
            so = CreateObject("ring2");
            so.Scale.Constant = new Vector3(0.8f, 0.8f, 0.8f);
            so.Position.AddKey(0f, new Vector3(0, 0, -5f), new Vector3(), new Vector3());
            so.Rotation.AddKey(0f, new Vector3(0, 0, 0f), new Vector3(), new Vector3());
            so.Rotation.AddKey(19000f, new Vector3(1000f, 0f, 0f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");		
            mat = CreateMaterial();
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            so.Material = mat;
            
            FindNode("root").AddChild(so);
            
            so = CreateObject("ring3");
            so.Scale.Constant = new Vector3(0.9f, 0.9f, 0.9f);
            so.Position.AddKey(0f, new Vector3(0, 0, -5f), new Vector3(), new Vector3());
            so.Rotation.AddKey(0f, new Vector3(0, 0, 0f), new Vector3(), new Vector3());
            so.Rotation.AddKey(19000f, new Vector3(0, 1000f, 0f), new Vector3(), new Vector3());
            so.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/ring.obj");		
            mat = CreateMaterial();
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_diffuse.png"));
            mat.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/ring_normal.png"));
            mat.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
            so.Material = mat;
            
            FindNode("root").AddChild(so);
            
			// Centred on the same (0, 0, -5) point as the meshes; the start and end colours are
			// both white and differ only in alpha, from 0.8 down to 0.3.
			emitterNode = CreateSphereEmitter("emitter01", 300);
			emitterNode.Scale.Constant = new Vector3(3.53f, 3.53f, 3.53f);
            emitterNode.Position.AddKey(0, new Vector3(0, 0f, -5f), new Vector3(), new Vector3());
			emitterNode.EmissionRate = 50;
			emitterNode.TimeToLive = 10;
			emitterNode.ColorStart = new Color(1.0F, 1.0F, 1.0F, 0.8F);
			emitterNode.ColorEnd = new Color(1.0F, 1.0F, 1.0F, 0.3F);
			// Theta spans a full 360 while phi spans only 90, from 180 to 270.
			emitterNode.MinTheta = 0.0f;
			emitterNode.MaxTheta = 360.0f;
			emitterNode.MinPhi = 180.0f;
			emitterNode.MaxPhi = 270.0f;
			emitterNode.Speed = 0.03f;
			emitterNode.Size = 0.01f;

			// Particles are alpha-blended (source alpha over one minus source alpha) with both
			// depth flags turned on.
			Material m = CreateMaterial();
			m.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/particle.png"));
			m.BlendSrcMode = SrcBlendMode.SrcAlpha;
            m.BlendDstMode = DstBlendMode.OneMinusSrcAlpha;
			m.ZBuffer = true;
			m.ZWrite = true;
			m.Shader = (Shader)Kernel.ResourceManager.Get("shaders/simple_particle.shader");
			emitterNode.Material = m;

			FindNode("root").AddChild(emitterNode);
		}
    }



}
