namespace albetec
{
    /*! @brief Callback notifying about an error having occurred in the Bdsound audio device. 
         *
         * @param audioDevice The Bdsound audio device interface.
         * @param context A user context.
         * @return void
         */
    public delegate void albetecOnBdsoundAudioDeviceEnded(albetecBdsoundAudioDevice audioDevice, object context);
}
