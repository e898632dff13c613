/*
 * Wraps one native configuration endpoint together with managed wrappers for its parameters and
 * its codecs, all built in the constructor. addCodec, moveCodec and removeCodec change the native
 * endpoint first and then update the managed codec list to match. Text and enabled-state queries
 * go to the engine on every call. Any nonzero engine result throws an
 * albetecConfigurationException that carries this endpoint. deinit disposes every parameter and
 * codec wrapper and then drops the endpoint's native reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace albetec
{
    class albetecConfigurationEndpointImp : albetecConfigurationEndpoint
    {
        /// <summary>
        /// Internal so that code outside this class can reach the native endpoint.
        /// </summary>
        internal unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* nativeEndpoint;
        /// <summary>
        /// Internal, readable outside this class.
        /// </summary>
        internal string name;
        private string _type;
        private List<albetecConfigurationParameter> parameters;
        private List<albetecConfigurationCodec> codecs;
        /// <summary>
        /// Passed to the engine when addCodec creates a new codec.
        /// </summary>
        private long language;

        /// <summary>
        /// Takes over one reference on the native endpoint and wraps its parameters and codecs,
        /// retaining each one the vectors lend. The engine gives no codec type for a codec the
        /// endpoint already has, so such a codec gets an empty type.
        /// </summary>
        unsafe internal albetecConfigurationEndpointImp(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* endpoint, string name, string type, long language) {
            nativeEndpoint = endpoint;
            this.name = name;
            _type = type;
            this.language = language;
            parameters = new List<albetecConfigurationParameter>();
            codecs = new List<albetecConfigurationCodec>();
            pb___sort_PB_VECTOR* vector = null;
            // Parameters come first; each entry is retained before its wrapper takes it over, and
            // the vector is then released.
            check(NativeMethods.albetecNativeConfigurationEndpointParameters(endpoint, &vector));
            long count = NativeMethods.pbVectorLength(vector);
            for (long i = 0; i < count; i++) {
                albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* parameter = NativeMethods.albetecNativeConfigurationParameterFrom(NativeMethods.pbVectorObjAt(vector, i));
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) parameter) + 24));
                parameters.Add(new albetecConfigurationParameterImp(parameter));
            }
            // The same vector pointer is reused for the codec list below.
            albetecSystemImp.releaseObject(vector);
            // Nulled before the second query, so the out pointer does not still hold the released
            // vector.
            vector = null;
            // A failure here throws after the parameter wrappers already exist; they are not
            // disposed on this path.
            check(NativeMethods.albetecNativeConfigurationEndpointCodecs(endpoint, &vector));
            count = NativeMethods.pbVectorLength(vector);
            for (long i = 0; i < count; i++) {
                // The vector entry is cast straight to a codec pointer, unlike parameters, which
                // go through a From conversion.
                albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* codec = (albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC*) NativeMethods.pbVectorObjAt(vector, i);
                NativeMethods.pb___RetainCountIncrement((int*) (((byte*) codec) + 24));
                codecs.Add(new albetecConfigurationCodecImp(codec, ""));
            }
            albetecSystemImp.releaseObject(vector);
        }

        private void check(long result) {
            if (result != 0) {
                // The endpoint is the exception's second argument.
                throw new albetecConfigurationException(NativeMethods.nativeConfigurationErrorToManagedError(result), this, null, null);
            }
        }

        /// <summary>
        /// Creates a codec of the named type in the endpoint's language and appends it to the
        /// endpoint's codecs.
        /// </summary>
        public override unsafe albetecConfigurationCodec addCodec(string codecType) {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(codecType);
            // Turns the type name into the engine's number, then releases the name.
            long type = NativeMethods.albetecNativeConfigurationCodecTypeFromString(typeString);
            albetecSystemImp.releaseObject(typeString);
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* codec = null;
            // The endpoint's language is passed in, so codecs created here match its language.
            check(NativeMethods.albetecNativeConfigurationCodecCreate(type, language, &codec));
            // The add result is kept, not checked at once, so the new codec can be released on
            // failure.
            long result = NativeMethods.albetecNativeConfigurationEndpointAddCodec(nativeEndpoint, codec);
            if (result != 0) {
                // Drops the reference from create before check throws, so a rejected codec is not
                // kept alive.
                albetecSystemImp.releaseObject(codec);
                check(result);
            }
            // On success, the wrapper takes over the create reference and records the requested
            // type, so getCodecs returns that name for it.
            albetecConfigurationCodec albetecCodec = new albetecConfigurationCodecImp(codec, codecType);
            codecs.Add(albetecCodec);
            return albetecCodec;
        }

        public override unsafe void moveCodec(albetecConfigurationCodec codec, long index) {
            // The native endpoint is moved first; a failure throws before the managed list
            // changes.
            check(NativeMethods.albetecNativeConfigurationEndpointMoveCodec(nativeEndpoint, ((albetecConfigurationCodecImp) codec).nativeCodec, index));
            codecs.Remove(codec);
            // The index is cast to int. For example, moving C to 0 in [A, B, C] gives [A, B] after
            // the remove and [C, A, B] after the insert.
            codecs.Insert((int) index, codec);
        }

        public override unsafe void removeCodec(albetecConfigurationCodec codec) {
            // Removal from the native endpoint comes first; when it throws, the wrapper stays in
            // the list and undisposed.
            check(NativeMethods.albetecNativeConfigurationEndpointRemoveCodec(nativeEndpoint, ((albetecConfigurationCodecImp) codec).nativeCodec));
            codecs.Remove(codec);
            // The caller's codec object is disposed, so it cannot be used after this call.
            codec.Dispose();
        }

        public override unsafe string getCodecDescription(string codecType) {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(codecType);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationEndpointCodecDescription(nativeEndpoint, typeString, &str);
            // The type string is released before the check, so it is freed on failure too.
            albetecSystemImp.releaseObject(typeString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getCodecFriendly(string codecType) {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(codecType);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationEndpointCodecFriendly(nativeEndpoint, typeString, &str);
            albetecSystemImp.releaseObject(typeString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        /// <summary>
        /// The codec types of the endpoint's codecs, in their order.
        /// </summary>
        public override List<string> getCodecs() {
            List<string> types = new List<string>();
            foreach (albetecConfigurationCodec codec in codecs) {
                types.Add(codec.getCodecType());
            }
            return types;
        }

        public override unsafe string getParameterGroupDescription(string group) {
            pb___sort_PB_STRING* groupString = NativeMethods.managedStringToNativeString(group);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationEndpointParameterGroupDescription(nativeEndpoint, groupString, &str);
            albetecSystemImp.releaseObject(groupString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getParameterGroupFriendly(string group) {
            pb___sort_PB_STRING* groupString = NativeMethods.managedStringToNativeString(group);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationEndpointParameterGroupFriendly(nativeEndpoint, groupString, &str);
            albetecSystemImp.releaseObject(groupString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe long getParameterGroupIndex(string group) {
            pb___sort_PB_STRING* groupString = NativeMethods.managedStringToNativeString(group);
            long index = 0;
            long result = NativeMethods.albetecNativeConfigurationEndpointParameterGroupIndex(nativeEndpoint, groupString, &index);
            albetecSystemImp.releaseObject(groupString);
            check(result);
            return index;
        }

        public override unsafe List<string> getParameterGroups() {
            pb___sort_PB_VECTOR* vector = null;
            check(NativeMethods.albetecNativeConfigurationEndpointParameterGroups(nativeEndpoint, &vector));
            return albetecSystemImp.takeStrings(vector);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool isEnabled() {
            int enabled = 0;
            // Any nonzero value from the engine means enabled.
            check(NativeMethods.albetecNativeConfigurationEndpointEnabled(nativeEndpoint, &enabled));
            return enabled != 0;
        }

        public override unsafe void setEnabled([MarshalAs(UnmanagedType.U1)] bool enabled) {
            // true crosses as 1 and false as 0.
            check(NativeMethods.albetecNativeConfigurationEndpointSetEnabled(nativeEndpoint, enabled ? 1 : 0));
        }

        public override unsafe string getComment() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationEndpointComment(nativeEndpoint, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe void setComment(string comment) {
            pb___sort_PB_STRING* commentString = NativeMethods.managedStringToNativeString(comment);
            long result = NativeMethods.albetecNativeConfigurationEndpointSetComment(nativeEndpoint, commentString);
            // Released before check, so the comment string is freed on failure too.
            albetecSystemImp.releaseObject(commentString);
            check(result);
        }
    
        unsafe private void deinit() {
            // Each slot is nulled before disposal, so a repeated deinit skips it; the lists keep
            // their length.
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter parameter = parameters[i];
                parameters[i] = null;
                if (parameter != null) {
                    parameter.Dispose();
                }
            }
            // Codecs are disposed after the parameters, each dropping its own native reference.
            for (int i = 0; i < codecs.Count; i++) {
                albetecConfigurationCodec codec = codecs[i];
                codecs[i] = null;
                if (codec != null) {
                    codec.Dispose();
                }
            }
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT * temp = nativeEndpoint;
            if (temp != null) {
                pb___sort_PB_OBJ * tempPb = (pb___sort_PB_OBJ *) temp;
                // Drops this wrapper's reference on the endpoint and frees the endpoint when it
                // was the last one.
                if (NativeMethods.pb___RetainCountDecrement((int*) (((byte*) tempPb) + 24)) == 0) {
                    NativeMethods.pb___ObjFree(tempPb);
                }
            }
            // Nulled so a second deinit does not drop the reference again.
            nativeEndpoint = null;
        }
        public override albetecConfigurationParameter getParameterByName(string name)
        {
            for (int i = 0; i < parameters.Count; i++) {
                albetecConfigurationParameter p = parameters[i];
                // A linear search by name, asking the engine for each name; String.CompareTo
                // compares under the current culture, and the first match wins.
                if (p.getName().CompareTo(name) == 0) {
                    return p;
                }
            }
            // No parameter had the name.
            throw new albetecConfigurationException(albetecConfigurationError.DoesNotExist);
        }

        public override List<albetecConfigurationParameter> getParameters()
        {
            // Returns the live list, not a copy.
            return parameters;
        }
    
        /// <summary>
        /// Returns null when no wrapped codec matches the pointer, and expects every entry to be a
        /// albetecConfigurationCodecImp.
        /// </summary>
        unsafe internal albetecConfigurationCodec getCodecByNativePtr(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC * codec) {
            foreach (albetecConfigurationCodec tempAlbetecCodec in codecs) {
                // Every entry is cast to the codec wrapper; the first whose native pointer equals
                // the argument is returned.
                if (((albetecConfigurationCodecImp) tempAlbetecCodec).isThisNativeCodec(codec)) {
                    return tempAlbetecCodec;
                }
            }
            return null;
        }

        internal string getType()
        {
            // The type given at construction, not read from the engine.
            return _type;
        }
    
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    // base.Dispose runs even if deinit throws.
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
