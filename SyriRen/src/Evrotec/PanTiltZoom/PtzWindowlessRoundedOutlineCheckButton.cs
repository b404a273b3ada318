/*
 * A windowless check button drawn as a pill-shaped outline with text inside. SetBounds rebuilds
 * the outline path whenever the bounds change. Paint fills it with a gradient when checked or
 * pressed, draws the current image, and then strokes the outline and draws the text in colors
 * picked from the enabled, pressed, hover and checked state. Twelve color properties and TextAlign
 * hold the palette and text placement, and each setter repaints only on a real change. The camera,
 * preset and set-preset buttons derive from it and change alignment, image placement and colors.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessRoundedOutlineCheckButton : PtzWindowlessCheckButton
    {
        #region PtzButtonBase members

        private Color m_outlineDisabledColor = Color.FromArgb(121, 123, 121);
        private Color m_outlineHotColor = Color.FromArgb(102, 102, 102);
        private Color m_outlineNormalColor = Color.FromArgb(102, 102, 102);
        private Color m_outlinePressedColor = Color.FromArgb(102, 102, 102);
        private Color m_outlineCheckedColor = Color.FromArgb(102, 102, 102);
        private Color m_outlineCheckedHotColor = Color.FromArgb(102, 102, 102);
        private Color m_textDisabledColor = Color.FromArgb(121, 123, 121);
        private Color m_textHotColor = Color.Black;
        private Color m_textNormalColor = Color.FromArgb(51, 51, 51);
        private Color m_textPressedColor = Color.FromArgb(207, 1, 1);
        private Color m_textCheckedColor = Color.FromArgb(51, 51, 51);
        private Color m_textCheckedHotColor = Color.Black;
        /// <summary>
        /// Defaults to centered text across the full width. Subclasses change it in their
        /// constructors.
        /// </summary>
        private ContentAlignment m_textAlign = ContentAlignment.MiddleCenter;

        public PtzWindowlessRoundedOutlineCheckButton(PtzControls owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Each property setter below follows the same pattern: compare, store, then Invalidate.
        /// Assigning the current value causes no repaint.
        /// </summary>
        public Color OutlineDisabledColor
        {
            get { return (m_outlineDisabledColor); }
            set
            {
                if (m_outlineDisabledColor != value)
                {
                    m_outlineDisabledColor = value;
                    Invalidate();
                }
            }
        }

        public Color OutlineHotColor
        {
            get { return (m_outlineHotColor); }
            set
            {
                if (m_outlineHotColor != value)
                {
                    m_outlineHotColor = value;
                    Invalidate();
                }
            }
        }

        public Color OutlineNormalColor
        {
            get { return (m_outlineNormalColor); }
            set
            {
                if (m_outlineNormalColor != value)
                {
                    m_outlineNormalColor = value;
                    Invalidate();
                }
            }
        }

        public Color OutlinePressedColor
        {
            get { return (m_outlinePressedColor); }
            set
            {
                if (m_outlinePressedColor != value)
                {
                    m_outlinePressedColor = value;
                    Invalidate();
                }
            }
        }

        public Color OutlineCheckedColor
        {
            get { return (m_outlineCheckedColor); }
            set
            {
                if (m_outlineCheckedColor != value)
                {
                    m_outlineCheckedColor = value;
                    Invalidate();
                }
            }
        }

        public Color OutlineCheckedHotColor
        {
            get { return (m_outlineCheckedHotColor); }
            set
            {
                if (m_outlineCheckedHotColor != value)
                {
                    m_outlineCheckedHotColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextDisabledColor
        {
            get { return (m_textDisabledColor); }
            set
            {
                if (m_textDisabledColor != value)
                {
                    m_textDisabledColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextHotColor
        {
            get { return (m_textHotColor); }
            set
            {
                if (m_textHotColor != value)
                {
                    m_textHotColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextNormalColor
        {
            get { return (m_textNormalColor); }
            set
            {
                if (m_textNormalColor != value)
                {
                    m_textNormalColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextPressedColor
        {
            get { return (m_textPressedColor); }
            set
            {
                if (m_textPressedColor != value)
                {
                    m_textPressedColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextCheckedColor
        {
            get { return (m_textCheckedColor); }
            set
            {
                if (m_textCheckedColor != value)
                {
                    m_textCheckedColor = value;
                    Invalidate();
                }
            }
        }

        public Color TextCheckedHotColor
        {
            get { return (m_textCheckedHotColor); }
            set
            {
                if (m_textCheckedHotColor != value)
                {
                    m_textCheckedHotColor = value;
                    Invalidate();
                }
            }
        }

        public ContentAlignment TextAlign
        {
            get { return (m_textAlign); }
            set
            {
                if (m_textAlign != value)
                {
                    m_textAlign = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Paint depends on SetBounds having built Outline. With no path, nothing is drawn, not
        /// even the image.
        /// </summary>
        public override void Paint(Graphics graphics)
        {
            if (Visible)
            {
                Rectangle rect = Bounds;
                GraphicsPath path = Outline;
                if (path != null)
                {
                    bool enabled = Enabled;
                    bool _checked = Checked;
                    bool mouseDown = IsMouseDown;
                    bool mouseOver = IsMouseOver;

                    // The diagonal white-to-light-gray fill marks a checked or held-down button
                    // and is skipped while disabled. It is drawn first so the image, outline and
                    // text sit on top of it.
                    if (enabled && (_checked || mouseDown))
                    {
                        using (LinearGradientBrush brush = new LinearGradientBrush(rect, Color.White, Color.LightGray, 135.0f))
                        {
                            graphics.FillPath(brush, path);
                        }
                    }

                    // The image is drawn after the fill and before the outline and text, so the
                    // outline stroke and text paint over any overlap.
                    DrawCurrentImage(graphics);
                    {
                        Pen pen = null;
                        {
                            Brush brush = null;
                            // State priority is disabled, then pressed, then hover, then checked,
                            // then normal. For example, a checked button under the mouse uses the
                            // checked-hot pair, but while held down it uses the pressed pair
                            // whatever its checked state.
                            if (!enabled)
                            {
                                pen = new Pen(m_outlineDisabledColor, 1.0f);
                                brush = new SolidBrush(m_textDisabledColor);
                            }
                            else if (mouseDown)
                            {
                                pen = new Pen(m_outlinePressedColor, 1.0f);
                                brush = new SolidBrush(m_textPressedColor);
                            }
                            else if (mouseOver)
                            {
                                if (_checked)
                                {
                                    pen = new Pen(m_outlineCheckedHotColor, 1.0f);
                                    brush = new SolidBrush(m_textCheckedHotColor);
                                }
                                else
                                {
                                    pen = new Pen(m_outlineHotColor, 1.0f);
                                    brush = new SolidBrush(m_textHotColor);
                                }
                            }
                            else if (_checked)
                            {
                                pen = new Pen(m_outlineCheckedColor, 1.0f);
                                brush = new SolidBrush(m_textCheckedColor);
                            }
                            else
                            {
                                pen = new Pen(m_outlineNormalColor, 1.0f);
                                brush = new SolidBrush(m_textNormalColor);
                            }

                            {
                                // The caller's smoothing mode and text hint are saved so the
                                // anti-aliased settings below do not leak into later drawing on
                                // the shared Graphics.
                                SmoothingMode smoothingMode = graphics.SmoothingMode;
                                {
                                    TextRenderingHint textRenderingHint = graphics.TextRenderingHint;
                                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                                    // The outline is stroked with anti-aliasing so the rounded
                                    // ends look smooth.
                                    graphics.DrawPath(pen, path);
                                    {
                                        using (StringFormat stringFormat = new StringFormat())
                                        {
                                            RectangleF textRect;
                                            {
                                                // This switch sets the horizontal text box. Right
                                                // alignments use a square of side Height-2 at the
                                                // right end, center alignments use the full width
                                                // minus 1-pixel margins, and the default (the left
                                                // alignments) uses a square of width Height-1
                                                // starting 3 pixels in. For example, Bounds
                                                // (10,5,80,24) give the right box (65,6,22,23), the
                                                // center box (11,6,78,23) and the left box
                                                // (13,6,23,23).
                                                switch (TextAlign)
                                                {
                                                    case ContentAlignment.TopRight:
                                                    case ContentAlignment.MiddleRight:
                                                    case ContentAlignment.BottomRight:
                                                        textRect = new RectangleF(rect.Right - rect.Height - 1, rect.Top + 1,
                                                            rect.Height - 2, rect.Height - 1);
                                                        stringFormat.Alignment = StringAlignment.Center;
                                                        break;
                                                    case ContentAlignment.TopCenter:
                                                    case ContentAlignment.MiddleCenter:
                                                    case ContentAlignment.BottomCenter:
                                                        textRect = new RectangleF(rect.Left + 1, rect.Top + 1,
                                                            rect.Width - 2, rect.Height - 1);
                                                        stringFormat.Alignment = StringAlignment.Center;
                                                        break;
                                                    default:
                                                        textRect = new RectangleF(rect.Left + 3, rect.Top + 1,
                                                            rect.Height - 1, rect.Height - 1);
                                                        stringFormat.Alignment = StringAlignment.Near;
                                                        break;
                                                }

                                                // This switch sets the vertical alignment inside the
                                                // text box. It covers all nine ContentAlignment
                                                // values.
                                                switch (TextAlign)
                                                {
                                                    case ContentAlignment.TopLeft:
                                                    case ContentAlignment.TopCenter:
                                                    case ContentAlignment.TopRight:
                                                        stringFormat.LineAlignment = StringAlignment.Near;
                                                        break;
                                                    case ContentAlignment.BottomLeft:
                                                    case ContentAlignment.BottomCenter:
                                                    case ContentAlignment.BottomRight:
                                                        stringFormat.LineAlignment = StringAlignment.Far;
                                                        break;
                                                    case ContentAlignment.MiddleLeft:
                                                    case ContentAlignment.MiddleCenter:
                                                    case ContentAlignment.MiddleRight:
                                                        stringFormat.LineAlignment = StringAlignment.Center;
                                                        break;
                                                }

                                                // NoWrap with no trimming keeps the label on one
                                                // line without an ellipsis.
                                                stringFormat.Trimming = StringTrimming.None;
                                                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                                                graphics.DrawString(Text, Owner.ButtonFont, brush, textRect, stringFormat);
                                                // Restore the graphics context.
                                                graphics.SmoothingMode = smoothingMode;
                                                graphics.TextRenderingHint = textRenderingHint;
                                                pen.Dispose();
                                                brush.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base setter runs first, and the path is then built from Bounds as the base leaves
        /// it.
        /// </summary>
        protected override void SetBounds(Rectangle value)
        {
            base.SetBounds(value);

            // Create the rounded button outline for a rectangle.
            Rectangle rect = Bounds;
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            // The left half circle sits in a square of side Height-1 at the left edge and sweeps
            // 180 degrees from the bottom (90) through the left to the top. For example, Bounds
            // (0,0,80,24) give the square (0,0,23,23).
            path.AddArc(rect.Left, rect.Top, rect.Height - 1, rect.Height - 1, 90.0f, 180.0f);
            // The right half circle sweeps from the top (270) through the right side to the
            // bottom, in a square ending at the last pixel column. With the example above this is
            // (56,0,23,23), covering x up to 79. When Width equals Height, both arcs share one
            // square and form a circle.
            path.AddArc(rect.Left + (rect.Width - rect.Height), rect.Top, rect.Height - 1, rect.Height - 1, 270.0f, 180.0f);
            // CloseFigure adds the straight bottom edge back to the first arc. The straight top
            // edge comes from the path joining the two arcs.
            path.CloseFigure();
            Outline = path;
        }

        #endregion
    }
}
