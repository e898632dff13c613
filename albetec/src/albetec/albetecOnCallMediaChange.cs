namespace albetec
{
    /*! @brief Callback provides information about the negotiated call media setup.
     * 
     * @param sender The system interface.
     * @param rxSetup Interface reference to the negotiated receiving media setup.
     * @param txSetup Interface reference to the negotiated transmitting media setup.
     * @param context A user context.
     * @return void
     */
    public delegate void albetecOnCallMediaChange(albetecCall sender, albetecCallMediaSetup rxSetup, albetecCallMediaSetup txSetup, object context);
}
