/*! 
* @file albetecCallTerminationLocation.cs
* @brief Call termination locations.
*/

/// <summary>
/// Call termination locations.
/// </summary>
public enum albetecCallTerminationLocation
{
    Remote = 3,
    LocalInternal = 2,
    LocalApplication = 1,
    Unknown = 0
}
