using System;

/// <summary>
/// Enum parsing for text that comes from outside the game, such as pull messages.
/// </summary>
public static class EnumUtil
{
    /// <summary>
    /// True only when the text is the name of one of T's members (case as declared); a number or an
    /// unknown name gives false.
    /// </summary>
    public static bool TryParse<T>(string value, out T result) where T : struct
    {
        return Enum.TryParse<T>(value, out result) && Enum.IsDefined(typeof(T), result);
    }
}
