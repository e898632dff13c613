namespace albetec
{
    /*! @brief Callback provides the call's remote party URI display name.
         *
         * @param sender The system interface.
         * @param remoteDisplayName The display name of the remote URI.
         * @param context A user context.
         * @return void
         */
    public delegate void albetecOnCallRemoteDisplayNameChanged(albetecCall sender, string remoteDisplayName, object context);
}
