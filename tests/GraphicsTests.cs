/*
 * Checks the render-target stack and the blending switch of CenteredRect on two 64-size FBOs, then
 * that an image file drawn over the window keeps its top half at the top.
 */
using System;
using Xunit;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;

namespace ELTERIX.Tests
{
    public class GraphicsTests
    {
        [Fact]
        public void RenderTargetsStackAndCenteredRectBlendsOnlyWhenAsked()
        {
            GLThread.Run(() =>
            {
                RenderTargetManager targets = Kernel.EffectManager.RenderTarget;
                FBO outer = new FBO(new Texture2d(), null, 64);
                FBO inner = new FBO(new Texture2d(), null, 64);
                Texture white = (Texture)Kernel.ResourceManager.Get("textures/particle.png");

                // Outer is green; Push keeps it so Pop can return to it after the red inner one is
                // drawn on.
                targets.Active = outer;
                outer.Clear(new Color(0, 1, 0, 1));
                targets.Push();
                targets.Active = inner;
                inner.Clear(new Color(1, 0, 0, 1));
                Color halfBlue = new Color(0, 0, 1, 0.5f);
                // Both modes Zero draw the left rect unblended, so its pixel is plain blue; the
                // right rect blends half-alpha blue over red, giving red 1×0.5 = 0.5 and blue
                // 1×0.5 = 0.5, checked to one digit. Centres 0.25 and 0.75 of 64 are x 16 and 48;
                // the results need the particle texture white where sampled.
                BaseObject.CenteredRect(white, false, 0.25f, 0.5f, 0.5f, 1, 0, halfBlue, SrcBlendMode.Zero, DstBlendMode.Zero);
                BaseObject.CenteredRect(white, false, 0.75f, 0.5f, 0.5f, 1, 0, halfBlue, SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
                float[] left = GLThread.Pixel(16, 32), right = GLThread.Pixel(48, 32);
                Assert.Equal(new[] { 0f, 1f }, new[] { left[0], left[2] });
                Assert.Equal(0.5f, right[0], 1);
                Assert.Equal(0.5f, right[2], 1);

                // Pop must make outer active again with its green untouched by the drawing on
                // inner.
                targets.Pop();
                Assert.Same(outer, targets.Active);
                Assert.Equal(1f, GLThread.Pixel(32, 32)[1]);
                targets.Active = null;
            });
        }

        [Fact]
        public void ImageFileShowsItsTopHalfAtTheTopOfTheWindow()
        {
            GLThread.Run(() =>
            {
                // halves.png: the top half red, the bottom half blue.
                Kernel.Vfs.AddToSearchPath(AppDomain.CurrentDomain.BaseDirectory);
                // With the run folder on the search path data/halves.png is found; GL rows count
                // from the bottom, so y 400 is near the top of 480 and y 80 near the bottom.
                Texture image = (Texture)Kernel.ResourceManager.Get("data/halves.png");
                BaseObject.CenteredRect(image, false, 0.5f, 0.5f, 1, 1, 0, new Color(1, 1, 1, 1), SrcBlendMode.Zero, DstBlendMode.Zero);
                float[] top = GLThread.Pixel(320, 400), bottom = GLThread.Pixel(320, 80);
                Assert.Equal(new[] { 1f, 0f }, new[] { top[0], top[2] });
                Assert.Equal(new[] { 0f, 1f }, new[] { bottom[0], bottom[2] });
            });
        }
    }
}
