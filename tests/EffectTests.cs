/*
 * Drives single engine effects on the shared GL thread and checks what they leave in the
 * framebuffer, reading pixels back as floats. Most tests build an effect, call Load, render it at
 * a chosen time, then assert on a few pixels or on the whole read-back from Window. Tests that
 * point RenderTarget.Active at an FBO set it back to null at their end so later tests draw to the
 * window again. The emitter test runs off the GL thread and reads the emitter's private particle
 * list by reflection.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Tao.OpenGl;
using Xunit;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects.EffectLib;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Tests
{
    public class EffectTests
    {
        /// <summary>
        /// Reads a 640 by 480 area of the bound framebuffer as RGB floats, three per pixel and
        /// 921600 in all; the counts asserted below are over these values, not over pixels.
        /// </summary>
        private static float[] Window()
        {
            float[] pixels = new float[640 * 480 * 3];
            Gl.glReadPixels(0, 0, 640, 480, Gl.GL_RGB, Gl.GL_FLOAT, pixels);
            return pixels;
        }

        [Fact]
        public void ClearBufferAndTvNoiseDrawTheirPictures()
        {
            GLThread.Run(() =>
            {
                // Drawing goes to a 64-size FBO instead of the window, and the green clear colour
                // must read back as exactly 1 in the green channel.
                Kernel.EffectManager.RenderTarget.Active = new FBO(new Texture2d(), null, 64);
                ClearBuffer clear = new ClearBuffer();
                clear.ClearColor = new Color(0, 1, 0, 1);
                clear.Render(0);
                Assert.Equal(1f, GLThread.Pixel(5, 5)[1]);
                TvNoise noise = new TvNoise();
                noise.Load();
                noise.Render(1500);
                // Noise at time 1500 must give more than four distinct red values among the first
                // 16 pixels of row 5, where a flat fill would give one.
                Assert.True(Enumerable.Range(0, 16).Select(x => GLThread.Pixel(x, 5)[0]).Distinct().Count() > 4);
                Kernel.EffectManager.RenderTarget.Active = null;
            });
        }

        [Fact]
        public void RenderToTextureFeedsPostEffectsThatChangeThePictureAsNamed()
        {
            GLThread.Run(() =>
            {
                // Capture, Invert and Bloom share one virtual texture path, so both post effects
                // read what the capture stores.
                RenderToTexture capture = new RenderToTexture();
                capture.TexturePath = "virtual/textures/test";
                capture.Load();
                Invert invert = new Invert();
                invert.TexturePath = capture.TexturePath;
                invert.Load();
                Bloom bloom = new Bloom();
                bloom.TexturePath = capture.TexturePath;
                bloom.Load();
                ClearBuffer clear = new ClearBuffer();
                clear.ClearColor = new Color(0.2f, 0.4f, 0.6f, 1);

                // PreRender comes before the clear so the clear lands in the capture;
                // capture.Render must leave no target active, so Invert draws on the window.
                capture.PreRender();
                clear.Render(0);
                capture.Render(0);
                Assert.Null(Kernel.EffectManager.RenderTarget.Active);
                invert.Render(0);
                float[] p = GLThread.Pixel(320, 240);
                // Invert gives one minus each channel: 0.2, 0.4, 0.6 becomes 0.8, 0.6, 0.4, within
                // Near's 0.02.
                Assert.Equal(new[] { 0.8f, 0.6f, 0.4f }, new[] { p[0], p[1], p[2] }, new Near());
                bloom.Render(0);
                p = GLThread.Pixel(320, 240);
                // Bloom reads the captured texture, not the inverted window, and the centre pixel
                // is asserted back at the cleared colour.
                Assert.Equal(new[] { 0.2f, 0.4f, 0.6f }, new[] { p[0], p[1], p[2] }, new Near());
            });
        }

        [Fact]
        public void RaytraceTunnelDrawsTheTunnel()
        {
            GLThread.Run(() =>
            {
                // After the clear, the tunnel at time 1000 must lift more than 10000 of the 921600
                // channel values above 0.1.
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);
                RaytraceTunnel tunnel = new RaytraceTunnel();
                tunnel.Load();
                tunnel.Render(1000);
                Assert.True(Window().Count(v => v > 0.1f) > 10000);
            });
        }

        [Fact]
        public void SecondJuliaShotWithItsEyeAtTheCentreShowsTheSet()
        {
            GLThread.Run(() =>
            {
                QuaternionJuliaFractal2 julia = new QuaternionJuliaFractal2();
                // The eye is moved before Load; at each of the four times the red channel must
                // vary somewhere in the window, and the message names the time that failed.
                julia.Eye.Z = 0;
                julia.Load();
                foreach (int time in new[] { 0, 4000, 8000, 12000 })
                {
                    julia.Render(time);
                    float[] pixels = Window();
                    Assert.True(Enumerable.Range(0, pixels.Length / 3).Select(i => pixels[3 * i]).Distinct().Count() > 1, "at " + time);
                }
            });
        }

        [Fact]
        public void SceneBuiltThroughItsCreateMethodsDrawsItsLitObject()
        {
            GLThread.Run(() =>
            {
                Greatz scene = new Greatz();
                scene.Load();
                // The node named pollen must be a SceneObject, and rendering at time 0 on black
                // must leave some channel above 0.05.
                Assert.IsType<SceneObject>(scene.FindNode("pollen"));
                Gl.glClearColor(0, 0, 0, 1);
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);
                scene.Render(0);
                Assert.Contains(Window(), v => v > 0.05f);

                Light sun = new Light("sun");
                sun.Type = Light.LightType.Directional;
                sun.Position.Constant = new Vector3(10, 10, 10);
                // Update(0) evaluates the constant position before SetActive passes it to GL.
                sun.Update(0);
                // GL transforms a light position by the modelview matrix current when it is set,
                // so the light is activated under identity; push and pop keep the caller's matrix.
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glPushMatrix();
                Gl.glLoadIdentity();
                sun.SetActive();
                Gl.glPopMatrix();
                float[] position = new float[4];
                Gl.glGetLightfv(Gl.GL_LIGHT0, Gl.GL_POSITION, position);
                // Reading GL_LIGHT0 checks this light took the first slot; the 0 in the fourth
                // place is GL's mark of a directional light.
                Assert.Equal(new[] { 10f, 10f, 10f, 0f }, position);
            });
        }

        [Fact]
        public void EmitterEmitsByItsRateAndItsParticlesExpire()
        {
            // The test reads the emitter's live private list through reflection.
            FieldInfo activeField = typeof(ParticleEmitter).GetField("activeParticles", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (Vector3 direction in new[] { new Vector3(0, 0, 1), new Vector3(0, -1, 0) })
            {
                SphereEmitter beam = new SphereEmitter("b", 1);
                beam.Direction = direction;
                beam.Speed = 1;
                beam.Update(1);
                // Two updates 100 apart; the first particle must fly along the emitter's direction
                // within 0.02, for both a +Z and a -Y direction.
                beam.Update(101);
                Particle particle = (Particle)((IList)activeField.GetValue(beam))[0];
                Assert.Equal(new[] { direction.x, direction.y, direction.z }, new[] { particle.Direction.x, particle.Direction.y, particle.Direction.z }, new Near());
            }

            SphereEmitter emitter = new SphereEmitter("e", 100);
            emitter.EmissionRate = 10;
            emitter.TimeToLive = 1;
            // Read once here, so the later asserts rely on the emitter keeping this same list
            // object.
            IList active = (IList)activeField.GetValue(emitter);
            emitter.Update(1);
            emitter.Update(101);
            // The update at 101 must have emitted exactly 10 particles at rate 10.
            Assert.Equal(10, active.Count);
            // With emission stopped, six updates from 301 to 1301 must let every particle's
            // TimeToLive of 1 run out.
            emitter.EmissionRate = 0;
            for (int t = 301; t < 1500; t += 200)
                emitter.Update(t);
            Assert.Empty(active);
        }

        private class Near : System.Collections.Generic.IEqualityComparer<float>
        {
            /// <summary>
            /// A tolerance of 0.02 absorbs float error in read-back pixels and computed vectors.
            /// </summary>
            public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.02f; }
            /// <summary>
            /// A constant hash puts all values in one bucket, so Equals alone decides; no other
            /// hash agrees with a tolerance comparison.
            /// </summary>
            public int GetHashCode(float a) { return 0; }
        }
    }
}
