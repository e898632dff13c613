using System;

/*! 
* @file albetecSamplerates.cs
* @brief Collection of common sample rate values. 
*/

/// <summary>
/// Common sample rates.
/// </summary>
[Flags]
public enum albetecSamplerates : long
{
    Rate96000 = 128L,
    Rate88200 = 64L,
    Rate48000 = 32L,
    Rate44100 = 16L,
    Rate32000 = 8L,
    Rate24000 = 4L,
    Rate16000 = 2L,
    Rate8000 = 1L
}
