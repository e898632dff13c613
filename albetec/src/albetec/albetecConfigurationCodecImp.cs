/*
 * Wraps one native configuration codec together with managed wrappers for all of its parameters,
 * built once in the constructor. Group and suffix texts are read from the engine on each call. Any
 * nonzero engine result becomes an albetecConfigurationException that carries this codec. deinit
 * disposes the parameter wrappers and drops the codec's native reference.
 * albetecConfigurationEndpointImp uses isThisNativeCodec to find the wrapper for a native pointer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices ;

namespace albetec
{
    class albetecConfigurationCodecImp : albetecConfigurationCodec
    {
        /// <summary>
        /// Internal so that the endpoint can pass it to the engine when it moves or removes this
        /// codec.
        /// </summary>
        internal unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* nativeCodec;

        private string codecType;
        /// <summary>
        /// Built once in the constructor and never refreshed. Parameters the engine adds later do
        /// not appear here.
        /// </summary>
        private List<albetecConfigurationParameter> parameters;

        /// <summary>
        /// Takes over one reference on the native codec and wraps each of its parameters, retaining
        /// the parameter the vector lends.
        /// </summary>
        unsafe internal albetecConfigurationCodecImp(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* codec, string codecType) {
            nativeCodec = codec;
            this.codecType = codecType;
            parameters = new List<albetecConfigurationParameter>();
            pb___sort_PB_VECTOR* vector = null;
            // checkError is not used here: a failure throws a configuration exception naming this
            // codec.
            check(NativeMethods.albetecNativeConfigurationCodecParameters(codec, &vector));
            // A zero-length vector gives an empty parameter list.
            long count = NativeMethods.pbVectorLength(vector);
            for (long i = 0; i < count; i++) {
                // The vector only lends its entries, so each parameter is retained before a
                // wrapper takes it over; the vector is then released without affecting them.
                albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* parameter = NativeMethods.albetecNativeConfigurationParameterFrom(NativeMethods.pbVectorObjAt(vector, i));
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) parameter) + 24));
                parameters.Add(new albetecConfigurationParameterImp(parameter));
            }
            // Released after the loop, once every parameter it held has been retained.
            albetecSystemImp.releaseObject(vector);
        }

        private void check(long result) {
            if (result != 0) {
                // The codec is the exception's third argument; the endpoint and parameter slots
                // are null.
                throw new albetecConfigurationException(NativeMethods.nativeConfigurationErrorToManagedError(result), null, this, null);
            }
        }

        public override unsafe string getFriendlySuffix() {
            pb___sort_PB_STRING* str = null;
            // Read from the engine on each call.
            check(NativeMethods.albetecNativeConfigurationCodecFriendlySuffix(nativeCodec, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getParameterGroupDescription(string group) {
            pb___sort_PB_STRING* name = NativeMethods.managedStringToNativeString(group);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationCodecParameterGroupDescription(nativeCodec, name, &str);
            // The group name is released before the check, so it is freed on failure too.
            albetecSystemImp.releaseObject(name);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getParameterGroupFriendly(string group) {
            pb___sort_PB_STRING* name = NativeMethods.managedStringToNativeString(group);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationCodecParameterGroupFriendly(nativeCodec, name, &str);
            albetecSystemImp.releaseObject(name);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe long getParameterGroupIndex(string group) {
            pb___sort_PB_STRING* name = NativeMethods.managedStringToNativeString(group);
            long index = 0;
            long result = NativeMethods.albetecNativeConfigurationCodecParameterGroupIndex(nativeCodec, name, &index);
            albetecSystemImp.releaseObject(name);
            check(result);
            return index;
        }

        public override unsafe List<string> getParameterGroups() {
            pb___sort_PB_VECTOR* vector = null;
            check(NativeMethods.albetecNativeConfigurationCodecParameterGroups(nativeCodec, &vector));
            // The vector of names is turned into a List<string>.
            return albetecSystemImp.takeStrings(vector);
        }

        unsafe private void deinit() {
            // Each slot is nulled before its wrapper is disposed, so a second deinit skips it.
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter parameter = parameters[i];
                parameters[i] = null;
                if (parameter != null) {
                    parameter.Dispose();
                }
            }
            // Drops this wrapper's reference on the native codec and frees the codec at zero.
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * temp = nativeCodec;
            if (temp != null) {
                pb___sort_PB_OBJ * tempPb = (pb___sort_PB_OBJ *) temp;
                if (NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempPb) + 24)) == 0) {
                    NativeMethods.pb___ObjFree(tempPb);
                }
            }
            // Nulled so a second deinit does not drop the reference again.
            nativeCodec = null;
        }

        public override string getCodecType()
        {
            // The type given at construction; a codec wrapped from an existing endpoint has ""
            // here.
            return codecType;
        }
    
        public override albetecConfigurationParameter getParameterByName(string name)
        {
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter p = parameters[i];
                // A linear search that asks the engine for each parameter's name in turn.
                // String.CompareTo compares under the current culture, and the first match wins.
                if (p.getName().CompareTo(name) == 0) {
                    return p;
                }
            }
            // No parameter matched the name.
            throw new albetecConfigurationException(albetecConfigurationError.DoesNotExist);
        }

        public override List<albetecConfigurationParameter> getParameters()
        {
            // Returns the wrapper's own list, not a copy, so a caller's changes show up here.
            return parameters;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal bool isThisNativeCodec(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * codec) {
            // Compares pointers only; two wrappers of the same native codec would both match.
            return nativeCodec == codec;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    // base.Dispose runs in the finally even if deinit throws.
                    deinit();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // Nothing native is released on the finalizer path.
                base.Dispose(false);
            }
        }
    }
}
