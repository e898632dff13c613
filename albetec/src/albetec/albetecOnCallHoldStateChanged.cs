namespace albetec
{
    /*! @brief Callback provides the information about the state of remote party entering or exiting the hold state.
     * 
     * @param sender The system interface.
     * @param held Flag indicating if remote is on hold.
     * @param context A user context.
     * @return void
     */
    public delegate void albetecOnCallHoldStateChanged(albetecCall sender, bool held, object context);
}
