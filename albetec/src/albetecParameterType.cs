using System;

/// <summary>
/// Parameter types.
/// </summary>
public enum albetecParameterType
{
    Double = 3,
    Bool = 2,
    Long = 1,
    Enum = 4,
    String = 0
}
