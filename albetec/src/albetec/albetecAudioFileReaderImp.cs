/*
 * Wraps a native audio file reader for managed callers. A constructor opens the file through the
 * engine, either reading the format from the file or taking it as arguments, and then registers
 * the wrapper with the system. The getters check disposal and then forward to the native reader.
 * The monitor guards the lazily made source wrapper and the ended callback with its context. When
 * the reader ends, pushEnded runs that callback and then asserts the end signal that waitEnded
 * blocks on. Dispose(true) unregisters the reader and tears it down through destroy, while the
 * finalizer path releases only the native references.
 */
using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioFileReaderImp : albetecAudioFileReader
    {
        /// <summary>
        /// The one native reference handed over at creation. It becomes null once finalizeNative
        /// has run, and destroy treats null as already done.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* reader;
        /// <summary>
        /// Fetched from the engine on the first getAudioSource. It holds its own reference,
        /// separate from the one retained for sourceImp.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* source;
        /// <summary>
        /// Guards the lazy creation of source and sourceImp, and keeps the ended callback and its
        /// context consistent with each other.
        /// </summary>
        private unsafe pb___sort_PB_MONITOR* monitor;
        /// <summary>
        /// Asserted by pushEnded once the callback has returned; waitEnded waits on it.
        /// </summary>
        private unsafe pb___sort_PB_SIGNAL* endSignal;
        private albetecAudioSourceImp sourceImp;
        /// <summary>
        /// Read together with contextFileReaderEnded under the monitor; null means no callback is
        /// run.
        /// </summary>
        private albetecOnFileReaderEnded cbFileReaderEnded;
        private object contextFileReaderEnded;
    
        private string _filename;
        /// <summary>
        /// Null after destroy, which checkDisposed reports as disposed.
        /// </summary>
        private albetecSystem _system;
    
        override public String ToString()
        {
            // _filename is kept only for this text; a file "a.wav" gives "albetecAudioFileReader:
            // a.wav".
            return "albetecAudioFileReader: " + _filename;
        }

        /// <summary>
        /// Opens the file in the format its header gives.
        /// </summary>
        unsafe internal albetecAudioFileReaderImp(albetecSystem system, String filename, bool loop)
        {
            albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader = null;
            long error = 0;
            pb___sort_PB_STRING* nativeFilename = NativeMethods.managedStringToNativeString(filename);
            // loop crosses as 1 or 0. The reader and an error code come back through the out
            // pointers, and the error is only looked at when result is nonzero.
            long result = NativeMethods.albetecNativeAudioFileReaderCreate(nativeFilename, loop ? 1 : 0, &nativeReader, &error);
            // Released before the result is checked, so the native filename is dropped whether or
            // not the open failed.
            albetecSystemImp.releaseObject(nativeFilename);
            albetecAudioFileReaderInit(system, filename, result, error, nativeReader);
        }

        /// <summary>
        /// Opens the file in the format given (a raw file has no header to read it from).
        /// </summary>
        unsafe internal albetecAudioFileReaderImp(albetecSystem system, String filename, long samplerate, long channels, albetecAudioFileEncoding encoding, bool loop)
        {
            albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader = null;
            long error = 0;
            pb___sort_PB_STRING* nativeFilename = NativeMethods.managedStringToNativeString(filename);
            // The encoding enum crosses as its number; samplerate and channels pass through
            // unchanged.
            long result = NativeMethods.albetecNativeAudioFileReaderCreateFormat(nativeFilename, samplerate, channels, (long)encoding, loop ? 1 : 0, &nativeReader, &error);
            albetecSystemImp.releaseObject(nativeFilename);
            albetecAudioFileReaderInit(system, filename, result, error, nativeReader);
        }

        /// <summary>
        /// Throws albetecAudioFileException when the engine could not open the file; otherwise
        /// keeps the reader (the one reference creation handed over) and registers it with the
        /// system, whose event loop then finds it for pushEnded.
        /// </summary>
        unsafe private void albetecAudioFileReaderInit(albetecSystem system, String filename, long result, long error, albetec_native___sort_ALBETEC_NATIVE_AUDIO_FILE_READER* nativeReader)
        {
            // Nothing has been created or registered yet, so a failed open leaves no monitor,
            // signal or system entry behind.
            if (result != 0) {
                throw new albetecAudioFileException(NativeMethods.nativeAudioFileErrorToManagedType(error));
            }
            reader = nativeReader;
            source = null;
            sourceImp = null;
            // The monitor and end signal exist only for a reader that opened; finalizeNative
            // releases both.
            monitor = NativeMethods.pbMonitorCreate();
            endSignal = NativeMethods.pbSignalCreate();
            cbFileReaderEnded = null;
            contextFileReaderEnded = null;
            _filename = filename;
            _system = system;
            ((albetecSystemImp)_system).AddFileReader(reader, this);
        }

        /// <summary>
        /// The native source is fetched once; the reader keeps that reference in source and hands
        /// a retained extra one to the single albetecAudioSourceImp it returns every time.
        /// </summary>
        unsafe override public albetecAudioSource getAudioSource()
        {
            // Throws for a disposed reader or system before the monitor is used, since disposal
            // releases the monitor and sets it to null.
            checkDisposed(true);
            NativeMethods.pbMonitorEnter(monitor);
            // The try/finally leaves the monitor even when checkError throws. In that case source
            // stays null and the next call tries the fetch again.
            try {
                if (sourceImp == null) {
                    if (source == null) {
                        albetec_native___sort_ALBETEC_NATIVE_AUDIO_SOURCE* nativeSource = null;
                        albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderSource(reader, &nativeSource));
                        source = nativeSource;
                    }
                    // The extra retain gives the wrapper a reference of its own. sourceImp and the
                    // source field then each hold one, and releasing source in finalizeNative does
                    // not take the wrapper's.
                    NativeMethods.pb___RetainCountIncrement((int*) (((byte*) source) + 24));
                    sourceImp = new albetecAudioSourceImp(_system, source);
                }
                // Every call after the first returns this same wrapper instance.
                return sourceImp;
            }
            finally {
                NativeMethods.pbMonitorLeave(monitor);
            }
        }

        unsafe override public long getChannels()
        {
            checkDisposed(true);
            long channels = 0;
            // Each getter reads the current value from the native reader; none of them is cached
            // on the managed side.
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderChannels(reader, &channels));
            return channels;
        }

        unsafe override public long getSamplerate()
        {
            checkDisposed(true);
            long samplerate = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderSamplerate(reader, &samplerate));
            return samplerate;
        }

        unsafe override public albetecAudioFileType getFileType()
        {
            checkDisposed(true);
            long fileType = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderFileType(reader, &fileType));
            // The native file type number is mapped to the managed enum.
            return NativeMethods.nativeAudioFileTypeToManagedType(fileType);
        }

        unsafe override public long getPosition()
        {
            checkDisposed(true);
            long position = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderPosition(reader, &position));
            return position;
        }

        unsafe override public albetecAudioFileError getError()
        {
            checkDisposed(true);
            long error = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderError(reader, &error));
            // The reader's last error, as a number mapped to albetecAudioFileError.
            return NativeMethods.nativeAudioFileErrorToManagedType(error);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool isEnded()
        {
            checkDisposed(true);
            int ended = 0;
            // The engine reports the end as an int, and any nonzero value counts as ended.
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioFileReaderEnd(reader, &ended));
            return ended != 0;
        }

        /// <summary>
        /// Waits on the end signal, which pushEnded asserts once the ended callback has returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe override public bool waitEnded(long timeout)
        {
            checkDisposed(true);
            // True only when the signal is asserted within the timeout.
            return NativeMethods.pbSignalWaitTimed(endSignal, timeout) != 0;
        }

        unsafe override public void setEndedNotification(albetecOnFileReaderEnded ntf, object context)
        {
            checkDisposed(true);
            // Setting both fields under the monitor means pushEnded never pairs a new callback
            // with an old context.
            NativeMethods.pbMonitorEnter(monitor);
            cbFileReaderEnded = ntf;
            contextFileReaderEnded = context;
            NativeMethods.pbMonitorLeave(monitor);
        }

        /// <summary>
        /// Explicit disposal: unregisters from the system (unless the system is already disposed),
        /// terminates the native reader, disposes the source wrapper and releases the native
        /// references. Streams made from the source keep their own references. A second call does
        /// nothing.
        /// </summary>
        unsafe private void destroy()
        {
            // reader is null once a destroy has finished, so a second Dispose returns here.
            if (reader == null) {
                return;
            }
            // checkDisposed(false) only reports; it throws nothing. A system that is already
            // disposed is not asked to remove the reader.
            if (!((albetecSystemImp)_system).checkDisposed(false)) {
                ((albetecSystemImp)_system).RemoveFileReader(reader);
            }
            // The reader is terminated before its source wrapper is disposed and before its
            // references are released.
            NativeMethods.albetecNativeAudioFileReaderTerminate(reader);
            if (sourceImp != null) {
                sourceImp.Dispose();
                sourceImp = null;
            }
            finalizeNative();
            // Set last so that every later call through checkDisposed throws.
            _system = null;
        }

        /// <summary>
        /// Finalizer path: releases the native references only.
        /// </summary>
        unsafe private void finalizeNative()
        {
            // Each field is set to null after its release, so later code sees no stale pointer.
            albetecSystemImp.releaseObject(source);
            source = null;
            albetecSystemImp.releaseObject(reader);
            reader = null;
            albetecSystemImp.releaseObject(endSignal);
            endSignal = null;
            albetecSystemImp.releaseObject(monitor);
            monitor = null;
        }
    
        unsafe internal void pushEnded() {
            // Retains the signal into a local before the callback runs. A callback that disposes
            // the reader releases endSignal and nulls the field, yet this call still holds a live
            // signal to assert.
            pb___sort_PB_SIGNAL * tempEndSignal;
            albetecOnFileReaderEnded tempCbFileReaderEnded;
            if (endSignal != null) {
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) endSignal) + 24));
                tempEndSignal = endSignal;
            }
            else {
                tempEndSignal = null;
            }
            // The callback and context are copied under the monitor, and the callback runs after
            // the monitor has been left.
            NativeMethods.pbMonitorEnter(monitor);
            tempCbFileReaderEnded = cbFileReaderEnded;
            object tempContextFileReaderEnded = contextFileReaderEnded;
            NativeMethods.pbMonitorLeave(monitor);
            if (tempCbFileReaderEnded != null) {
                tempCbFileReaderEnded(this, tempContextFileReaderEnded);
            }
            // Asserted only after the callback has returned, so a waitEnded that wakes sees the
            // callback's effects.
            NativeMethods.pbSignalAssert(tempEndSignal);
            // Drops the local reference. If the reader was disposed in the meantime, this is the
            // last reference and the signal is freed here.
            if (tempEndSignal != null && NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempEndSignal) + 24)) == 0) {
                NativeMethods.pb___ObjFree((pb___sort_PB_OBJ *) tempEndSignal);
            }
        }
    
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool checkDisposed([MarshalAs(UnmanagedType.U1)] bool doThrow)
        {
            // A null _system means this reader was destroyed. Otherwise the system's own answer is
            // used, so a disposed system also counts as disposed here.
            if (_system == null) {
                if (doThrow) {
                    throw new Exception("albetecAudioFileReader instance already disposed!");
                }
                return true;
            }
            return ((albetecSystemImp)_system).checkDisposed(doThrow);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The explicit path runs destroy, and base.Dispose sits in a finally so it runs even
            // if destroy throws.
            if (disposing) {
                try {
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // Finalizer path: managed objects such as _system and sourceImp may already be
                // finalized, so only the native references are released.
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
