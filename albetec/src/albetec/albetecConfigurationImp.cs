/*
 * Wraps a native configuration object. It is created in a given language, registered with the
 * system, and paired with a dictionary of managed endpoint wrappers keyed by stack name. Each
 * operation converts managed strings to native ones, calls the native function, and releases the
 * temporary strings. It then passes the result code to check, which throws on any nonzero code,
 * and turns native results into managed strings or lists. addEndpoint picks a signalling port that
 * no known endpoint uses. writeToFile maps the failure location the engine reports back to managed
 * endpoint, codec and parameter objects. Dispose(true) runs deinit, which unregisters the
 * configuration, disposes every endpoint wrapper and drops the native reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.ExceptionServices;

namespace albetec
{
    internal class albetecConfigurationImp : albetecConfiguration
    {
        /// <summary>
        /// Native configuration this wrapper holds a reference to; deinit releases it and sets it
        /// to null.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* nativeConfiguration;

        /// <summary>
        /// Managed endpoint wrappers by stack name, used for the port search, for mapping
        /// writeToFile failures and for disposal in deinit.
        /// </summary>
        private Dictionary<string, albetecConfigurationEndpoint> endpoints;

        /// <summary>
        /// Language code passed to the native configuration and to every endpoint created through
        /// it.
        /// </summary>
        private Int64 language;

        /// <summary>
        /// Creates the native configuration in the given native language and registers it with the
        /// system.
        /// </summary>
        internal unsafe albetecConfigurationImp(albetecSystem system, Int64 language)
        {
            this.language = language;
            endpoints = new Dictionary<string, albetecConfigurationEndpoint>();
            nativeConfiguration = NativeMethods.albetecNativeConfigurationCreate(language);
            ((albetecSystemImp)system).AddConfig(nativeConfiguration, this);
        }

        /// <summary>
        /// Zero means success; any other code is mapped to a managed configuration error and
        /// thrown.
        /// </summary>
        static void check(Int64 result)
        {
            if (result != 0)
            {
                throw new albetecConfigurationException(NativeMethods.nativeConfigurationErrorToManagedError(result));
            }
        }

        /// <summary>
        /// Adds an endpoint of the given type under the stack name. It gets 5060 as its signalling
        /// port, or the next free one when another endpoint has that already.
        /// </summary>
        public override unsafe albetecConfigurationEndpoint addEndpoint(string stack, string stackComment, string endpointType)
        {
            Int64 port = 5060L;
            // Example: with no endpoint on 5060 the new endpoint gets 5060; if one already has it,
            // the search goes on to 5062, 5064 and so on. If every candidate is taken, the search
            // returns 0 and that is the port passed on.
            if (networkSignalingPortExists(port))
            {
                port = getNextFreeNetworkSignalingPort();
            }
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(endpointType);
            Int64 type = NativeMethods.albetecNativeConfigurationEndpointTypeFromString(typeString);
            // Only the numeric type is needed from here on, so the temporary native string is
            // released at once.
            albetecSystemImp.releaseObject(typeString);
            pb___sort_PB_STRING* stackString = NativeMethods.managedStringToNativeString(stack);
            pb___sort_PB_STRING* commentString = NativeMethods.managedStringToNativeString(stackComment);
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_ENDPOINT* endpoint = null;
            Int64 result = NativeMethods.albetecNativeConfigurationEndpointCreate(type, stackString, commentString, language, port, &endpoint);
            albetecSystemImp.releaseObject(commentString);
            if (result == 0)
            {
                result = NativeMethods.albetecNativeConfigurationAddEndpoint(nativeConfiguration, stackString, endpoint);
                // The configuration did not accept the endpoint, so the endpoint created above is
                // released here.
                if (result != 0)
                {
                    albetecSystemImp.releaseObject(endpoint);
                }
            }
            // The stack string is released on both the success and failure paths, before check can
            // throw.
            albetecSystemImp.releaseObject(stackString);
            // On failure this throws before a managed wrapper is built, so the dictionary is left
            // unchanged.
            check(result);
            albetecConfigurationEndpoint albetecEndpoint = new albetecConfigurationEndpointImp(endpoint, stack, endpointType, language);
            // The indexer stores the new wrapper, or replaces an earlier one under the same stack
            // name.
            endpoints[stack] = albetecEndpoint;
            return albetecEndpoint;
        }

        public override unsafe void removeEndpoint(string stack)
        {
            pb___sort_PB_STRING* stackString = NativeMethods.managedStringToNativeString(stack);
            Int64 result = NativeMethods.albetecNativeConfigurationRemoveEndpoint(nativeConfiguration, stackString);
            albetecSystemImp.releaseObject(stackString);
            // The native removal is checked first, so if it fails the managed wrapper stays in the
            // dictionary.
            check(result);
            albetecConfigurationEndpoint endpoint;
            // A stack with no managed wrapper is only removed natively, with nothing to dispose.
            if (endpoints.TryGetValue(stack, out endpoint))
            {
                endpoints.Remove(stack);
                endpoint.Dispose();
            }
        }

        public override unsafe List<string> getEndpoints()
        {
            pb___sort_PB_VECTOR* vector = null;
            check(NativeMethods.albetecNativeConfigurationEndpoints(nativeConfiguration, &vector));
            return albetecSystemImp.takeStrings(vector);
        }

        public override unsafe string getEndpointDescription(string endpointType)
        {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(endpointType);
            pb___sort_PB_STRING* str = null;
            Int64 result = NativeMethods.albetecNativeConfigurationEndpointDescription(nativeConfiguration, typeString, &str);
            albetecSystemImp.releaseObject(typeString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getEndpointFriendly(string endpointType)
        {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(endpointType);
            pb___sort_PB_STRING* str = null;
            Int64 result = NativeMethods.albetecNativeConfigurationEndpointFriendly(nativeConfiguration, typeString, &str);
            albetecSystemImp.releaseObject(typeString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        /// <summary>
        /// The endpoint type's flag mask, as the engine spells it ("TLS, IPV6"), one flag per entry.
        /// </summary>
        public override unsafe List<string> getEndpointFlags(string endpointType)
        {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(endpointType);
            Int64 flags = 0;
            Int64 result = NativeMethods.albetecNativeConfigurationEndpointFlags(nativeConfiguration, typeString, &flags);
            albetecSystemImp.releaseObject(typeString);
            check(result);
            string text = albetecSystemImp.takeString(NativeMethods.albetecNativeConfigurationEndpointFlagsToString(flags));
            // The engine renders the numeric mask as text, which is split back into names. An
            // empty rendering yields an empty list, because empty entries are dropped.
            return new List<string>(text.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries));
        }

        public override unsafe RegionInfo getEndpointCountry(string endpointType)
        {
            pb___sort_PB_STRING* typeString = NativeMethods.managedStringToNativeString(endpointType);
            pb___sort_PB_STRING* str = null;
            Int64 result = NativeMethods.albetecNativeConfigurationEndpointCountry(nativeConfiguration, typeString, &str);
            albetecSystemImp.releaseObject(typeString);
            check(result);
            string country = albetecSystemImp.takeString(str);
            // An empty country string means no country, so null is returned instead of building a
            // RegionInfo from an empty name.
            if (country.Length == 0)
            {
                return null;
            }
            return new RegionInfo(country);
        }

        public override unsafe List<string> getFlags()
        {
            pb___sort_PB_VECTOR* vector = null;
            check(NativeMethods.albetecNativeConfigurationFlags(nativeConfiguration, &vector));
            return albetecSystemImp.takeStrings(vector);
        }

        public override unsafe string getFlagDescription(string flag)
        {
            pb___sort_PB_STRING* flagString = NativeMethods.managedStringToNativeString(flag);
            pb___sort_PB_STRING* str = null;
            Int64 result = NativeMethods.albetecNativeConfigurationFlagDescription(nativeConfiguration, flagString, &str);
            albetecSystemImp.releaseObject(flagString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getFlagFriendly(string flag)
        {
            pb___sort_PB_STRING* flagString = NativeMethods.managedStringToNativeString(flag);
            pb___sort_PB_STRING* str = null;
            Int64 result = NativeMethods.albetecNativeConfigurationFlagFriendly(nativeConfiguration, flagString, &str);
            albetecSystemImp.releaseObject(flagString);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        /// <summary>
        /// On failure the exception names the endpoint, codec and parameter the engine reports, as
        /// far as this configuration knows them.
        /// </summary>
        public override unsafe void writeToFile(string filename)
        {
            pb___sort_PB_STRING* fileString = NativeMethods.managedStringToNativeString(filename);
            pb___sort_PB_STRING* stackString = null;
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_CODEC* nativeCodec = null;
            pb___sort_PB_STRING* parameterString = null;
            // On failure the native writer can report, through these out values, the stack, codec
            // and parameter involved. Each starts as null so that an unreported one stays null.
            Int64 result = NativeMethods.albetecNativeConfigurationWriteToFile(nativeConfiguration, fileString, &stackString, &nativeCodec, &parameterString);
            albetecSystemImp.releaseObject(fileString);
            if (result == 0)
            {
                return;
            }
            albetecConfigurationEndpoint endpoint = null;
            albetecConfigurationCodec codec = null;
            albetecConfigurationParameter parameter = null;
            if (stackString != null)
            {
                // An unknown stack name leaves endpoint null, and the codec and endpoint-level
                // parameter lookups are then skipped.
                endpoints.TryGetValue(NativeMethods.nativeStringToManagedString(stackString), out endpoint);
            }
            if (endpoint != null && nativeCodec != null)
            {
                codec = ((albetecConfigurationEndpointImp)endpoint).getCodecByNativePtr(nativeCodec);
            }
            if (parameterString != null)
            {
                string parameterName = NativeMethods.nativeStringToManagedString(parameterString);
                try
                {
                    // The parameter is looked up on the codec when one was found, otherwise on the
                    // endpoint. A failed lookup becomes null so the write error itself is still
                    // thrown.
                    if (codec != null)
                    {
                        parameter = codec.getParameterByName(parameterName);
                    }
                    else if (endpoint != null)
                    {
                        parameter = endpoint.getParameterByName(parameterName);
                    }
                }
                catch (albetecConfigurationException)
                {
                    parameter = null;
                }
            }
            albetecSystemImp.releaseObject(stackString);
            albetecSystemImp.releaseObject(nativeCodec);
            albetecSystemImp.releaseObject(parameterString);
            throw new albetecConfigurationException(NativeMethods.nativeConfigurationErrorToManagedError(result), endpoint, codec, parameter);
        }

        unsafe void deinit()
        {

            // Keys are copied first because entries are removed from the dictionary while the loop
            // runs.
            List<string> keys = new List<string>(endpoints.Keys);
            ((albetecSystemImp)albetecSystem.singleton).RemoveConfig(nativeConfiguration);
            if (keys.Count > 0)
            {
                // Each pass takes the first remaining key, removes its entry and disposes the
                // wrapper, until no keys are left.
                do
                {
                    albetecConfigurationEndpoint item = endpoints[keys[0]];
                    endpoints.Remove(keys[0]);
                    keys.RemoveAt(0);
                    if (item != null)
                    {
                        item.Dispose();
                    }
                }
                while (keys.Count > 0);
            }
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION* native = nativeConfiguration;
            if (native != null)
            {
                pb___sort_PB_OBJ* obj = (pb___sort_PB_OBJ*)native;
                // Drops this wrapper's reference by decrementing the native object's retain
                // counter, and frees the object once the count reaches zero.
                if (NativeMethods.pb___RetainCountDecrement((int*)((nint)obj + 24)) == 0)
                {
                    NativeMethods.pb___ObjFree(obj);
                }
            }
            // Clearing the pointer makes a second deinit skip the release at the check above.
            nativeConfiguration = null;
        }

        /// <summary>
        /// Candidates run 5060, 5062, 5064 and so on, in steps of 2. The first value that no
        /// endpoint's signalling port parameter equals is returned; for example, ports 5060 and
        /// 5062 in use give 5064. An endpoint whose parameter is missing or fails to load counts as
        /// port 0 and never matches. If nothing up to 65533 is free, the result is 0.
        /// </summary>
        unsafe Int64 getNextFreeNetworkSignalingPort()
        {
            Int64 result = 5060;
            do
            {
                bool used = false;
                foreach (albetecConfigurationEndpoint current in this.endpoints.Values)
                {
                    Int64 portValue;
                    albetecConfigurationParameter parameter;
                    try
                    {
                        parameter = current.getParameterByName("ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT");
                    }
                    catch (albetecConfigurationException)
                    {
                        parameter = null;
                    }
                    if (parameter != null)
                    {
                        portValue = parameter.getLongValue();
                    }
                    else
                    {
                        portValue = 0L;
                    }
                    if (portValue == result)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                {
                    return result;
                }
                result += 2L;
            }
            while (result < 65535L);
            return 0L;
        }

        /// <summary>
        /// Uses the same port rule as the search above: endpoints without a readable port count as
        /// 0. The result is true as soon as any endpoint's port equals the given one.
        /// </summary>
        unsafe bool networkSignalingPortExists(Int64 port)
        {
            Dictionary<string, albetecConfigurationEndpoint>.ValueCollection.Enumerator enumerator = endpoints.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                albetecConfigurationEndpoint current = enumerator.Current;
                albetecConfigurationParameter parameter;
                try
                {
                    parameter = current.getParameterByName("ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT");
                }
                catch (albetecConfigurationException)
                {
                    parameter = null;
                }
                var portValue = parameter != null ? parameter.getLongValue() : 0L;
                if (portValue == port)
                {
                    return true;
                }
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // deinit runs inside try, so base.Dispose(true) still runs if it throws.
                try
                {
                    deinit();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path skips deinit and leaves the endpoint wrappers untouched.
                base.Dispose(false);
            }
        }
    }
}
