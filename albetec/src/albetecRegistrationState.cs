/// <summary>
/// Registration states.
/// </summary>
public enum albetecRegistrationState
{
    Error = 5,
    ErrorProtocol = 4,
    ErrorConfiguration = 3,
    Registered = 2,
    NotYetRegistered = 1,
    /// <summary>
    /// As value 0, NoObject is what an unset field of this type holds.
    /// </summary>
    NoObject = 0
}
