/*! 
* @file albetecAudioFileEncoding.cs
* @brief Audio file encodings.
*/

/// <summary>
/// Audio file encodings.
/// </summary>
public enum albetecAudioFileEncoding
{
    FLOAT32 = 6,
    INT32 = 5,
    INT24 = 4,
    INT16 = 3,
    INT8 = 2,
    MULAW = 1,
    ALAW = 0
}
