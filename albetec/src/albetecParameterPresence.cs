/*! 
* @file albetecParameterPresence.cs
* @brief Presence values defining how important a parameter is configured.
*/

/// <summary>
/// Parameter presence.
/// </summary>
public enum albetecParameterPresence
{
    Constant = 3,
    Mandatory = 2,
    Optional = 1,
    Unspecified = 0
}
