/*! 
* @file albetecConfigurationError.cs
* @brief Error codes detected within the configuration subsystem.
*/

/// <summary>
/// Configuration specific error codes.
/// </summary>
public enum albetecConfigurationError
{
    ParameterIsConst = 12,
    Conflict = 11,
    InvalidParameterType = 10,
    ParameterNotSet = 9,
    InvalidParameterRange = 7,
    InvalidParameterValue = 6,
    DoesNotExist = 5,
    Duplicate = 4,
    InvalidStack = 3,
    InvalidArgument = 2,
    Error = 1,
    NoError = 0,
    File = 8
}
