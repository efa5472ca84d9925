/*
 * Builds the demo's whole timeline in one Load call: it sets the loading screen, fixes the timer
 * at 199000 with looping off, loads the music, then registers every effect through
 * Kernel.EffectManager.AddEffect with an integer and a start/end pair inside that 0–199000 span.
 * Shots follow one another as ranges that meet end to start (0–13665, 13665–27281, 27281–54532 and
 * so on), and the effects inside a shot share its bounds. Within a shot, a RenderToTexture and a
 * post effect are usually given the same virtual texture path, so that string is what links the
 * captured image to the effect that reads it. The other three methods report a name, an engine
 * version and the resource pack list.
 */
namespace Demo
{
	using System.Collections.Generic;
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Interfaces;
	using ELTERIX.Engine.Effects.EffectLib;
	using ELTERIX.Engine.Mathlib;
	using ELTERIX.Engine.Graphics;

	public class Loader : ILoader
	{
		#region ILoaders Impl	

		public void Load()
		{
			Kernel.Renderer.LoadingScreen = new LoadingScreen();
			// The same 199000 closes the ClearBuffer, outro and overlay ranges below, so a new
			// length needs those bounds moved with it.
			Kernel.EffectManager.Timer.Length = 199000;
			Kernel.EffectManager.Timer.Loop = false;

			Kernel.MusicPlayer.LoadFile("music/pequalnp_master.mp3");

			ClearBuffer c = new ClearBuffer();
			c.ClearColor = Color.Black;
			// Integer 0 is the lowest used and the range is the whole timeline, so the black clear
			// is registered under every shot.
			Kernel.EffectManager.AddEffect(c, 0, 0, 199000);
			
			TvNoise tvnoise = new TvNoise();
			Kernel.EffectManager.AddEffect(tvnoise, 1, 0, 13665);

			IntroText itext = new IntroText();
			Kernel.EffectManager.AddEffect(itext, 2, 0, 13665);

			RenderToTexture rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene2";
			rtt.InstantRender = false;
			// This capture writes virtual/textures/scene2, which the ScreenPlasma added next reads
			// through the identical TexturePath string.
			Kernel.EffectManager.AddEffect(rtt, 3, 0, 13665);

			ScreenPlasma plasma = new ScreenPlasma();
			plasma.TexturePath = "virtual/textures/scene2";
			Kernel.EffectManager.AddEffect(plasma, 4, 0, 13665);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			// This second intro capture uses scene1, not scene2, so it does not share a target
			// with the plasma pair above.
			Kernel.EffectManager.AddEffect(rtt, 6, 0, 13665);

			TvScene1 tv = new TvScene1();
			Kernel.EffectManager.AddEffect(tv, 7, 0, 13665);

			// Second shot
			NeuronScene ns = new NeuronScene();
			// The second shot starts exactly at 13665, where the intro ends, so there is neither a
			// gap nor an overlap.
			Kernel.EffectManager.AddEffect(ns, 1, 13665, 27281);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 3, 13665, 27281);

			Noise2 n2 = new Noise2();
			n2.TexturePath = "virtual/textures/scene1";
			Kernel.EffectManager.AddEffect(n2, 4, 13665, 27281);

			RaytraceTunnel rtunnel = new RaytraceTunnel();
			Kernel.EffectManager.AddEffect(rtunnel, 1, 27281, 54532);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 3, 27281, 54532);

			Bloom b1 = new Bloom();
			b1.TexturePath = "virtual/textures/scene1";
			// Strength has a flat 0 key and the FFT modifier uses Operation.Add, so the bloom
			// strength comes entirely from the modifier; Mult stays at 1.5 for the whole range.
			b1.Strength.AddFlatKey(0f, 0f); 
			b1.Strength.Modifier = new ModifierFFT(Modifier.Operation.Add, 20, 100, 0.5f);
			b1.Mult.AddFlatKey(0, 1.5f);
			Kernel.EffectManager.AddEffect(b1, 6, 27281, 54532);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene2";
			rtt.InstantRender = false;
			// This pair starts at 40903, partway through the 27281–54532 tunnel range, so the
			// kaleidoscope covers roughly its second half.
			Kernel.EffectManager.AddEffect(rtt, 7, 40903, 54532);

