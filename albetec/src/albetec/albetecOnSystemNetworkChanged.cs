namespace albetec
{
    /*! @brief Callback notifying about the IP network of one of the interfaces has changed.
     *
     * Such notification can notably be triggered when for example a new address has been 
     * assigned to one of the network interfaces declared locally.
     *
     * @param sender The system interface.
     * @param context A user context.
     * @return void
     */
    public delegate void albetecOnSystemNetworkChanged(albetecSystem sender, object context);
}
