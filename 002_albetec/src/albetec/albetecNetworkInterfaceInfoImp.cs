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
