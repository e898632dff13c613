/// <summary>
/// Audio host APIs a device may use; Unknown is 0, the value of an unset field.
/// </summary>
public enum albetecAudioDeviceApi
{
    Android = 16,
    IOS = 15,
    AudioScienceHPI = 14,
    WASAPI = 13,
    JACK = 12,
    WDMKS = 11,
    BEOS = 10,
    AL = 9,
    ALSA = 8,
    OSS = 7,
    CoreAudio = 5,
    SoundManager = 4,
    ASIO = 3,
    MME = 2,
    DirectSound = 1,
    Unknown = 0
}
