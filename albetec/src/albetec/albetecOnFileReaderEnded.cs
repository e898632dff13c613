namespace albetec
{
    /*! @brief Callback notifying about the end of the audio file declared to the audio file reader interface. 
     *
     *  Such notification can notably be triggered when the end of the media file has been reached. 
     * 
     *  @note If playback of the audio file is rescheduled on expiration of the event, then this event is also triggered.
     *
     * @param fileReader Reference to the fileReader interface.
     * @param context The user context.
     * @return void
     */
    public delegate void albetecOnFileReaderEnded(albetecAudioFileReader fileReader, object context);
}
