using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecBdsoundAudioDeviceImp : albetecBdsoundAudioDevice
    {
        private unsafe pb___sort_PB_MONITOR* monitor;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* device;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;
        private albetecAudioSourceImp sourceImp;
        private albetecAudioSinkImp sinkImp;    
        private albetecOnBdsoundAudioDeviceEnded cbBdsoundAudioDeviceEnded;
        private object contextBdsoundAudioDeviceEnded;

        private string _recordId;
        private string _playbackId;
        private long _samplerate;
        
        private albetecSystem _system;
    
        override public String ToString()
        {
            return "albetecBdsoundAudioDevice: " + _playbackId + "/" + _recordId + " ( " + _samplerate + " )";
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // Returns true when disposed and doThrow is false, so callers can test without
            // catching.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecBdsoundAudioDevice instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        /// <summary>
        /// There is no end signal here; only the callback is raised. It is snapshotted under the
        /// monitor and called outside it.
        /// </summary>
        unsafe internal void pushEnded() {
            Module1.pbMonitorEnter(monitor);
            albetecOnBdsoundAudioDeviceEnded tempCbBdsoundAudioDeviceEnded = cbBdsoundAudioDeviceEnded;
            object tempContextBdsoundAudioDeviceEnded = contextBdsoundAudioDeviceEnded;
            Module1.pbMonitorLeave(monitor);
            if (tempCbBdsoundAudioDeviceEnded != null) {
                tempCbBdsoundAudioDeviceEnded(this, tempContextBdsoundAudioDeviceEnded);
            }
        }
    
        /// <summary>
        /// Explicit disposal runs destroy, while finalization releases only native resources
        /// through finalizeNative.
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
