/*
 * Holds a snapshot of a call's packet counts for receive and send, as returned by
 * getMediaStatistics. The four values are copied in at construction and never change, so a fresh
 * snapshot needs a new call to getMediaStatistics. Disposal has nothing to release.
 */
using System.Runtime.InteropServices;

namespace albetec
{
    class albetecCallMediaStatisticsImp : albetecCallMediaStatistics
    {
        private long rxPackets;
        private long rxLost;
        private long txPackets;
        private long txLost;

        /// <summary>
        /// Each count is stored as the engine reported it; no totals or ratios are computed.
        /// </summary>
        public albetecCallMediaStatisticsImp(long rxPackets, long rxLost, long txPackets, long txLost)
        {
            this.rxPackets = rxPackets;
            this.rxLost = rxLost;
            this.txPackets = txPackets;
            this.txLost = txLost;
        }

        private void destroy() {
        }
        
        override public long getRxPackets()
        {
            return rxPackets;
        }
        
        override public long getRxLost()
        {
            return rxLost;
        }
        
        override public long getTxPackets()
        {
            return txPackets;
        }
        
        override public long getTxLost()
        {
            return txLost;
        }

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
