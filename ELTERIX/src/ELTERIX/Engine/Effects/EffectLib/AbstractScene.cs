/*
*	PURPOSE: Scene with some such stuff.
*	LANGUAGE: C#
*	CREATED: 7.12.2012
*/

using System;
using System.ComponentModel;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib
{
	/// <summary>
	/// Builds a fixed scene graph once in Load, on top of DeferredRender: a root helper scaled to
	/// 0.1, one static camera, a spotlight, two meshes placed at the same point, and a particle
	/// emitter that reuses one of those meshes. Every node is attached under the node fetched again
	/// by the name "root". Several rotation and scale channels are modulated by ModifierFFT
	/// instances. Only the emitter is kept in a field, and it is exposed for editing through the
	/// MeshEmitter property.
	/// </summary>
	public class AbstractScene : DeferredRender
	{
		#region Init
			public override void Load()
			{
				base.Load();

				// hack for phong shading, if this is not defined, deferred pixel shader fails
				Kernel.ShaderManager.Define("MaxLights", 1);

				SceneHelper root =  this.CreateHelper("root");
				// default size of model, if i made it usable in first place
				root.Scale.Constant = new Vector3(0.1f, 0.1f, 0.1f);
				// The nodes below are attached through FindNode("root") rather than through this
				// reference, so this name must match those lookups.
				SetRootNode(root);
				
				// setup camera - just one, no animation etc...
				Camera camera = this.CreateCamera("thefuckingblackmetalcamera");
				// Camera and target each get one key at time 0. This places the camera at z = 0.3,
				// aimed down the negative Z axis toward the objects at z = -5.
				camera.Position.AddKey(0, new Vector3(0, 0, 0.3f), new Vector3(), new Vector3());
				camera.Target.AddKey(0, new Vector3(0, 0, -2f), new Vector3(), new Vector3());

				// evil light!
				Light light = this.CreateLight("light1");
				light.Type = Light.LightType.SpotLight;
				light.Diffuse = Color.White;
				light.Position.Constant = new Vector3(10f, 10f, 10f);
				this.FindNode("root").AddChild(light);

				SceneObject abstr = this.CreateObject("abstract");
				abstr.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
				
				Spline scale_x = abstr.Scale.X;
				Spline scale_y = abstr.Scale.Y;
				Spline scale_z = abstr.Scale.Z;
				ModifierFFT modif = new ModifierFFT(Modifier.Operation.Modulation, 5, 3, 0);
				// All three scale axes share one ModifierFFT instance, so changing it changes X, Y
				// and Z together. The rotation axes below each get their own instance instead.
				scale_x.Modifier = scale_y.Modifier = scale_z.Modifier  = modif;

				abstr.Position.AddKey(0,new Vector3(0,  0, -5), new Vector3(), new Vector3());
				abstr.Rotation.AddKey(0, new Vector3(0,0,0), new Vector3(), new Vector3());
				// Rotation rises from 0 to 1000 on every axis between the keys at time 0 and time
				// 30000.
				abstr.Rotation.AddKey(30000, new Vector3(1000,1000,1000), new Vector3(), new Vector3());

				abstr.Rotation.X.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 2000, 0);	
				abstr.Rotation.Y.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 2000, 0);
				abstr.Rotation.Z.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 2000, 0);
				
				// load sign model
				abstr.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/fadfvzj.obj");
				// The explicit cast throws if the resource at this path is not a Mesh. The same
				// path is fetched again for the emitter's mesh.
				abstr.Mesh.DrawNormals = false;
				
				Material m = CreateMaterial();
				m.Specular = new Color(0,0,0,1);
				m.Ambient = new Color(0.08f,0.08f,0.08f,1);
				m.Shininess = 20.0f;
				m.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/metaballs.cubemap"));
				m.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/cube_mapping.shader");
				abstr.Material = m;
				this.FindNode("root").AddChild(abstr);

				SceneObject kocka = this.CreateObject("kocka");
				kocka.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
				// Same scale and position as abstract, so both meshes sit around (0, 0, -5). Only
				// Y rotates here, going from 0 down to -1000.
				kocka.Position.AddKey(0,new Vector3(0,  0, -5), new Vector3(), new Vector3());
				kocka.Rotation.Y.AddFlatKey(0, 0);
				kocka.Rotation.Y.AddFlatKey(30000, -1000);
				kocka.Rotation.Y.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 2000, 0);
				kocka.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/kocka.obj");
				kocka.Mesh.DrawNormals = false;
				
				Material m2 = CreateMaterial();
				m2.Specular = new Color(0,0,0,1);
				m2.Ambient = new Color(0.08f,0.08f,0.08f,1);
				m2.Shininess = 20.0f;
				m2.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/kocka_diffuse.png"));
				m2.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/kocka_normal.png"));
				m2.Shader = (Shader)Kernel.ResourceManager.Get("shaders/deferred/normal_mapping.shader");
				kocka.Material = m2;
				this.FindNode("root").AddChild(kocka);

				emitterNode = this.CreateMeshEmitter("emitter01", 200);
				emitterNode.Scale.Constant = new Vector3(0.53f, 0.53f, 0.53f);
				emitterNode.Position.AddKey(0, new Vector3(0, 0, -5), new Vector3(), new Vector3());
				emitterNode.Rotation.Y.AddFlatKey(0, 0);
				// The emitter reaches -1000 at time 19000, sooner than kocka's 30000, so it turns
				// faster than kocka.
				emitterNode.Rotation.Y.AddFlatKey(19000, -1000);
				emitterNode.Rotation.Y.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 2000, 0);
				// generate blood drop emitter
				emitterNode.EmissionRate = 500f;
				emitterNode.TimeToLive = 1000;
				emitterNode.ColorStart = new Color(1, 0, 0, 0.8f);
				emitterNode.ColorEnd = new Color(0, 0, 0, 0.3f);
				emitterNode.MinTheta = 0;
				emitterNode.MaxTheta = 360;
				// Theta covers the full 0–360 range, while Phi is limited to 180–270.
				emitterNode.MinPhi = 180;
				emitterNode.MaxPhi = 270;
				emitterNode.Speed = 0.08f;
				emitterNode.Size = 0.07f;
				emitterNode.Mesh = (Mesh)Kernel.ResourceManager.Get("meshes/fadfvzj.obj");
			
				Material m3 = CreateMaterial();
				m3.Textures.Add((Texture)Kernel.ResourceManager.Get("textures/particle.png"));
				// Source alpha over one-minus-source-alpha blending, with depth test and depth
				// writes both enabled.
				m3.BlendSrcMode = SrcBlendMode.SrcAlpha;
				m3.BlendDstMode = DstBlendMode.OneMinusSrcAlpha;
				m3.ZBuffer = true;
				m3.ZWrite = true;
				m3.Shader = (Shader)Kernel.ResourceManager.Get("shaders/simple_particle.shader");
				emitterNode.Material = m3;
				this.FindNode("root").AddChild(emitterNode);
			}
		#endregion

			private MeshEmitter emitterNode;

			
			/// <summary>
			/// The setter only replaces the field. The emitter created in Load stays attached under
			/// root.
			/// </summary>
			[TypeConverter(typeof(ExpandableObjectConverter))]
			[Category("Data"), Description("Evil Aura!")]
			public MeshEmitter MeshEmitter
			{
				get { return emitterNode; }
				set { emitterNode = value; }	
			}
   }
}
