namespace albetec
{
    /*! @brief Callback notifying about the end of the audio file declared to the audio file writer interface. 
     *
     * @param fileWriter Reference to the fileWriter interface.
     * @param context The user context.
     * @return void
     */
    public delegate void albetecOnFileWriterEnded(albetecAudioFileWriter fileWriter, object context);
}
