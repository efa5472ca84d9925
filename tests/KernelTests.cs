/*
 * Exercises Kernel restart, EffectManager loading and frame scheduling, Timer looping and the
 * scripting engine. Recorder is a dummy effect that counts its loads and appends its layer to a
 * shared list when rendered, which exposes the manager's load count and draw order. Only the first
 * test runs on the GL thread; the others use a fresh EffectManager, a Timer or the scripting
 * engine directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tao.OpenGl;
using Xunit;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Exceptions;

namespace ELTERIX.Tests
{
    public class KernelTests
    {
        private class Recorder : Effect
        {
            private List<int> order;
            public int Loads;
            public Recorder(List<int> pOrder) { order = pOrder; }
            public override void Load() { Loads++; }
            public override void PreRender() { }
            public override void Render(int pTime) { order.Add(Layer); }
            public override void Release() { }
        }

        [Fact]
        public void KernelLoadsTheDemoShowsLoadingDrawsFramesAndRestartsFresh()
        {
            GLThread.Run(() =>
            {
                // A restart must build a new EffectManager; the demo assembly gives 36 effects and
                // a timer length of 199000.
                EffectManager first = Kernel.EffectManager;
                Kernel.ShutDown();
                Kernel.StartUp("Demo.dll");
                Assert.NotSame(first, Kernel.EffectManager);
                Assert.Equal(36, Kernel.EffectManager.All.Count);
                Assert.Equal(199000, Kernel.EffectManager.Timer.Length);

                // Somewhere in column 320 the loading screen must draw a strongly red pixel: red
                // above 0.5, green below 0.2.
                Kernel.Renderer.LoadingScreen.Render(1);
                bool red = false;
                for (int y = 0; y < 480 && !red; y++)
                {
                    float[] p = GLThread.Pixel(320, y);
                    red = p[0] > 0.5f && p[1] < 0.2f;
                }
                Assert.True(red);

                float progress;
                // ProcessLoading returns progress and reaches 1 once loading is done; after that a
                // frame must draw at least one effect.
                while ((progress = Kernel.EffectManager.ProcessLoading()) < 1) { }
                Assert.Equal(1f, progress);
                Assert.True(Kernel.EffectManager.DoFrame() > 0);
            });
        }

        [Fact]
        public void DoFrameDrawsActiveEffectsInLayerOrderUntilNoneIsActive()
        {
            EffectManager manager = new EffectManager();
            manager.StartUp();
            List<int> order = new List<int>();
            // Layers 5 and 2 run from 0 to 300; layer 9 starts at 100000, so it does not draw in
            // the first frame.
            manager.AddEffect(new Recorder(order), 5, 0, 300);
            manager.AddEffect(new Recorder(order), 2, 0, 300);
            manager.AddEffect(new Recorder(order), 9, 100000, 200000);
            manager.ProcessLoading();
            manager.ProcessLoading();
            manager.ProcessLoading();
            // A lower layer added once the first effect is loaded.
            manager.AddEffect(new Recorder(order), 1, 0, 300);
            while (manager.ProcessLoading() < 1) { }
            // Every effect, the late one included, must be loaded exactly once.
            Assert.All(manager.All, effect => Assert.Equal(1, ((Recorder)effect).Loads));
            // DoFrame returns how many effects it drew: three, drawn by ascending layer 1, 2, 5
            // rather than in order of adding.
            Assert.Equal(3, manager.DoFrame());
            Assert.Equal(new[] { 1, 2, 5 }, order);
            // After 400, past the 300 end of each early effect, nothing draws.
            Thread.Sleep(400);
            Assert.Equal(0, manager.DoFrame());
        }

        [Fact]
        public void TimerWrapsAtLengthOnlyWhenLooping()
        {
            ELTERIX.Engine.Core.Timer timer = new ELTERIX.Engine.Core.Timer();
            // Not looping, the timer runs past its length of 100; turning Loop on must bring the
            // same elapsed time below 100.
            timer.Length = 100;
            timer.Start();
            Thread.Sleep(150);
            Assert.True(timer.Milliseconds >= 150);
            timer.Loop = true;
            Assert.True(timer.Milliseconds < 100);
        }

        [Fact]
        public void ScriptingEngineCallsCompiledMethodsAndReportsErrorsWithLineAndColumn()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Run(2) returns 2 plus GL_TRUE, which is 1, so 3; new Invert() checks that the script
            // can use engine types. The fourth argument is true for the static Run and false for
            // the instance Name.
            string code = "using ELTERIX.Engine.Mathlib; using ELTERIX.Engine.Effects.EffectLib;\n" +
                          "public class S { public static float Run(float x) { new Invert(); return new Vector3(x, 0, 0).x + Tao.OpenGl.Gl.GL_TRUE; }\n" +
                          "public string Name() { return \"s\"; } }";
            Assert.Equal(3f, Kernel.ScriptingEngine.ExecuteCode(code, "S", "Run", true, 2f));
            Assert.Equal("s", Kernel.ScriptingEngine.ExecuteCode(code, "S", "Name", false));
            ELTERIXScriptingException e = Assert.Throws<ELTERIXScriptingException>(
                () => Kernel.ScriptingEngine.ExecuteCode("public class S {\n  int x = ; }", "S", "Run", true));
            Assert.Contains("Line 2,10", e.Message);
        }
    }
}
