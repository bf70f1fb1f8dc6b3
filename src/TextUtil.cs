/// <summary>
/// Empty is true for both a null string and a zero-length string.
/// </summary>
public static class TextUtil
{
    public static bool Empty(string text)
    {
        return string.IsNullOrEmpty(text);
    }
}
