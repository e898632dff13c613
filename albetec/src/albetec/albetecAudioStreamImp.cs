using System;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecAudioStreamImp : albetecAudioStream
    {
        private unsafe albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* stream;
    
        private albetecSystem _system;

        /// <summary>
        /// The buffer size the shorter constructor passes: 0 asks the engine for its own default
        /// buffer.
        /// </summary>
        private const long ALBETEC_AUDIO_STREAM_DEFAULT_MAX_BUFFER = 0;
    
        /// <summary>
        /// Streams the native source of src to the native sink of sink. The engine retains source
        /// and sink itself, so the stream keeps only its own reference to the native stream and
        /// outlives the objects that src and sink came from.
        /// </summary>
        unsafe internal albetecAudioStreamImp(albetecSystem system, albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask, long maxBuffer)
        {
            albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* nativeStream = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioStreamCreateEx(((albetecAudioSourceImp)src).source, srcMask, ((albetecAudioSinkImp)sink).sink, sinkMask, maxBuffer, &nativeStream));
            stream = nativeStream;
            _system = system;
        }

        internal albetecAudioStreamImp(albetecSystem system, albetecAudioSource src, long srcMask, albetecAudioSink sink, long sinkMask)
            : this(system, src, srcMask, sink, sinkMask, ALBETEC_AUDIO_STREAM_DEFAULT_MAX_BUFFER)
        {
        }

        unsafe override public double getVolumeFactor()
        {
            checkDisposed(true);
            double factor = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioStreamVolumeFactor(stream, &factor));
            return factor;
        }

        unsafe override public void setVolumeFactor(double factor)
        {
            checkDisposed(true);
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioStreamSetVolumeFactor(stream, factor));
        }

        unsafe override public long getDroppedFrames()
        {
            checkDisposed(true);
            long frames = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioStreamDroppedFrames(stream, &frames));
            return frames;
        }

        unsafe override public long getMaxFramesBuffered()
        {
            checkDisposed(true);
            long frames = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeAudioStreamMaxFramesBuffered(stream, &frames));
            return frames;
        }

        /// <summary>
        /// Releases the native stream. It checks nothing, so disposing a stream after the call,
        /// reader, writer, device or system its source and sink came from does not throw; a second
        /// dispose does nothing.
        /// </summary>
        unsafe private void destroy()
        {
            albetec_native___sort_ALBETEC_NATIVE_AUDIO_STREAM* nativeStream = stream;
            stream = null;
            _system = null;
            albetecSystemImp.releaseObject(nativeStream);
        }
    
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
