namespace albetec
{
    /*! @brief Callback notifying about the list of recognized soundcards was changed.  
     *
     * For example this event is triggered when a soundcard is hot-plugged or disengaged.
     *
     * @param sender The system module interface.
     * @param context A user context.
     * @return void
     */
    public delegate void albetecOnSystemSoundcardsChanged(albetecSystem sender, object context);
}
