/*
 * Plays a tone file through MusicPlayer and checks that its spectrum peaks at the tone's bin and
 * that ModifierFFT picks that up.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Tests
{
    public class MusicTests
    {
        [Fact]
        public void PlayingToneGivesItsPeakInItsFFTBinAndDrivesModifierFFT()
        {
            GLThread.Run(() =>
            {
                // tone.mp3 is a 861 Hz sine: bin 20 of a 1024-sample FFT at 44100 Hz.
                Kernel.Vfs.AddToSearchPath(AppDomain.CurrentDomain.BaseDirectory);
                Kernel.MusicPlayer.LoadFile("data/tone.mp3");
                Kernel.MusicPlayer.Play();
                // The wait lets playback run before the spectrum is taken; bins are 44100/1024 ≈
                // 43.07 Hz wide and 20 × 43.07 ≈ 861, with 19 to 21 allowed for spread.
                Thread.Sleep(300);
                float[] fft = new float[512];
                Kernel.MusicPlayer.GetFFT1024(fft);
                Assert.InRange(Array.IndexOf(fft, fft.Max()), 19, 21);
                // The modifier built with 20 must read over ten times the one built with 100, far
                // from the tone.
                float tone = new ModifierFFT(Modifier.Operation.Add, 20, 1, 0).Evaluate(0);
                Assert.True(tone > 10 * new ModifierFFT(Modifier.Operation.Add, 100, 1, 0).Evaluate(0));
            });
        }
    }
}
