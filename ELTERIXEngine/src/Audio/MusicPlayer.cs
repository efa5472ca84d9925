using System;
using System.Runtime.InteropServices;
using Un4seen.Bass;
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Audio
{
    /// <summary>
    /// Plays the demo's music through BASS from a file in the VFS and reads its spectrum.
    /// </summary>
    public class MusicPlayer
    {
        private int stream;
        private GCHandle data;

        public void StartUp()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");
            Bass.BASS_Init(-1, 44100, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);
        }

        public void ShutDown()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down...");
            if (stream != 0)
                Bass.BASS_StreamFree(stream);
            if (data.IsAllocated)
                data.Free();
            Bass.BASS_Free();
        }

        /// <summary>
        /// The file's bytes stay pinned while the stream plays from them.
        /// </summary>
        public void LoadFile(string path)
        {
            byte[] bytes = Kernel.Vfs.LoadBinary(path);
            data = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            stream = Bass.BASS_StreamCreateFile(data.AddrOfPinnedObject(), 0, bytes.Length, BASSFlag.BASS_DEFAULT);
        }

        public void Play()
        {
            Bass.BASS_ChannelPlay(stream, true);
        }

        /// <summary>
        /// Fills 512 spectrum magnitudes of the music at its playing position.
        /// </summary>
        public void GetFFT1024(float[] buffer)
        {
            Bass.BASS_ChannelGetData(stream, buffer, (int)BASSData.BASS_DATA_FFT1024);
        }
    }
}
