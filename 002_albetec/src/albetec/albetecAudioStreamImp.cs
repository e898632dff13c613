using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioStreamImp : albetecAudioStream
    {
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* stream;
    
        private albetecSystem _system;
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null system means already disposed; otherwise the owning system decides.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecAudioStream instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        /// <summary>
        /// This type has no finalizer-side native cleanup, so only explicit disposal releases the
        /// stream.
        /// </summary>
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
