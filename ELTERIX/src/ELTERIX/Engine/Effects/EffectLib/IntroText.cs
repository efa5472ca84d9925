/*
 * Shows one of four texts from texts.png through intro_texts.shader: Render picks coord from pTime
 * and passes it with t = pTime/1000, and the rect's alpha follows the spline built in Load.
 */
namespace ELTERIX.Engine.Effects.EffectLib
{
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Mathlib;
	using ELTERIX.Engine.Graphics;
	using ELTERIX.Engine.Graphics.Texturing;
	using ELTERIX.Engine.Graphics.Shading;

	public class IntroText : Effect
	{
		private Spline alpha = new Spline();
		private Texture2d texture;
		private Shader shader;
		private int coord = 0;

		public override void Load()
		{
			texture = (Texture2d)Kernel.ResourceManager.Get("textures/texts.png");
			shader = (Shader)Kernel.ResourceManager.Get("shaders/intro_texts.shader");

			alpha.AddFlatKey(0, 0.0f);
			alpha.AddFlatKey(4000, 1);
			alpha.AddFlatKey(7000, 1);

			alpha.AddFlatKey(8000, 0);
			alpha.AddFlatKey(8000+794.5f, 1);
			alpha.AddFlatKey(8000+1589, 0);

			alpha.AddFlatKey(8000+2350, 1);
			alpha.AddFlatKey(8000+3111, 0);

			alpha.AddFlatKey(8000+4111, 1);
		}

		public override void PreRender()
		{

		}


		public override void Release()
		{
		}

		public override void Render(int pTime)
		{
			// The thresholds 8000, 9589 and 11111 fall on the spline's zero-alpha keys, so the
			// text switches while invisible; at pTime 0 none holds and coord keeps its previous
			// value.
			if (pTime > 0)
				coord = 1;
			if (pTime > 8000)
				coord = 2;
			if (pTime > 8000+1589)
				coord = 3;
			if (pTime > 8000+3111)
				coord = 4;

			shader.Bind();
			shader.setUniform1i("coord", coord);
			shader.setUniform1f("t", pTime*0.001f);
			BaseObject.CenteredRect(texture, true, 0.5f, 0.5f, 0.7f, 0.14f, 0, new Color(1, 1, 1, alpha.Evaluate(pTime)), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
			shader.Unbind();
		}

	}
}
