/// <summary>
/// Direction of an audio device, with In as 0, the value of an unset field.
/// </summary>
public enum albetecAudioDeviceDirection
{
    Out = 1,
    In = 0
}
