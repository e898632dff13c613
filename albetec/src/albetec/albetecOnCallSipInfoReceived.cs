namespace albetec
{
    /*! @brief Callback informs about the reception of a SIP info message.
     *
     * @param call Pointer to the call object interface.
     * @param mimeType Mime type string.
     * @param data Pointer to data buffer.
     * @param context A user context.
     *
     * @return void
     */
    public delegate void albetecOnCallSipInfoReceived(albetecCall sender, string mimeType, byte[] data, object context);
}
