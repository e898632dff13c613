namespace albetec
{
    /*! *
         *  \brief Callback informs about the reception of an incoming call.

              \param sender The system interface.
              \param call The new call.
              \param context A context.
              \return void
         */
    public delegate void albetecOnSystemIncomingCall(albetecSystem sender, albetecCall call, object context);
}
