using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace albetec
{
    /// <summary>
    /// Wraps a native configuration object and the endpoints built on it, keyed by name.
    /// </summary>
    internal class albetecConfigurationImp : albetecConfiguration
    {
        private unsafe albetec_native.__sort_ALBETEC_NATIVE_CONFIGURATION* nativeConfiguration;

        private Dictionary<string, albetecConfigurationEndpoint> endpoints;

        private Int64 language;

        /// <summary>
        /// Tears down the configuration: deregisters the native pointer, disposes every endpoint,
        /// then drops this wrapper's reference to the native object.
        /// </summary>
        unsafe void si()
        {

            // Keys are copied first because entries are removed from the dictionary while looping.
            List<string> neo = new List<string>(endpoints.Keys);
            ((albetecSystemImp)albetecSystem.singleton).RemoveConfig(nativeConfiguration);
            if (neo.Count > 0)
            {
                do
                {
                    albetecConfigurationEndpoint item = endpoints[neo[0]];
                    endpoints.Remove(neo[0]);
                    neo.RemoveAt(0);
                    // Null entries are removed from the dictionary but not disposed.
                    if (item != null)
                    {
                        item.Dispose();
                    }
                }
                while (neo.Count > 0);
            }
            albetec_native.__sort_ALBETEC_NATIVE_CONFIGURATION* native = nativeConfiguration;
            if (native != null)
            {
                pb.__sort_PB_OBJ* obj = (pb.__sort_PB_OBJ*)native;
                // The native object is freed only when this release brings the reference count at
                // offset 24 to zero.
                if (b.Module1.pb___RetainCountDecrement((int*)((nint)obj + 24)) == 0)
                {
                    b.Module1.pb___ObjFree(obj);
                }
            }
            // Cleared so a second call does not release the native object again.
            nativeConfiguration = null;
        }

        /// <summary>
        /// Returns the first port from 5060 upward in steps of 2 that no endpoint uses, e.g. 5060
        /// and 5062 taken gives 5064. Endpoints without the port parameter count as port 0. Returns
        /// 0 if every candidate below 65535 is taken.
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
                    albetecConfigurationParameter parameter = current.getParameterByName("ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT");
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
            result = 0L;
            return result;
        }

        /// <summary>
        /// True if any endpoint's signalling port equals the given port; an endpoint without the
        /// parameter counts as 0, so passing 0 matches it.
        /// </summary>
        unsafe bool networkSignalingPortExists(Int64 port)
        {
            Dictionary<string, albetecConfigurationEndpoint>.ValueCollection.Enumerator enumerator = endpoints.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                albetecConfigurationEndpoint current = (albetecConfigurationEndpoint)enumerator.Current;
                albetecConfigurationParameter parameter = current.getParameterByName("ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT");
                var spec = parameter != null ? parameter.getLongValue() : 0L;
                if (spec == port)
                {
                    return true;
                }
            }
            return false;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The managed teardown runs only when disposing explicitly; base disposal always runs,
            // even if teardown throws.
            if (disposing)
            {
                try
                {
                    si();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
