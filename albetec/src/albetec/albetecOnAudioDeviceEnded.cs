namespace albetec
{
    /*! @brief Callback notifying about an error having occurred in the audio device. 
         *
         * @param audioDevice The audio device interface.
         * @param context A user context.
         * @return void
         */
    public delegate void albetecOnAudioDeviceEnded(albetecAudioDevice audioDevice, object context);
}
