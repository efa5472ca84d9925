/*
 * Covers the screen with a centered rect drawn by pp_tvnoise.shader, which receives time as
 * pTime/1000 and the noise texture on sampler 0; Load fetches both resources, so it has to run
 * before Render.
 */
namespace ELTERIX.Engine.Effects.EffectLib
{
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Mathlib;
	using Tao.OpenGl;
	using ELTERIX.Engine.Graphics.Texturing;
	using ELTERIX.Engine.Graphics.Shading;
	using ELTERIX.Engine.Graphics;

	public class TvNoise : Effect
	{
		/// <summary>
		/// This path is read only in Load, so changing it later has no effect until Load runs
		/// again.
		/// </summary>
		private string noisePath = "textures/njz.png";
		private Shader shader;
		private Texture noise;

		public override void Load()
		{
			noise = (Texture2d)Kernel.ResourceManager.Get(noisePath);
				
			shader = (Shader)Kernel.ResourceManager.Get("shaders/pp_tvnoise.shader");
		}

		public override void Release()
		{
		}

		public override void PreRender()
		{

		}

		public override void Render(int pTime)
		{
			shader.Bind();
			shader.setUniform1f("t", pTime*0.001f);
			shader.setTextureSampler("noise", 0);
			// Both blend factors Zero turn blending off, so the shader's noise replaces the frame.
			BaseObject.CenteredRect(noise, true, 0.5f, 0.5f, 1, 1, 0, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
			shader.Unbind();
		}

	}
}
