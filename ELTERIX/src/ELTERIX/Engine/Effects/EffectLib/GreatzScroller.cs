/*
*	PURPOSE: Greatz scrolling text.
*	LANGUAGE: C#
*	CREATED: 7.12.2012
*/

using System;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing; 
using ELTERIX.Engine.Graphics.Shading; 
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib
{
	/// <summary>
	/// Draws a greetings strip from one texture through a shader, picking an integer index from
	/// elapsed time and fading the strip's alpha in and out.
	/// </summary>
	public class GreatzScroller : Effect
	{
		Texture2d texture;
		Shader shader;

		public override void Load()
		{
			texture = (Texture2d)Kernel.ResourceManager.Get("textures/greets3.png");
			shader = (Shader)Kernel.ResourceManager.Get("shaders/greet_texts.shader");
		}
		
		public override void PreRender()
		{
		}

		public override void Release()
		{
		}
		public override void Render(int pTime)
		{
			shader.Bind();
				// The index steps from 1 to 32 as pTime goes from 0 to End - Start; halfway gives
				// 15 + 1 = 16. The sine below uses the same factor 31, so alpha reaches zero at
				// each index step whenever PercentComplete(pTime) equals pTime / (End - Start).
				shader.setUniform1i("coord", (int)((float)pTime / (float)(End - Start) * 31) + 1);
				BaseObject.CenteredRect(texture, true, 0.5f, 0.5f, 1.0f, 0.128f, 0, new Color(1,1,1,MathUtil.Abs(MathUtil.Sin(PercentComplete(pTime)*31*(float)Math.PI))), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
			shader.Unbind();
		}
   }
}
