namespace SyriRen.Evrotec
{
    /// <summary>The double buffered panel the time lines are drawn on.</summary>
    public class TimeLinePanel : Controls.DoubleBufferedPanel
    {
    }
}
