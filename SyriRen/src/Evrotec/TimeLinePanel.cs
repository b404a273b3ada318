namespace SyriRen.Evrotec
{
    /// <summary>
    /// The panel the time lines are drawn on. CTimeLine draws the chart straight to the screen (CreateGraphics),
    /// also from its Paint handler, so the panel has no back buffer that would be copied over that drawing.
    /// </summary>
    public class TimeLinePanel : System.Windows.Forms.Panel
    {
    }
}
