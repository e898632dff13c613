/// <summary>
/// Error codes not related to any other error code.
/// </summary>
public enum albetecError
{
    ConfigurationProblem = 21,
    VersionMismatch = 20,
    QueueEmpty = 17,
    InvalidMode = 16,
    FileOpen = 15,
    AudioDevice = 14,
    MissingInformation = 13,
    ReferCreation = 12,
    SessionCreation = 11,
    DialogCreation = 10,
    InvalidStack = 9,
    InvalidIri = 8,
    InvalidCallDirection = 7,
    ResultCode = 6,
    QueueInoperational = 5,
    InvalidName = 4,
    InvalidState = 3,
    InvalidArgument = 2,
    Error = 1,
    NoError = 0,
    License = 19,
    Timeout = 18
}
