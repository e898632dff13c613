/*! 
* @file albetecAudioCodec.cs
* @brief Codec values used if locally the codec could not be determined. For example when standalone file payload is used or in case of repeating.
*/
public enum albetecAudioCodec
{
    OPUS = 8,
    G729 = 7,
    G722 = 6,
    LINEAR16 = 5,
    LINEAR8 = 4,
    MULAW = 3,
    ALAW = 2,
    PCM = 1,
    Unknown = 0
}
