namespace SyriRen.Evrotec
{
    /// <summary>Where a camera's overlay text sits on its picture; saved by name.</summary>
    public enum TextAlign
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }
}
