/*
 * Holds one direction of a call's media setup: codec, samplerate and channels. pushMediaChange
 * builds one for receive and one for send. The values are fixed at construction and returned as
 * they are, and disposal has nothing to release.
 */
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecCallMediaSetupImp : albetecCallMediaSetup
    {
        private albetecAudioCodec codec;
        private long samplerate;
        private long channels;

        /// <summary>
        /// Note the parameter order: samplerate comes before channels.
        /// </summary>
        public albetecCallMediaSetupImp(albetecAudioCodec codec, long samplerate, long channels)
        {
            this.codec = codec;
            this.samplerate = samplerate;
            this.channels = channels;
        }

        private void destroy() {
        }
        
        override public albetecAudioCodec getCodec()
        {
            return codec;
        }
        
        override public long getSamplerate()
        {
            return samplerate;
        }
        
        override public long getChannels()
        {
            return channels;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                base.Dispose(false);
            }
        }
    }
}
