/*
 * Wraps a native audio file writer. The constructor creates the file in the given format, or
 * appends to it, and registers the wrapper with the system. The sink is made lazily under the
 * monitor and handed out as one shared wrapper. Duration, error and end state are read from the
 * engine on every call, while file type, samplerate and channels are the constructor's own values.
 * pushEnded runs the ended callback and then asserts the end signal that waitEnded blocks on.
 * Disposal mirrors the reader: destroy on the explicit path, and native release only on the
 * finalizer path.
 */
using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioFileWriterImp : albetecAudioFileWriter
    {
        /// <summary>
        /// The one native reference handed over at creation; null after finalizeNative, which is
        /// what makes destroy return early.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* writer;
        /// <summary>
        /// Native sink fetched on the first getAudioSink; it holds a reference separate from the
        /// one given to sinkImp.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* sink;
        /// <summary>
        /// Asserted by pushEnded after the callback; waitEnded waits on it.
        /// </summary>
        private unsafe pb___sort_PB_SIGNAL* endSignal;
        /// <summary>
        /// Guards sink creation and the callback/context pair.
        /// </summary>
        private unsafe pb___sort_PB_MONITOR* monitor;
        /// <summary>
        /// File type, samplerate and channels as passed to the constructor; their getters return
        /// these without asking the engine.
        /// </summary>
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
            // For example, "out.wav" gives "albetecAudioFileWriter: out.wav".
            return "albetecAudioFileWriter: " + _filename;
        }

        /// <summary>
        /// Creates (or, with append, extends) the file in the format given. Throws
        /// albetecAudioFileException when the engine could not open it; otherwise keeps the writer
        /// (the one reference creation handed over) and registers it with the system, whose event
        /// loop then finds it for pushEnded.
        /// </summary>
        unsafe internal albetecAudioFileWriterImp(albetecSystem system, String filename, albetecAudioFileType fileType, long samplerate, long channels, albetecAudioFileEncoding encoding, long maxDuration, bool append)
        {
            albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_WRITER* nativeWriter = null;
            long error = 0;
            pb___sort_PB_STRING* nativeFilename = NativeMethods.managedStringToNativeString(filename);
            // The enums cross as numbers and append as 1 or 0. maxDuration passes through
            // unchanged, and the error out value is read only on failure.
            long result = NativeMethods.albetecNativeAudioFileWriterCreateFormat(nativeFilename, (long)fileType, samplerate, channels, (long)encoding, maxDuration, append ? 1 : 0, &nativeWriter, &error);
            // Released before the result check, so the filename string is dropped on failure too.
            albetecSystemImp.releaseObject(nativeFilename);
            // A failed create throws before any field is set, the monitor and signal are created,
            // or the writer is registered.
            if (result != 0) {
                throw new albetecAudioFileException(NativeMethods.nativeAudioFileErrorToManagedType(error));
            }
            writer = nativeWriter;
            sink = null;
            sinkImp = null;
            monitor = NativeMethods.pbMonitorCreate();
            endSignal = NativeMethods.pbSignalCreate();
            cbFileWriterEnded = null;
            contextFileWriterEnded = null;
            this.fileType = fileType;
            this.samplerate = samplerate;
            this.channels = channels;
            _filename = filename;
            _system = system;
            ((albetecSystemImp)_system).AddFileWriter(writer, this);
        }

        /// <summary>
        /// The native sink is fetched once; the writer keeps that reference in sink and hands a
        /// retained extra one to the single albetecAudioSinkImp it returns every time.
        /// </summary>
        unsafe override public albetecAudioSink getAudioSink()
        {
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            // The finally leaves the monitor even when the sink fetch throws; sink then stays null
            // and the next call retries.
            try {
                if (sinkImp == null) {
                    if (sink == null) {
                        albetec_native___sort_ALBETEC_NATIVE_AUDIO_SINK* nativeSink = null;
                        albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileWriterSink(writer, &nativeSink));
                        sink = nativeSink;
                    }
                    // Retains once for the wrapper, so sinkImp and the sink field hold separate
                    // references, released by the wrapper's disposal and by finalizeNative
                    // respectively.
                    NativeMethods.pb___RetainCountIncrement((int*) (((byte*) sink) + 24));
                    sinkImp = new albetecAudioSinkImp(_system, sink);
                }
                return sinkImp;
            }
            finally {
                NativeMethods.pbMonitorLeave(monitor);
            }
        }

        unsafe override public long getDuration()
        {
            checkDisposed(true);
            long duration = 0;
            // Read from the engine each time, so the value tracks what has been written so far.
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileWriterDuration(writer, &duration));
            return duration;
        }

        unsafe override public albetecAudioFileError getError()
        {
            checkDisposed(true);
            long error = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileWriterError(writer, &error));
            return NativeMethods.nativeAudioFileErrorToManagedType(error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool isEnded()
        {
            checkDisposed(true);
            int ended = 0;
            // Any nonzero value from the engine means ended.
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileWriterEnd(writer, &ended));
            return ended != 0;
        }

        /// <summary>
        /// Waits on the end signal, which pushEnded asserts once the ended callback has returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool waitEnded(long timeout)
        {
            checkDisposed(true);
            return NativeMethods.pbSignalWaitTimed(endSignal, timeout) != 0;
        }

        unsafe override public void setEndedNotification(albetecOnFileWriterEnded ntf, object context)
        {
            checkDisposed(true);
            // Callback and context change together under the monitor, so pushEnded sees a matching
            // pair.
            NativeMethods.pbMonitorEnter(monitor);
            cbFileWriterEnded = ntf;
            contextFileWriterEnded = context;
            NativeMethods.pbMonitorLeave(monitor);
        }

        /// <summary>
        /// Explicit disposal: unregisters from the system (unless the system is already disposed),
        /// terminates the native writer, disposes the sink wrapper and releases the native
        /// references. Streams into the sink keep their own references. A second call does nothing.
        /// </summary>
        unsafe private void destroy()
        {
            // writer is null after a finished destroy, so a repeated Dispose does nothing.
            if (writer == null) {
                return;
            }
            // Removal is skipped when the system is already disposed; checkDisposed(false) does
            // not throw.
            if (!((albetecSystemImp)_system).checkDisposed(false)) {
                ((albetecSystemImp)_system).RemoveFileWriter(writer);
            }
            // The writer is terminated before the sink wrapper is disposed and before the native
            // references are released.
            NativeMethods.albetecNativeAudioFileWriterTerminate(writer);
            if (sinkImp != null) {
                sinkImp.Dispose();
                sinkImp = null;
            }
            finalizeNative();
            // Cleared last so that later calls throw "already disposed".
            _system = null;
        }

        /// <summary>
        /// Finalizer path: releases the native references only.
        /// </summary>
        unsafe private void finalizeNative()
        {
            albetecSystemImp.releaseObject(sink);
            sink = null;
            albetecSystemImp.releaseObject(writer);
            writer = null;
            albetecSystemImp.releaseObject(endSignal);
            endSignal = null;
            albetecSystemImp.releaseObject(monitor);
            monitor = null;
        }
        override public long getChannels()
        {
            // This is the same test as checkDisposed(true), written inline: the writer must be
            // alive, and then the system must be too.
            if (_system == null) {
                throw new Exception("albetecAudioFileWriter instance already disposed!");
            }
            ((albetecSystemImp)_system).checkDisposed(true);
            // The constructor's channel count, not a value read back from the file.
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
    
        unsafe internal void pushEnded() {
            pb___sort_PB_SIGNAL * tempEndSignal;
            albetecOnFileWriterEnded tempCbFileWriterEnded;
            // Retains the signal locally before the callback, so a callback that disposes the
            // writer cannot free it before the assert.
            if (endSignal != null) {
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) endSignal) + 24));
                tempEndSignal = endSignal;
            }
            else {
                tempEndSignal = null;
            }
            // Copies the callback and context under the monitor, then runs the callback without
            // holding it.
            NativeMethods.pbMonitorEnter(monitor);
            tempCbFileWriterEnded = cbFileWriterEnded;
            object tempContextFileWriterEnded = contextFileWriterEnded;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbFileWriterEnded != null) {
                tempCbFileWriterEnded(this, tempContextFileWriterEnded);
            }
            // The assert follows the callback, so waitEnded returns only after the callback has
            // finished.
            NativeMethods.pbSignalAssert(tempEndSignal);
            // Drops the local reference, and frees the signal when disposal has already released
            // the field's reference.
            if (tempEndSignal != null && NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempEndSignal) + 24)) == 0) {
                NativeMethods.pb___ObjFree((pb___sort_PB_OBJ *) tempEndSignal);
            }
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null _system means destroyed; otherwise the system decides, so a disposed system
            // also reports true or throws.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecAudioFileWriter instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // base.Dispose runs in the finally whether or not destroy throws.
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // During finalization, managed members may already be gone, so only the native
                // handles are released.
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
