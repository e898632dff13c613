using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioFileWriterImp : albetecAudioFileWriter
    {
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* writer;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;
        private unsafe pb___sort_PB_SIGNAL* endSignal;
        private unsafe pb___sort_PB_MONITOR* monitor;
        private albetecAudioFileType fileType;
        private long samplerate;
        private long channels;
        private albetecAudioSinkImp sinkImp;
        private albetecOnFileWriterEnded cbFileWriterEnded;
        private object contextFileWriterEnded;
    
        private string _filename;
        private albetecSystem _system;
    
        override public String ToString()
        {
            return "albetecAudioFileWriter: " + _filename;
        }
        /// <summary>
        /// Each getter throws once disposed, either here or through the owning system's check.
        /// </summary>
        override public long getChannels()
        {
            // A null system means this writer was already disposed.
            if (_system == null) {
                throw new Exception("albetecAudioFileWriter instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            return channels;
        }
        
        override public long getSamplerate()
        {
            if (_system == null) {
                throw new Exception("albetecAudioFileWriter instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            return samplerate;
        }
        
        override public albetecAudioFileType getFileType()
        {
            if (_system == null) {
                throw new Exception("albetecAudioFileWriter instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            return fileType;
        }
    
        /// <summary>
        /// Same pattern as the reader: retain the end signal, snapshot the callback under the
        /// monitor, invoke it unlocked, assert, then release.
        /// </summary>
        unsafe internal void pushEnded() {
            pb___sort_PB_SIGNAL * tempEndSignal;
            albetecOnFileWriterEnded tempCbFileWriterEnded;
            pb___sort_PB_SIGNAL * ep = endSignal;
            if (ep != null) {
                Module1.pb___RetainCountIncrement((int*) (((byte*) ep) + 24));
                tempEndSignal = (pb___sort_PB_SIGNAL *) endSignal;
            }
            else {
                tempEndSignal = null;
            }
            // The callback and its context are read together under the monitor so they always form
            // a matching pair.
            Module1.pbMonitorEnter(monitor);
            tempCbFileWriterEnded = cbFileWriterEnded;
            object tempContextFileWriterEnded = contextFileWriterEnded;
            Module1.pbMonitorLeave(monitor);
            if (tempCbFileWriterEnded != null) {
                tempCbFileWriterEnded(this, tempContextFileWriterEnded);
            }
            // The signal is asserted after the callback returns, so anyone waiting on it sees the
            // handler's effects.
            Module1.pbSignalAssert(tempEndSignal);
            // Balances the retain taken at the start; whoever drops the count to zero frees the
            // object.
            if (tempEndSignal != null && Module1.pb___RetainCountDecrement((int*) (((byte*) tempEndSignal) + 24)) == 0) {
                Module1.pb___ObjFree((pb___sort_PB_OBJ *) tempEndSignal);
            }
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecAudioFileWriter instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        /// <summary>
        /// The finalizer path calls finalizeNative instead of destroy, because other managed
        /// objects cannot be touched during finalization.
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
