/// <summary>
/// Tells whether an animator parameter is handled as a boolean or a number.
/// </summary>
public enum AnimatorParameterType
{
    Bool = 0,
    Number = 1,
}