			Kaleidoscope kleid = new Kaleidoscope();
			kleid.TexturePath = "virtual/textures/scene2";
			Kernel.EffectManager.AddEffect(kleid, 8, 40903, 54532);

			// Third shot
			AbstractScene absc = new AbstractScene();
			Kernel.EffectManager.AddEffect(absc, 1, 54532, 81748);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 5, 54532, 81748);

			MotionBlur mb = new MotionBlur();
			mb.TexturePath = "virtual/textures/scene1";
			Kernel.EffectManager.AddEffect(mb, 6, 54532, 81748);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene2";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 2, 54532, 81748);

			Bloom b2 = new Bloom();
			b2.TexturePath = "virtual/textures/scene2";
			Kernel.EffectManager.AddEffect(b2, 3, 54532, 81748);

			Greatz grt = new Greatz();
			Kernel.EffectManager.AddEffect(grt, 1, 81748, 108986);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 3, 81748, 108986);

			n2 = new Noise2();
			n2.TexturePath = "virtual/textures/scene1";
			Kernel.EffectManager.AddEffect(n2, 4, 81748, 108986);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene2";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 5, 81748, 108986);

			Invert it = new Invert();
			it.TexturePath = "virtual/textures/scene2";
			Kernel.EffectManager.AddEffect(it, 6, 81748, 108986);

			GreatzScroller scr = new GreatzScroller();
			Kernel.EffectManager.AddEffect(scr, 7, 81748, 108986);

			// Fourth shot
			QuaternionJuliaFractal1 jf = new QuaternionJuliaFractal1();
			jf.Eye.Z = -4;
			Kernel.EffectManager.AddEffect(jf, 1, 108986, 136224);

			RaytraceBlobs rb = new RaytraceBlobs();
			// The two fractals and the blobs run back to back on integer 1 from 108986 to 177143,
			// with nothing else registered there apart from the full-length clear and overlay.
			Kernel.EffectManager.AddEffect(rb, 1, 136224, 163507);

			QuaternionJuliaFractal2 jf2 = new QuaternionJuliaFractal2();
			jf2.Eye.Z = 0;
			Kernel.EffectManager.AddEffect(jf2, 1, 163507, 177143);

			TvNoise tn = new TvNoise();
			// The outro repeats the intro's stack with the same integers 1 to 7 (noise, text,
			// scene2 capture into ScreenPlasma, scene1 capture, TV scene), with OutroText and
			// TvScene2 in place of IntroText and TvScene1.
			Kernel.EffectManager.AddEffect(tn, 1, 177143, 199000);

			OutroText outt = new OutroText();
			Kernel.EffectManager.AddEffect(outt, 2, 177143, 199000);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene2";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 3, 177143, 199000);

			ScreenPlasma sp = new ScreenPlasma();
			sp.TexturePath = "virtual/textures/scene2";
			Kernel.EffectManager.AddEffect(sp, 4, 177143, 199000);

			rtt = new RenderToTexture();
			rtt.TexturePath = "virtual/textures/scene1";
			rtt.InstantRender = false;
			Kernel.EffectManager.AddEffect(rtt, 6, 177143, 199000);

			TvScene2 tv2 = new TvScene2();
			Kernel.EffectManager.AddEffect(tv2, 7, 177143, 199000);

			Bitmap bp = new Bitmap();
			bp.TexturePath = "textures/overlay.png";
			bp.SrcBlend = SrcBlendMode.SrcAlpha;
			bp.DstBlend = DstBlendMode.OneMinusSrcAlpha;
			// Integer 18 is the highest used and the range is 0–199000, so the overlay spans every
			// shot; SrcAlpha with OneMinusSrcAlpha is standard alpha blending, so the PNG's alpha
			// sets how much of the frame shows through.
			Kernel.EffectManager.AddEffect(bp, 18, 0, 199000);
		}

		public string GetName()
		{
			 return "Simple Demo v1.0";
		}

		public short GetCompatibleEngineVersion()
		{
			return 2;
		}

		public List<string> GetResourceDirectories()
		{
			List<string> list = new List<string>();
			list.Add("data.pack");

			return list;
		}

		#endregion
	}
}
