using System;
using System.Collections.Generic;
using System.Runtime.InteropServices ;

namespace albetec
{
    class albetecConfigurationCodecImp : albetecConfigurationCodec
    {
        internal unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* nativeCodec;

        private string codecType;
        private List<albetecConfigurationParameter> parameters;

        /// <summary>
        /// Disposes every parameter and clears its slot so it cannot be reached again, then drops
        /// this wrapper's reference on the native codec.
        /// </summary>
        unsafe private void deinit() {
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter temp2 = parameters[i];
                parameters[i] = null;
                if (temp2 != null) {
                    temp2.Dispose();
                }
            }
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * temp = nativeCodec;
            if (temp != null) {
                pb___sort_PB_OBJ * tempPb = (pb___sort_PB_OBJ *) temp;
                // The native codec is freed only when this was the last reference.
                if (Module1.pb___RetainCountDecrement((int*) (((byte*) tempPb) + 24)) == 0) {
                    Module1.pb___ObjFree(tempPb);
                }
            }
            nativeCodec = null;
        }

        public override string getCodecType()
        {
            return codecType;
        }
    
        /// <summary>
        /// Compares names by exact CompareTo; throws DoesNotExist rather than returning null.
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

        /// <summary>
        /// Returns the live list rather than a copy, so its entries become null after dispose.
        /// </summary>
        public override List<albetecConfigurationParameter> getParameters()
        {
            return parameters;
        }

        /// <summary>
        /// Matches on pointer identity, which lets the endpoint map a native codec back to its
        /// wrapper.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal bool isThisNativeCodec(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * codec) {
            return nativeCodec == codec;
        }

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
