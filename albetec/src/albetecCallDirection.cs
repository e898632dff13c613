/// <summary>
/// Call directions.
/// </summary>
public enum albetecCallDirection
{
    Outgoing = 1,
    Incoming = 0
}
