/*
 * Records, per camera, how often it is found on or drops off the network and how long first-time
 * discovery takes, and defines the small item types, enums and delegate signatures the setup form
 * uses. Timing is gathered in cycles: SetForNewCycle arms a flag, the first CameraDiscovered call
 * after it adds its time to the sum, minimum and maximum, and later calls in the same cycle only
 * raise the total count.
 */
namespace SyriRen.Evrotec
{
    /// <summary>
    /// Summary description for SetupControls.
    /// </summary>
    public partial class CSetupControls : System.Windows.Forms.Form
    {
        /// <summary> For tracking timing information about a camera being on the network</summary>
        private partial class CamDiscData
        {
            /// <summary> Should be called when ForceRediscovery returns success. This only does bookkeeping on the elapsed timing information.</summary>
            public void CameraDiscovered(double NewTime)
            {
                //update total number of times discovered
                m_NumDiscoveries++;

                //update timing information
                if(m_bFirstTimeThisCycle)
                {
                    // Clearing the flag makes every later call in this cycle skip the timing
                    // block, so one cycle gives at most one sample; e.g. after SetForNewCycle,
                    // times 2.5 then 3.0 add 2 to NumDiscoveries but only 1 to
                    // NumFirstTimeDiscoveries and 2.5 to the sum.
                    m_bFirstTimeThisCycle = false;

                    m_NumFirstTimeDiscoveries++;
                    m_Time_Sum += NewTime;

                    if(NewTime > m_Time_Max)
                        m_Time_Max = NewTime;
                    if(NewTime < m_Time_Min)
                        m_Time_Min = NewTime;
                }
            }

            /// <summary> Should be called each time ForceRediscovery indicates the cam wasn't found on the network. This only does bookkeeping.</summary>
            public void CameraRemoved()
            {
                ++m_NumRemovals;
            }

            public double MinTime	{ get {return m_Time_Min;} }
            public double MaxTime	{ get {return m_Time_Max;} }
            /// <summary>
            /// Mean of the first-time samples only; with NumFirstTimeDiscoveries at zero this is a
            /// floating-point division by zero, which yields NaN or infinity rather than throwing.
            /// </summary>
            public double AveTime	{ get {return m_Time_Sum / m_NumFirstTimeDiscoveries;} }

            public int NumDiscoveries		{ get{return m_NumDiscoveries;} }
            public int NumFirstTimeDiscoveries	{ get{return m_NumFirstTimeDiscoveries;} }
            public int NumRemovals		{ get{return m_NumRemovals;} }

            /// <summary> Sets flags to make it possible to do FirstTime timing when cam is rediscovered on the network.</summary>
            public void SetForNewCycle()
            {
                m_bFirstTimeThisCycle = true;
            }

            /// <summary>
            /// True once CameraDiscovered has run since the last SetForNewCycle, because that call
            /// is what clears the flag.
            /// </summary>
            public bool bCamIsDiscovered { get{return !m_bFirstTimeThisCycle;} }
            public int NumNotDiscovered { 
                get { return m_NumNotDiscovered; } 
                set { m_NumNotDiscovered = value; } 
            }
        }

        // structs for use in ComboBoxes
        private struct ResolutionComboBoxItemData
        {
            public CamRes Resolution;
            public string DisplayString;

            /// <summary>
            /// The combo box shows this text while the struct carries the value the entry stands
            /// for.
            /// </summary>
            public override string ToString()
            {
                return DisplayString;
            }
        }
        private struct FrameRateComboBoxItemData
        {
            public ushort FrameRateX10;
            public string DisplayString;

            public override string ToString()
            {
                return DisplayString;
            }
        }

        // enum
        private enum PersSubObj
        {
            WinLoc_X
            , WinLoc_Y
            , Visible
            , CustomColor
            , DisplayMotDetRects
        }

        private enum StorageChartIndex
        {
            Used,
            Available
        }

        public enum TabPageIndex
        {
            /// <summary>
            /// Starting at -1 makes the following members count up from 0, so Camera is 0, Alerts
            /// is 2 and Advanced is 4.
            /// </summary>
            Whoops = -1,
            Camera,
            Recording,
            Alerts,
            Online,
            Advanced
        }
        private delegate void Delegate_CamButton_UpdateToolTip_1(CCamera aCamera);
        private delegate void Delegate_CamButton_UpdateToolTip_2(sbyte s8CamNum);
        private delegate void Delegate_Cursor(System.Windows.Forms.Cursor c);
        private delegate void MyDelegate(TabPageIndex NewIndex);
        /// <summary>
        /// Fields in the order of the Win32 NMHDR notification header.
        /// </summary>
        private struct NMHDR
        {
            public System.IntPtr hwndFrom;
            public System.UIntPtr idFrom;
            public uint code;
        }
        private delegate void NullParameterDelegate();
    }
}
