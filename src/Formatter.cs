namespace FenroLia
{
    /// <summary>
    /// Turns an integer reading into the text shown for it (VariableTagInfo.StringFormatter).
    /// </summary>
    public delegate string Formatter(int value);
}
