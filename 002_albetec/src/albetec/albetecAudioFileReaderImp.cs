using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioFileReaderImp : albetecAudioFileReader
    {
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* reader;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;
        private unsafe pb___sort_PB_MONITOR* monitor;
        private unsafe pb___sort_PB_SIGNAL* endSignal;
        private albetecAudioSourceImp sourceImp;
        private albetecOnFileReaderEnded cbFileReaderEnded;
        private object contextFileReaderEnded;
    
        private string _filename;
        private albetecSystem _system;
    
        override public String ToString()
        {
            return "albetecAudioFileReader: " + _filename;
        }
    
        /// <summary>
        /// Raises the ended callback and then asserts the end signal. The signal is retained first
        /// so it stays alive through the callback even if the reader is destroyed meanwhile.
        /// </summary>
        unsafe internal void pushEnded() {
            pb___sort_PB_SIGNAL * tempEndSignal;
            albetecOnFileReaderEnded tempCbFileReaderEnded;
            pb___sort_PB_SIGNAL * ep = endSignal;
            if (ep != null) {
                Module1.pb___RetainCountIncrement((int*) (((byte*) ep) + 24));
                tempEndSignal = (pb___sort_PB_SIGNAL *) endSignal;
            }
            else {
                tempEndSignal = null;
            }
            // Callback and context are copied under the monitor, and the callback runs outside it,
            // so a handler may re-register or dispose without deadlocking.
            Module1.pbMonitorEnter(monitor);
            tempCbFileReaderEnded = cbFileReaderEnded;
            object tempContextFileReaderEnded = contextFileReaderEnded;
            Module1.pbMonitorLeave(monitor);
            if (tempCbFileReaderEnded != null) {
                tempCbFileReaderEnded(this, tempContextFileReaderEnded);
            }
            // Asserted after the callback, so a waiter on the signal wakes only once the handler
            // has returned.
            Module1.pbSignalAssert(tempEndSignal);
            // Drops the extra reference taken above and frees the signal if it was the last one.
            if (tempEndSignal != null && Module1.pb___RetainCountDecrement((int*) (((byte*) tempEndSignal) + 24)) == 0) {
                Module1.pb___ObjFree((pb___sort_PB_OBJ *) tempEndSignal);
            }
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null system marks this instance as disposed; the result is true when disposed and
            // doThrow is false.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecAudioFileReader instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        /// <summary>
        /// Disposing runs the full destroy; the finalizer path only releases native state, since
        /// managed members may already be finalized.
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
                try {
                    finalizeNative();
                }
                finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
