using System;

namespace albetec
{
    /* @brief Callback provides received DTMF digits from a call.
     * 
     * This callback is triggered for DTMF digits received via outband (INFO) as well as for inband.
     * 
     * @param call Pointer to the call object interface.
     * @param dtmf String instance having the received DTMF digit.
     * @param context A user context.
     * @return void
     */
    public delegate void albetecOnCallDtmfReceived(albetecCall sender, string dtmf, object context);
}
