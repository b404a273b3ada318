/*
 * A windowless link-style button: the owner's cursor becomes a hand while the pointer is over it.
 * When enabled, a click opens a modal PlatinumNoticeForm for the DigitalPTZ feature, parented to
 * the owner's form, and disposes it when it closes.
 */
using System;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessPlatinumImageLink : PtzWindowlessButton
    {
        public PtzWindowlessPlatinumImageLink(PtzControls owner)
            : base(owner)
        {
        }

        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Owner.Cursor = Cursors.Hand;
        }

        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Owner.Cursor = Cursors.Arrow;
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.Enabled)
            {
                using (PlatinumNoticeForm form = new PlatinumNoticeForm(G.MainForm, PlatinumNoticeForm.PlatinumFeatures.DigitalPTZ))
                {
                    form.ShowDialog(Owner.FindForm());
                }
            }
        }
    }
}
