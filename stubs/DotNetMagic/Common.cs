namespace Crownwood.DotNetMagic.Common
{
    /// <summary>
    /// Look of the docking captions: Plain draws them in the control colour, the others in the
    /// caption colour.
    /// </summary>
    public enum VisualStyle
    {
        IDE2005,
        Office2003,
        Plain
    }
}
