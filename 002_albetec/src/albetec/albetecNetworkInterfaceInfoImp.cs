using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace albetec
{
    /// <summary>
    /// Holds the id, name, loopback flag and address list of one network interface.
    /// </summary>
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
            check(Module1.albetecNativeNetworkInterfaceIdentifier(nativeInterface, &str));
            id = Module1.nativeStringToManagedString(str);
            release((pb___sort_PB_OBJ*)str);
            str = null;
            check(Module1.albetecNativeNetworkInterfaceDisplayName(nativeInterface, &str));
            name = Module1.nativeStringToManagedString(str);
            release((pb___sort_PB_OBJ*)str);
            int isLoopback = 0;
            check(Module1.albetecNativeNetworkInterfaceLoopback(nativeInterface, &isLoopback));
            loopback = isLoopback != 0;
            addresses = new List<string>();
            pb___sort_PB_VECTOR* vector = null;
            check(Module1.albetecNativeNetworkInterfaceAdresses(nativeInterface, &vector));
            long count = Module1.pbVectorLength(vector);
            for (long i = 0; i < count; i++)
            {
                in___sort_IN_ADDRESS* address = (in___sort_IN_ADDRESS*)Module1.pbVectorObjAt(vector, i);
                addresses.Add(Module1.nativeAddressToManagedIPAddress(address).ToString());
            }
            release((pb___sort_PB_OBJ*)vector);
        }

        unsafe static void release(pb___sort_PB_OBJ* obj)
        {
            if (obj != null)
            {
                if (Module1.pb___RetainCountDecrement((int*)(((byte*)obj) + 24)) == 0)
                {
                    Module1.pb___ObjFree(obj);
                }
            }
        }

        static void check(long result)
        {
            if (result != 0)
            {
                throw new albetecException(Module1.nativeErrorToManagedError(result));
            }
        }

        void sj()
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

        /// <summary>
        /// Returns the stored list itself, so changes by the caller are visible to this object.
        /// </summary>
        public override List<string> getAddresses()
        {
            return addresses;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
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
