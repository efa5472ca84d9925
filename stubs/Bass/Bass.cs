// STAND-IN: the BASS audio library and its .NET binding can't be had here, and there is no sound
// device. This holds only the calls MusicPlayer makes: NLayer decodes the MP3, the clock started by
// BASS_ChannelPlay gives the playing position, and FftSharp computes the spectrum there. It plays no
// sound.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using NLayer;

namespace Un4seen.Bass
{
    public enum BASSInit { BASS_DEVICE_DEFAULT = 0 }

    public enum BASSFlag { BASS_DEFAULT = 0 }

    public enum BASSData { BASS_DATA_FFT1024 = unchecked((int)0x80000002) }

    public static class Bass
    {
        /// <summary>
        /// A decoded stream: mono samples, their rate, and the clock of its playing.
        /// </summary>
        private class Stream
        {
            public float[] Samples;
            public int SampleRate;
            public Stopwatch Clock = new Stopwatch();
        }

        private static List<Stream> streams = new List<Stream>();

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            return true;
        }

        public static bool BASS_Free()
        {
            streams.Clear();
            return true;
        }

        /// <summary>
        /// Decodes length bytes of MP3 at memory + offset; returns the stream's handle, 0 on failure.
        /// </summary>
        public static int BASS_StreamCreateFile(IntPtr memory, long offset, long length, BASSFlag flags)
        {
            byte[] data = new byte[length];
            Marshal.Copy(new IntPtr(memory.ToInt64() + offset), data, 0, (int)length);
            try
            {
                MpegFile mp3 = new MpegFile(new MemoryStream(data));
                List<float> mono = new List<float>();
                float[] block = new float[4096 * mp3.Channels];
                int read;
                while ((read = mp3.ReadSamples(block, 0, block.Length)) > 0)
                {
                    for (int i = 0; i + mp3.Channels <= read; i += mp3.Channels)
                    {
                        float sum = 0;
                        for (int c = 0; c < mp3.Channels; c++)
                            sum += block[i + c];
                        mono.Add(sum / mp3.Channels);
                    }
                }
                streams.Add(new Stream { Samples = mono.ToArray(), SampleRate = mp3.SampleRate });
                return streams.Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static bool BASS_StreamFree(int handle)
        {
            return handle > 0 && handle <= streams.Count;
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            if (handle <= 0 || handle > streams.Count)
                return false;
            if (restart)
                streams[handle - 1].Clock.Reset();
            streams[handle - 1].Clock.Start();
            return true;
        }

        /// <summary>
        /// With BASS_DATA_FFT1024 fills 512 magnitudes of the 1024 samples at the playing position.
        /// </summary>
        public static int BASS_ChannelGetData(int handle, float[] buffer, int length)
        {
            if (handle <= 0 || handle > streams.Count || length != (int)BASSData.BASS_DATA_FFT1024)
                return -1;
            Stream s = streams[handle - 1];
            long pos = (long)(s.Clock.Elapsed.TotalSeconds * s.SampleRate);
            double[] window = new double[1024];
            for (int i = 0; i < window.Length; i++)
                if (pos + i < s.Samples.Length)
                    window[i] = s.Samples[pos + i];
            new FftSharp.Windows.Hanning().ApplyInPlace(window);
            double[] magnitude = FftSharp.FFT.Magnitude(FftSharp.FFT.Forward(window));
            for (int i = 0; i < 512 && i < buffer.Length; i++)
                buffer[i] = (float)magnitude[i];
            return 512 * sizeof(float);
        }
    }
}
