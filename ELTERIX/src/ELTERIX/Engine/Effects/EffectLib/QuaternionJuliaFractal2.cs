/*
*	PURPOSE: Quaternion julian fractal
*	LANGUAGE: C#
*	CREATED: 08.12.2012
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
	/// Same as QuaternionJuliaFractal1 but with the "julia-reverzz.png" overlay and an x argument
	/// of 0.738 instead of 0.238.
	/// </summary>
	public class QuaternionJuliaFractal2 : QuaternionJuliaFractal
	{
		Texture2d overlay;

		public override void Load()
		{
			base.Load();
			overlay = (Texture2d)Kernel.ResourceManager.Get("textures/julia-reverzz.png");
		}

		public override void Render(int pTime)
		{
			// The fractal is drawn first, then the overlay is blended on top of it.
			base.Render(pTime);
			BaseObject.CenteredRect(overlay, false, 0.738f, 0.7f, 0.9330999f, 0.7f, 0, new Color(), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
		}
   }
}
