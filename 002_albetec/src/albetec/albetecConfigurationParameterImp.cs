using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecConfigurationParameterImp : albetecConfigurationParameter
    {
        private unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* nativeParameter;
    
        /// <summary>
        /// Only explicit disposal runs destroy; the finalizer does not touch the native parameter.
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
