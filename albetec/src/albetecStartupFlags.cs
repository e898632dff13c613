using System;

/*! 
* @file albetecStartupFlags.cs
* @brief Startup Flags.
*/

/// <summary>
/// Startup flags.
/// </summary>
[Flags]
public enum albetecStartupFlags : long
{
    ImplicitModulePath = 4L,
    ExceptionHandler = 2L,
    NoDiagnostics = 1L,
    None = 0L,
    Default = 0L
}
