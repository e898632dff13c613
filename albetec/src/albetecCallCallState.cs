/*! 
* @file albetecCallCallState.cs
* @brief Call states.
*/

/// <summary>
/// Call states.
/// </summary>
public enum albetecCallCallState
{
    Terminated = 5,
    Terminating = 4,
    Active = 3,
    Ringing = 2,
    Establishing = 1,
    Idle = 0
}
