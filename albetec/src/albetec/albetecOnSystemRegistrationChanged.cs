namespace albetec
{
    /*! 
          *  \brief Callback informs about the changed state of a registration.
          *
          *  \param sender User app instance interface.
          *  \param registration Registration key string.
          *  \param state The new state of the registration.
          *  \param context A user context.
          *  \return void
          */
    public delegate void albetecOnSystemRegistrationChanged(albetecSystem sender, string registration, albetecRegistrationState state, object context);
}
