/*
 * Maps an integer value range onto a horizontal pixel range and moves a panel (the ball) and a
 * label to match, either through SetSliderValue or by mouse dragging. A drag runs as
 * m_Panel_Slider_MouseDown, any number of m_Panel_Slider_MouseMove calls, then either MouseIsUp to
 * commit or CancelMouseMove to restore. While a drag is open, m_s32Slider_MouseDown_X is zero or
 * more, and the "Moving" fields hold the uncommitted position and value. Committed values are kept
 * separately so a cancel can put them back.
 */
namespace SyriRen.Evrotec
{
    public class CSliderControl
    {
        private int m_s32SliderPos_XMin;
        private int m_s32SliderPos_XMax;
        private int m_s32SliderValue_Min;
        private int m_s32SliderValue_Max;

        private int m_s32SliderPos_X;
        private int m_s32SliderValue_X;

        private int m_s32SliderPos_XMoving;
        private int m_s32SliderValue_XMoving;

        private int m_s32Slider_MouseDown_X;

        private System.Windows.Forms.Panel m_SliderBall;
        private System.Windows.Forms.Label m_TextLabel;

        private bool m_bModified;
        public bool Modified { get { return m_bModified; } set { m_bModified = value; } }

        public CSliderControl(System.Windows.Forms.Panel Ball, System.Windows.Forms.Label TextLabel,
                              int s32Pixel_XMin, int s32Pixel_XMax, int s32Value_Min, int s32Value_Max)
        {
            m_SliderBall = Ball;
            m_TextLabel = TextLabel;
            m_s32SliderPos_XMin = s32Pixel_XMin;
            m_s32SliderPos_XMax = s32Pixel_XMax;
            m_s32SliderValue_Min = s32Value_Min;
            m_s32SliderValue_Max = s32Value_Max;

            m_s32SliderPos_X = 0;
            m_s32SliderValue_X = 0;
            m_s32SliderPos_XMoving = 0;
            m_s32SliderValue_XMoving = 0;
            // -1 marks that no drag is in progress; GetSliderValue, m_Panel_Slider_MouseMove and
            // MouseIsUp all test this sign.
            m_s32Slider_MouseDown_X = -1;
        }

        public void SetSliderValue(int s32Value)
        {
            // An equal value returns early, so neither the ball nor the label is touched.
            if ( m_s32SliderValue_X != s32Value )
            {
                //  MANUAL CHANGE (not mouse)
                m_s32SliderPos_X = PositionFromValue(ref s32Value);
                // s32Value has been clamped by PositionFromValue through ref, so the stored value
                // always lies within the value range.
                m_s32SliderValue_X = s32Value;
                m_SliderBall.Location = new System.Drawing.Point(m_s32SliderPos_X, m_SliderBall.Location.Y);
            }
        }

        public int GetSliderValue()
        {
            // During a drag the caller sees the live, uncommitted value.
            return (m_s32Slider_MouseDown_X >= 0) ? m_s32SliderValue_XMoving : m_s32SliderValue_X;
        }

        public void m_Panel_Slider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            G.SetupControls.bMouseDownOnSlider = true;

            // The moving fields start as copies of the committed ones, so a MouseIsUp with no move
            // in between commits the same position and value.
            m_s32SliderPos_XMoving = m_s32SliderPos_X;
            m_s32SliderValue_XMoving = m_s32SliderValue_X;
            m_s32Slider_MouseDown_X = e.X;
        }
        
        public void m_Panel_Slider_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_s32Slider_MouseDown_X >= 0)
            {
                int s32NewMouseX = e.X;
                int s32MouseDelta = s32NewMouseX - m_s32Slider_MouseDown_X;
                // The mouse offset since mouse-down is added to the ball's current X, not to its
                // starting X.
                m_s32SliderPos_XMoving = m_SliderBall.Location.X + s32MouseDelta;

                // Passing the field by ref clamps it to the pixel range first, so the ball placed
                // below never leaves the range.
                m_s32SliderValue_XMoving = ValueFromPosition(ref m_s32SliderPos_XMoving);

                m_SliderBall.Location = new System.Drawing.Point(m_s32SliderPos_XMoving, m_SliderBall.Location.Y);
                
                m_TextLabel.Text = m_s32SliderValue_XMoving.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        public void MouseIsUp()
        {
            m_s32Slider_MouseDown_X = -1;

            // The position was already clamped during the moves, so this only recomputes the value
            // from it.
            m_s32SliderValue_X     = ValueFromPosition(ref m_s32SliderPos_XMoving);
            m_s32SliderPos_X       = m_s32SliderPos_XMoving;

            // This is set even when the drag ended on the original value.
            m_bModified = true;
        }

        public void CancelMouseMove()
        {
            System.Drawing.Point pt = m_SliderBall.Location;
            // The ball and label are reset only if the ball actually moved.
            if ( pt.X != m_s32SliderPos_X )
            {
                m_SliderBall.Location = new System.Drawing.Point(m_s32SliderPos_X, m_SliderBall.Location.Y);

                m_TextLabel.Text = m_s32SliderValue_X.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            m_s32Slider_MouseDown_X = -1;
        }


        //////////////////////////////////////////////
        ///////////////////// UTIL

        protected int PositionFromValue( ref int s32SliderValue )
        {
            // Value ==> Pixel Position
            if (s32SliderValue < m_s32SliderValue_Min)
            {
                s32SliderValue = m_s32SliderValue_Min;
            }
            else if (s32SliderValue > m_s32SliderValue_Max)
            {
                s32SliderValue = m_s32SliderValue_Max;
            }
            // Multiplying before dividing keeps precision. With pixels 10..110 and values 0..50,
            // value 20 gives 20*100=2000, then 2000/50=40, then 10+40=50.
            int pixel = (s32SliderValue- m_s32SliderValue_Min)*(m_s32SliderPos_XMax - m_s32SliderPos_XMin);
            pixel /= m_s32SliderValue_Max-m_s32SliderValue_Min;
            int s32SlidePos = m_s32SliderPos_XMin + pixel;
            return s32SlidePos;
        }

        protected int ValueFromPosition(ref int s32SliderPosition)
        {
            //  Pixel Position ==> Value
            if (s32SliderPosition < m_s32SliderPos_XMin)
            {
                s32SliderPosition = m_s32SliderPos_XMin;
            }
            else if (s32SliderPosition > m_s32SliderPos_XMax)
            {
                s32SliderPosition = m_s32SliderPos_XMax;
            }

            int s32Value = 0;
            // With the same ranges, position 63 gives 50*53=2650, then 2650/100=26 (truncated),
            // then 26+0=26.
            s32Value = (m_s32SliderValue_Max-m_s32SliderValue_Min) * (s32SliderPosition - m_s32SliderPos_XMin);
            s32Value/= (m_s32SliderPos_XMax - m_s32SliderPos_XMin);
            s32Value += m_s32SliderValue_Min;
            return s32Value;
        }
    }
}
