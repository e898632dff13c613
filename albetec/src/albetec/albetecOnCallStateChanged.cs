namespace albetec
{
    /*! *
         *  \brief Callback provides call state changes.

              \param sender The system interface.
              \param state The new state of the call.
              \param context A context.
              \return void
         */
    public delegate void albetecOnCallStateChanged(albetecCall sender, albetecCallCallState state, object context);
}
