/// <summary>
/// Audio device frameworks.
/// </summary>
public enum albetecAudioDeviceFramework
{
    Juce = 1,
    Portaudio = 0
}
