/*! 
* @file albetecAudioFileError.cs
* @brief Error codes of the audio file subsystem are a superset of the sndfile error codes.
*/

/// <summary>
/// Audio file specific error codes.
/// </summary>
public enum albetecAudioFileError
{
    Unknown = 9999,
    UnsupportedEncoding = 4,
    MalformedFile = 3,
    System = 2,
    UnrecognizedFormat = 1,
    NoError = 0
}
