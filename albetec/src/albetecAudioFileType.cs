/*! 
* @file albetecAudioFileType.cs
* @brief Audio file types.
*/

/// <summary>
/// Audio file file types.
/// </summary>
public enum albetecAudioFileType
{
    FLAC = 7,
    WAVE64 = 6,
    RF64 = 5,
    AU = 4,
    AIFF = 3,
    WAV = 2,
    Raw = 1,
    Other = 0
}
