/*
 * Builds a scene in Load for the inherited DeferredRender to draw: after base.Load it defines
 * MaxLights as 1, then creates a root helper scaled to 0.1, a camera moving toward -Z with FFT and
 * sine modifiers, one white point light and one normal-mapped material. Ten copies of the
 * neuronnet mesh share that material, and they and the light are added under the root node; this
 * class overrides only Load.
 */
namespace ELTERIX.Engine.Effects.EffectLib
{
	using System;
	using System.ComponentModel;
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Mathlib;
	using ELTERIX.Engine.Graphics;
	using ELTERIX.Engine.Graphics.Shading;
	using ELTERIX.Engine.Effects.EffectLib.SceneGraph;
	
	public class NeuronScene : DeferredRender
	{
		private MeshEmitter emitterNode;

		#region Props

		[Category("Data")]
		[Description("Evil Aura!")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public MeshEmitter MeshEmitter
		{
			get { return emitterNode; }
			set {emitterNode = value;}
		}

		#endregion
	
		public override void Load()
		{
			base.Load();

			#region Scene Setup 

			// Set to 1 to match the single light created below.
			Kernel.ShaderManager.Define("MaxLights", 1);

			SceneHelper root = CreateHelper("root");
			root.Scale.Constant = new Vector3(0.1f, 0.1f, 0.1f);
			SetRootNode(root);

			// Setup Camera
			Camera cam = CreateCamera("thefuckingblackmetalcamera");

			cam.Position.AddKey(0, new Vector3(0, 0, 0), new Vector3(), new Vector3());
			// Keys at 0 and 18000 move the camera from z 0 to -60.
			cam.Position.AddKey(18000, new Vector3(0, 0, -60), new Vector3(), new Vector3());

			// Each modifier uses Operation.Add, so it offsets the keyed path rather than replacing
			// it; position X and target X get identical sine modifiers, so their sideways offsets
			// match.
			cam.Position.Y.Modifier = new ModifierFFT(Modifier.Operation.Add, 100, 100f, 0);
			cam.Position.X.Modifier = new ModifierSinus(Modifier.Operation.Add, 0, 0.005f, 0.3f);

			cam.Target.AddKey(0, new Vector3(0, 0.057f, -500), new Vector3(), new Vector3());
			cam.Target.X.Modifier = new ModifierSinus(Modifier.Operation.Add, 0, 0.005f, 0.3f);

			// Setup Light
			Light l = CreateLight("light1");

			l.Type = Light.LightType.Point;
			l.Diffuse = Color.White;
			l.Position.Constant = new Vector3(0, 0, 10);

			FindNode("root").AddChild(l);

			// Create Material
			Material m = CreateMaterial();

			m.Specular = new Color(0, 0, 0, 1);
			m.Ambient = new Color(0.08f, 0.08f, 0.08f , 1);
			m.Shininess = 20;

			m.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/neuron/neuron_diffuse.png"));
			m.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/neuron/neuron_normal.png"));
			m.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/neuron/neuron_spec.png"));
			m.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");

			for (int i = 0; i<10; i++)
			{
				SceneObject nn = CreateObject("neuron"+i);

				// For i = 3: rotation 240 on each axis, z = -50 - 240 = -290; the copies sit 80
				// apart from z -50 to -770.
				nn.Rotation.AddKey(0, new Vector3(80*i, 80*i, 80*i), new Vector3(), new Vector3());
				nn.Scale.AddKey(0, new Vector3(2, 2, 2), new Vector3(), new Vector3());
				nn.Position.AddKey(0, new Vector3(0, 0, -50-i*80), new Vector3(), new Vector3());
				nn.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/neuronnet.obj");
				// All ten objects share the one Material instance m, so a change to it affects
				// every neuron.
				nn.Material = m;

				FindNode("root").AddChild(nn);
			}		
			#endregion
		}
	}
}
