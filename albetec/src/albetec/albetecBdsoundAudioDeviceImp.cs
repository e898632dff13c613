/*
 * Wraps a native sound device with a playback id and a record id. It exposes the device's audio
 * source and sink as shared wrappers, and switches echo cancellation, attenuation, microphone
 * control and suspend/resume on the engine. The constructor registers the wrapper with the system,
 * which later calls pushEnded to run the ended callback. Most calls go through the …Ex functions,
 * whose result and trailing error become an albetecAudioDeviceException via checkAudioDeviceError.
 * The rest use checkError. Unlike the file reader and writer, the device has no end signal, so
 * nothing here waits for the end.
 */
using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecBdsoundAudioDeviceImp : albetecBdsoundAudioDevice
    {
        /// <summary>
        /// Guards the lazy source and sink wrappers and the ended callback/context pair.
        /// </summary>
        private unsafe pb___sort_PB_MONITOR* monitor;
        /// <summary>
        /// The one reference handed over by the create call; null after finalizeNative, which
        /// destroy uses as its done flag.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* device;
        /// <summary>
        /// Fetched on first use. Each of source and sink holds a reference separate from the one
        /// retained for its wrapper.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;
        private albetecAudioSourceImp sourceImp;
        private albetecAudioSinkImp sinkImp;    
        /// <summary>
        /// Read together with its context under the monitor by pushEnded.
        /// </summary>
        private albetecOnBdsoundAudioDeviceEnded cbBdsoundAudioDeviceEnded;
        private object contextBdsoundAudioDeviceEnded;

        private string _recordId;
        private string _playbackId;
        /// <summary>
        /// The constructor's ids and samplerate, kept only for ToString.
        /// </summary>
        private long _samplerate;
        
        private albetecSystem _system;
    
        override public String ToString()
        {
            // For example, playback "P", record "R" and 48000 give "albetecBdsoundAudioDevice: P/R
            // ( 48000 )".
            return "albetecBdsoundAudioDevice: " + _playbackId + "/" + _recordId + " ( " + _samplerate + " )";
        }

        /// <summary>
        /// Creates the native device; a failure reported through the trailing error throws
        /// albetecAudioDeviceException. The device (the one reference creation handed over) is
        /// registered with the system, whose event loop then finds it for pushEnded.
        /// </summary>
        unsafe internal albetecBdsoundAudioDeviceImp(albetecSystem system, String playbackId, String recordId, long samplerate, long frameDuration, String licenceCode, String diagnosticFolder)
        {
            albetec_native___sort_ALBETEC_NATIVE_BDSOUND_AUDIO_DEVICE* nativeDevice = null;
            long error = 0;
            pb___sort_PB_STRING* nativePlaybackId = NativeMethods.managedStringToNativeString(playbackId);
            pb___sort_PB_STRING* nativeRecordId = NativeMethods.managedStringToNativeString(recordId);
            pb___sort_PB_STRING* nativeLicenceCode = NativeMethods.managedStringToNativeString(licenceCode);
            pb___sort_PB_STRING* nativeDiagnosticFolder = NativeMethods.managedStringToNativeString(diagnosticFolder);
            // The four strings go across as native strings; samplerate and frameDuration pass
            // through unchanged.
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceCreate(nativePlaybackId, nativeRecordId, samplerate, frameDuration, nativeLicenceCode, nativeDiagnosticFolder, &nativeDevice, &error);
            // All four native strings are released before the error check, so none is left behind
            // when creation fails.
            albetecSystemImp.releaseObject(nativePlaybackId);
            albetecSystemImp.releaseObject(nativeRecordId);
            albetecSystemImp.releaseObject(nativeLicenceCode);
            albetecSystemImp.releaseObject(nativeDiagnosticFolder);
            // Throws before any field is set or the device is registered, so a failed create
            // leaves no monitor behind.
            albetecSystemImp.checkAudioDeviceError(result, error);
            device = nativeDevice;
            source = null;
            sink = null;
            sourceImp = null;
            sinkImp = null;
            monitor = NativeMethods.pbMonitorCreate();
            cbBdsoundAudioDeviceEnded = null;
            contextBdsoundAudioDeviceEnded = null;
            _playbackId = playbackId;
            _recordId = recordId;
            _samplerate = samplerate;
            _system = system;
            ((albetecSystemImp)_system).AddBdsoundAudioDevice(device, this);
        }

        /// <summary>
        /// The native source is fetched once; the device keeps that reference in source and hands
        /// a retained extra one to the single albetecAudioSourceImp it returns every time.
        /// </summary>
        unsafe override public albetecAudioSource getAudioSource()
        {
            // Throws for a disposed device or system before the monitor, which disposal nulls, is
            // touched.
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            // The finally releases the monitor even when the fetch throws; a failed fetch leaves
            // source null for a retry.
            try {
                if (sourceImp == null) {
                    if (source == null) {
                        albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* nativeSource = null;
                        albetecSystemImp.checkError(NativeMethods.albetecNativeBdsoundAudioDeviceSource(device, &nativeSource));
                        source = nativeSource;
                    }
                    // The wrapper gets its own retained reference, so the source field and
                    // sourceImp each release exactly one.
                    NativeMethods.pb___RetainCountIncrement((int*) (((byte*) source) + 24));
                    sourceImp = new albetecAudioSourceImp(_system, source);
                }
                return sourceImp;
            }
            finally {
                NativeMethods.pbMonitorLeave(monitor);
            }
        }

        /// <summary>
        /// Same as getAudioSource, for the sink.
        /// </summary>
        unsafe override public albetecAudioSink getAudioSink()
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            try {
                if (sinkImp == null) {
                    if (sink == null) {
                        albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* nativeSink = null;
                        albetecSystemImp.checkError(NativeMethods.albetecNativeBdsoundAudioDeviceSink(device, &nativeSink));
                        sink = nativeSink;
                    }
                    // Same retain pattern as for the source: one reference for the wrapper and one
                    // kept in sink.
                    NativeMethods.pb___RetainCountIncrement((int*) (((byte*) sink) + 24));
                    sinkImp = new albetecAudioSinkImp(_system, sink);
                }
                return sinkImp;
            }
            finally {
                NativeMethods.pbMonitorLeave(monitor);
            }
        }

        unsafe override public albetecAudioDeviceError getError()
        {
            checkDisposed(true);
            long error = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeBdsoundAudioDeviceError(device, &error));
            // The device's error code, mapped to albetecAudioDeviceError.
            return NativeMethods.nativeAudioDeviceErrorToManagedType(error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool isEnded()
        {
            checkDisposed(true);
            int ended = 0;
            // Any nonzero value from the engine counts as ended.
            albetecSystemImp.checkError(NativeMethods.albetecNativeBdsoundAudioDeviceEnd(device, &ended));
            return ended != 0;
        }

        /// <summary>
        /// The …Ex functions below report failure through their trailing error, which becomes an
        /// albetecAudioDeviceException.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool getLec()
        {
            checkDisposed(true);
            int lec = 0;
            long error = 0;
            // The device fills lec and error; the result and error together decide whether an
            // exception is thrown.
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceLecEx(device, &lec, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
            return lec != 0;
        }

        unsafe override public void setLec(bool lec)
        {
            checkDisposed(true);
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSetLecEx(device, lec ? 1 : 0, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        /// <summary>
        /// Single here, double natively.
        /// </summary>
        unsafe override public Single getLecAttenuation()
        {
            checkDisposed(true);
            double attenuation = 0;
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceLecAttenuationEx(device, &attenuation, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
            // The native double is narrowed to Single, so precision beyond float is lost on the
            // way out.
            return (Single)attenuation;
        }

        unsafe override public void setLecAttenuation(Single attenuation)
        {
            checkDisposed(true);
            long error = 0;
            // Widening Single to double is exact, so the engine receives the value as given.
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSetLecAttenuationEx(device, (double)attenuation, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool getAec()
        {
            checkDisposed(true);
            int aec = 0;
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceAecEx(device, &aec, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
            return aec != 0;
        }

        unsafe override public void setAec(bool aec)
        {
            checkDisposed(true);
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSetAecEx(device, aec ? 1 : 0, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        unsafe override public void setMicControl(bool mic)
        {
            checkDisposed(true);
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSetMicControlEx(device, mic ? 1 : 0, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        unsafe override public void suspend()
        {
            checkDisposed(true);
            long error = 0;
            // Suspend and resume report failure through the error out value, like the …Ex
            // functions.
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSuspend(device, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        unsafe override public void resume(String diagnostics)
        {
            checkDisposed(true);
            long error = 0;
            // The diagnostics string is converted for this call and released before the error
            // check, so it is freed on failure too.
            pb___sort_PB_STRING* nativeDiagnostics = NativeMethods.managedStringToNativeString(diagnostics);
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceResumeWithDiagnostics(device, nativeDiagnostics, &error);
            albetecSystemImp.releaseObject(nativeDiagnostics);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        unsafe override public void resume()
        {
            checkDisposed(true);
            long error = 0;
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceResume(device, &error);
            albetecSystemImp.checkAudioDeviceError(result, error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool isSuspended()
        {
            checkDisposed(true);
            long error = 0;
            int suspended = 0;
            // Here the error pointer comes before the suspended flag, the reverse of the getter
            // order above.
            long result = NativeMethods.albetecNativeBdsoundAudioDeviceSuspended(device, &error, &suspended);
            albetecSystemImp.checkAudioDeviceError(result, error);
            return suspended != 0;
        }

        unsafe override public void setEndedNotification(albetecOnBdsoundAudioDeviceEnded ntf, object context)
        {
            checkDisposed(true);
            // Updating both under the monitor keeps pushEnded from pairing a new callback with an
            // old context.
            NativeMethods.pbMonitorEnter(monitor);
            cbBdsoundAudioDeviceEnded = ntf;
            contextBdsoundAudioDeviceEnded = context;
            NativeMethods.pbMonitorLeave(monitor);
        }

        /// <summary>
        /// Explicit disposal: unregisters from the system (unless the system is already disposed),
        /// terminates the native device, disposes the source and sink wrappers and releases the
        /// native references. Streams made from the source or sink keep their own references. A
        /// second call does nothing.
        /// </summary>
        unsafe private void destroy()
        {
            // device is null after a finished destroy, so a second Dispose does nothing.
            if (device == null) {
                return;
            }
            // Removal from the system is skipped once the system is disposed; checkDisposed(false)
            // only reports.
            if (!((albetecSystemImp)_system).checkDisposed(false)) {
                ((albetecSystemImp)_system).RemoveBdsoundAudioDevice(device);
            }
            // The device is terminated before its wrappers are disposed and its native references
            // dropped.
            NativeMethods.albetecNativeBdsoundAudioDeviceTerminate(device);
            // Disposing the wrappers drops their retained references; the field references go in
            // finalizeNative.
            if (sourceImp != null) {
                sourceImp.Dispose();
                sourceImp = null;
            }
            if (sinkImp != null) {
                sinkImp.Dispose();
                sinkImp = null;
            }
            finalizeNative();
            // Cleared last so that later calls throw through checkDisposed.
            _system = null;
        }

        /// <summary>
        /// Finalizer path: releases the native references only.
        /// </summary>
        unsafe private void finalizeNative()
        {
            // Source and sink are released before the device, and the monitor last.
            albetecSystemImp.releaseObject(source);
            source = null;
            albetecSystemImp.releaseObject(sink);
            sink = null;
            albetecSystemImp.releaseObject(device);
            device = null;
            albetecSystemImp.releaseObject(monitor);
            monitor = null;
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null _system means destroyed; otherwise the system's state decides.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecBdsoundAudioDevice instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        unsafe internal void pushEnded() {
            // Only the callback and context are copied under the monitor; the callback then runs
            // with the monitor released.
            NativeMethods.pbMonitorEnter(monitor);
            albetecOnBdsoundAudioDeviceEnded tempCbBdsoundAudioDeviceEnded = cbBdsoundAudioDeviceEnded;
            object tempContextBdsoundAudioDeviceEnded = contextBdsoundAudioDeviceEnded;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbBdsoundAudioDeviceEnded != null) {
                tempCbBdsoundAudioDeviceEnded(this, tempContextBdsoundAudioDeviceEnded);
            }
        }
    
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // base.Dispose runs in the finally even if destroy throws.
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // Finalizer path: only native references, since managed members may already be
                // finalized.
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
