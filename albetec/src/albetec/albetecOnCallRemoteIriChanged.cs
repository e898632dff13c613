namespace albetec
{
    /*! @brief Callback provides the call's remote party URI string.
         *
         * @param sender The system interface.
         * @param remoteIri The remote IRI.
         * @param context A user context.
         * @return void
         */
    public delegate void albetecOnCallRemoteIriChanged(albetecCall sender, string remoteIri, object context);
}
