using UnityEngine;

/// <summary>
/// Integer flags used in table data, e.g. NoMoving.
/// </summary>
public class TrueFalse
{
    public const int FALSE = 0;
    public const int TRUE = 1;

    public TrueFalse()
    { 
    }
}
