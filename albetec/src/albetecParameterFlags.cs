using System;

/*! 
* @file albetecParameterFlags.cs
* @brief Flags for configuration parameters.
*/

/// <summary>
/// Parameter flags.
/// </summary>
[Flags]
public enum albetecParameterFlags : long
{
    Hidden = 4L,
    Global = 2L,
    Local = 1L,
    None = 0L,
    Default = 0L
}
