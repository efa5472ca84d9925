/*
*	PURPOSE: Quaternion julian fractal
*	LANGUAGE: C#
*	CREATED: 07.12.2012
*/

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Mathlib;
using Tao.OpenGl;

using Color = ELTERIX.Engine.Graphics.Color;

namespace ELTERIX.Engine.Effects.EffectLib
{
	/// <summary>
	/// Draws the base fractal and then the "julia.png" overlay with x argument 0.238, loading the
	/// texture after the base shader and spline setup.
	/// </summary>
	public class QuaternionJuliaFractal1 : QuaternionJuliaFractal
	{
		Texture2d overlay;

		public override void Load()
		{
			base.Load();
			overlay = (Texture2d)Kernel.ResourceManager.Get("textures/julia.png");
		}

		public override void Render(int pTime)
		{
			// The base render runs first so that the overlay is alpha-blended over the fractal.
			base.Render(pTime);
			BaseObject.CenteredRect(overlay, false, 0.238f, 0.7f, 0.9330999f, 0.7f, 0, new Color(), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
		}
   }
}
