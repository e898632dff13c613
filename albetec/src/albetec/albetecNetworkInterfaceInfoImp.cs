/*
 * Copies a native network interface's identifier, display name, loopback flag and address list
 * into managed fields once, in the constructor. The getters return those copies, and each native
 * call is passed through checkError. Dispose has nothing of its own to release beyond the base
 * class.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace albetec
{
    internal class albetecNetworkInterfaceInfoImp : albetecNetworkInterfaceInfo
    {
        string id;

        string name;

        bool loopback;

        List<string> addresses;

        /// <summary>
        /// Reads id, name, loopback flag and addresses from the native interface, which is only
        /// lent.
        /// </summary>
        internal unsafe albetecNetworkInterfaceInfoImp(albetec_native___sort_ALBETEC_NATIVE_NETWORK_INTERFACE* nativeInterface)
        {
            pb___sort_PB_STRING* str = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeNetworkInterfaceIdentifier(nativeInterface, &str));
            id = albetecSystemImp.takeString(str);
            // Reset so the next native call writes into a null out slot rather than over the
            // string already taken.
            str = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeNetworkInterfaceDisplayName(nativeInterface, &str));
            name = albetecSystemImp.takeString(str);
            int isLoopback = 0;
            albetecSystemImp.checkError(NativeMethods.albetecNativeNetworkInterfaceLoopback(nativeInterface, &isLoopback));
            loopback = isLoopback != 0;
            addresses = new List<string>();
            pb___sort_PB_VECTOR* vector = null;
            albetecSystemImp.checkError(NativeMethods.albetecNativeNetworkInterfaceAdresses(nativeInterface, &vector));
            long count = NativeMethods.pbVectorLength(vector);
            // Each vector entry is read as a native address and stored as its IPAddress text, in
            // vector order.
            for (long i = 0; i < count; i++)
            {
                in___sort_IN_ADDRESS* address = (in___sort_IN_ADDRESS*)NativeMethods.pbVectorObjAt(vector, i);
                addresses.Add(NativeMethods.nativeAddressToManagedIPAddress(address).ToString());
            }
            // Only the vector obtained here is released; the interface itself is not.
            albetecSystemImp.releaseObject(vector);
        }

        void deinit()
        {
        }

        public override string getId()
        {
            return id;
        }

        public override string getName()
        {
            return name;
        }

        public override List<string> getAddresses()
        {
            // Returns the stored list itself, so a caller that changes it changes this object's
            // addresses.
            return addresses;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The disposing path has no fields of its own to release and only forwards to the base
            // class.
            if (disposing)
            {
                try
                {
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

        public override bool isLoopback()
        {
            return loopback;
        }
    }
}
