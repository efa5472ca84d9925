/*
 * Modifier whose value follows one bin of the music player's spectrum, multiplied by scale plus
 * bias, and averaged over the last eight evaluations.
 */
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Mathlib
{
    public class ModifierFFT : Modifier
    {
        int fftPos;
        float scale = 1.0f;
        float bias;
        int numSamples = 8;
        float[] samples;
        float[] buffer = new float[512];

        public ModifierFFT(Operation pOperation, int pFFTPos, float pScale, float pBias)
        {
            Op = pOperation;
            fftPos = pFFTPos;
            scale = pScale; bias = pBias;
            samples = new float[numSamples];
            // -1 marks an unfilled slot, so early averages cover only the values seen so far:
            // after 0.2, 0.4 and 0.6 the result is 0.4. A real value of exactly -1 is skipped the
            // same way.
            for (int i = 0; i < numSamples; i++)
                samples[i] = -1;
        }
        public override float Evaluate(float t)
        {
            Kernel.MusicPlayer.GetFFT1024(buffer);
            float fft = buffer[fftPos] * scale + bias;
            if (numSamples > 0 && samples != null)
            {
                for (int i = 0; i < numSamples - 1; i++)
                    samples[i] = samples[i + 1];
                samples[numSamples - 1] = fft;
                int nValue = 0; float totalValue = 0;
                for (int i = 0; i < numSamples; i++)
                {
                    if (samples[i] != -1)
                    {
                        totalValue += samples[i];
                        nValue++;
                    }
                }
                fft = totalValue / nValue;
            }
            return fft;
        }
    }
}
