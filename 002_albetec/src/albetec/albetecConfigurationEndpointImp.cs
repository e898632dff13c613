using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace albetec
{
    class albetecConfigurationEndpointImp : albetecConfigurationEndpoint
    {
        internal unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* nativeEndpoint;
        internal string name;
        private string _type;
        private List<albetecConfigurationParameter> parameters;
        private List<albetecConfigurationCodec> codecs;
        private long language;
    
        /// <summary>
        /// Disposes parameters and codecs before releasing the native endpoint they came from.
        /// </summary>
        unsafe private void deinit() {
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter temp2 = parameters[i];
                parameters[i] = null;
                if (temp2 != null) {
                    temp2.Dispose();
                }
            }
            for (int i = 0; i < codecs.Count; i++) {
                albetecConfigurationCodec temp2 = codecs[i];
                codecs[i] = null;
                if (temp2 != null) {
                    temp2.Dispose();
                }
            }
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT * temp = nativeEndpoint;
            if (temp != null) {
                pb___sort_PB_OBJ * tempPb = (pb___sort_PB_OBJ *) temp;
                // Frees the native endpoint only when the reference count drops to zero.
                if (Module1.pb___RetainCountDecrement((int*) (((byte*) tempPb) + 24)) == 0) {
                    Module1.pb___ObjFree(tempPb);
                }
            }
            nativeEndpoint = null;
        }
        /// <summary>
        /// Matches exactly with CompareTo; a missing name throws DoesNotExist.
        /// </summary>
        public override albetecConfigurationParameter getParameterByName(string name)
        {
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter p = parameters[i];
                if (p.getName().CompareTo(name) == 0) {
                    return p;
                }
            }
            throw new albetecConfigurationException(albetecConfigurationError.DoesNotExist);
        }

        public override List<albetecConfigurationParameter> getParameters()
        {
            return parameters;
        }
    
        /// <summary>
        /// Returns null when no wrapped codec matches the pointer, and expects every entry to be a
        /// albetecConfigurationCodecImp.
        /// </summary>
        unsafe internal albetecConfigurationCodec getCodecByNativePtr(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * codec) {
            foreach (albetecConfigurationCodec tempAlbetecCodec in codecs) {
                if (((albetecConfigurationCodecImp) tempAlbetecCodec).isThisNativeCodec(codec)) {
                    return tempAlbetecCodec;
                }
            }
            return null;
        }

        internal string getType()
        {
            return _type;
        }
    
        /// <summary>
        /// Only explicit disposal tears down the children and the native endpoint.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    deinit();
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
