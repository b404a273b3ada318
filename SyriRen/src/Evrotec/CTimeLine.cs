/*
 * Draws the search-mode timeline strip: one row per camera with its recorded segments on a time
 * grid, date and time labels above, and a red playback cursor. Every position rests on
 * m_s64ChartStartTime and m_s64_100NSPerPixel, which PixelPos2FileTime and FileTime2Pixel use to
 * convert between times and columns; ChangeChartZoom picks the scale from a twelve-step table and
 * SetChartStartTime snaps the start to whole pixels. Paint redraws the panel through
 * CreateGraphics, while scrolling BitBlts the reusable pixels and redraws only the uncovered
 * strip. The cursor moves by restoring the pixel column it covered before drawing elsewhere.
 * Camera-manager events, mouse drags, buttons and two timers all feed these same calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Interop;
using SyriRen.Utils;
using SyriRen.Evrotec;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Interop;
using System.Runtime.CompilerServices;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Lives as a non-top-level child form, since the constructor clears TopLevel.
    /// OnDvssModeChanged shows it when the main form enters search mode and hides it otherwise, and
    /// Panel_TimeLines_Paint draws nothing outside search mode.
    /// </summary>
    public class CTimeLine : Form
    {
        // 6/29/2013, I for one would like to see messages related to cursor/pixel updating
        private bool m_bWantCursorDebugMessages = false;
            
        /// <summary>
        /// Names written as the third field of each saved line. RestoreState reads lines by
        /// position and ignores this field, so SaveState and RestoreState must agree on the order
        /// of the writes; the order of this enum does not matter.
        /// </summary>
        private enum PersSubObj
        {
            WinLoc_X,
            WinLoc_Y,
            WinHeight,
            WinWidth,
            Visible,
            TimeLineLeftTime,
            CursorPixelOffset,  // obsolete
            ScaleFactorIndex
        }
        private enum ChartUpdateMode
        {
            FullRedraw,
            CursorRectOnly
        }
        private enum LedColors
        {
            Gray,
            Green,
            Red
        }
        /// <summary>
        /// Raised by the s64CursorTime setter each time the stored cursor time changes. The main
        /// form's calendar clamp has already been applied by then, so subscribers read the clamped
        /// value.
        /// </summary>
        public delegate void CursorTimeChangeEvent();
        public event CursorTimeChangeEvent OnCursorTimeChange;
        /// <summary>
        /// Raised when the cursor moves onto another local day. The setter raises it only while no
        /// timeline drag is held; otherwise bMouseDownOnTimeLines raises it once at release, so a
        /// drag across midnight produces a single notification.
        /// </summary>
        public delegate void CursorDateChangeEvent();
        public event CursorDateChangeEvent OnCursorDateChange;
        /// <summary>
        /// Signature Panel_TimeLines_RedrawRegion uses to re-post itself to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void Delegate_RedrawRegion(Rectangle redrawRegion);

        #region GDI objects - Pens, Brushes, and Fonts

        // Pens
        // 
        // Note that pens are not thread safe (used in different instances of DrawLine
        // from, from OnBmpReady in one instance and GUI_Update_Tick from in another at the same time).
        //
        private Pen m_BlackPen;
        /// <summary>
        /// The plain pen draws ordinary division lines, the hour pen draws hour lines and the
        /// midnight pen draws the line for hour 0. m_RedPen draws the cursor, and its colour is
        /// what the debug check in SaveColumnOfPixels compares against.
        /// </summary>
        private Pen m_Pen_PlainLine;
        private Pen m_Pen_HourLine;
        private Pen m_Pen_MidnightLine;
        private Pen m_GreenPen;
        private Pen m_RedPen;

        // fonts
        private Font m_Font_Larger;
        private Font m_Font_Smaller;

        // brushes used to draw activity lines
        private SolidBrush m_DateTimeTextBrush;
        /// <summary>
        /// There are three kinds of segment fill, each with a second shade. On a full redraw
        /// uploaded wins over protected, which wins over plain.
        /// </summary>
        private SolidBrush m_Brush_UnprotFile;
        private SolidBrush m_Brush_UnprotFile_Alt;
        private SolidBrush m_Brush_ProtFile;
        private SolidBrush m_Brush_ProtFile_Alt;
        private SolidBrush m_Brush_UploadedFile;
        private SolidBrush m_Brush_UploadedFile_Alt;

        private SolidBrush m_RedBrush;

        #endregion


        // so we can map our control to maintain later as needed
        private sbyte m_s8InstanceNum;

        // controls how things are saved 
        private PersObj m_PersObj;

        // the form's panel where we draw the timelines 
        private TimeLinePanel m_Panel_TimeLines; // double buffered, flicker free

        // width of our panel (applies only during paint event, do not maintain this value at other times)
        private long m_s64PanelWidth_100NS;

        // are we dragging the cursot with the mouse?  
        private bool m_bMouseDownOnTimeLines;
        /// <summary>
        /// True while a press that began above the first data row is held.
        /// Panel_TimeLines_MouseMove then drags the chart through time instead of moving the
        /// cursor; mouse up and mouse leave clear it.
        /// </summary>
        private bool m_bMouseDownInHeaderArea;
        /// <summary>
        /// Anchor X of the header drag. MouseMove moves it to the current X each time the chart
        /// scrolls, so the next 20-pixel threshold is measured from the last scroll, not from the
        /// original press.
        /// </summary>
        private int m_s32MouseDownInHeaderArea_X;

        /// <summary>
        /// Camera number found under the mouse by the last tooltip update, or -1 when the mouse was
        /// not over a camera row.
        /// </summary>
        private sbyte m_s8SelectedCamNum;
        /// <summary>
        /// RestoreState replaces a restored chart start that is earlier than m_s64MinLegalDate or
        /// later than m_s64MaxLegalDate with the current time. The upper bound is fixed at fourteen
        /// months after construction and is not recomputed later.
        /// </summary>
        private long m_s64MinLegalDate;  // only used in restore state
        private long m_s64MaxLegalDate; // only used in restore state

        // Our main timeline cursor position.
        private long m_s64CursorTime;

        // start and end of the cursor's day, for efficiency just updated wiht cursor position
        private long m_s64CursorDay_Start;
        private long m_s64CursorDay_End;

        // set to true at the end of Paint event, to indicate the cam manager is ready to move the cursor
        private bool m_bPaintCompleted;
                
        // assume 100 ns per vertical line
        private long m_s64100NsPerVLine;
        // chart the time of the last day change  -1= we haven't changed yet
        private long m_s64100NSPerVLine_Old;

        /// <summary>
        /// Label formats and the snap mode are chosen for each zoom step in ChangeChartZoom and
        /// handed to AnnotateLine for every grid label. The date format stays month-day.
        /// </summary>
        private TimeStampFormat m_Format_Time;
        private TimeStampFormat m_Format_Date;
        private TimeStampSnapTo m_Snap;

        // screen pixels between vertical lines, typically 100
        private int m_s32PixelsPerVLine;

        // screen pixels per hour, typically 72,000 assuming an hour vertical line gap, and num pixels equal to 100. 
        private int m_s32PixelsPerHour;
        /// <summary>
        /// Integer quotient of pixels per division by pixels per hour. It is 0 for zoom steps 0 to
        /// 8 (several divisions per hour), 1 at step 9, 2 at step 10 (60 / 30) and 4 at step 11 (60
        /// / 15). GetHourValueAndPixelX and ActivityChart_DrawGridLines branch on it.
        /// </summary>
        private int m_s32HoursPerVLine;

        // auto-generated tooltip for change by slider control
        private string m_str_SecondsPerDivision;

        // minutes per pixel, used for mouse coordinate updates
        private float m_fMinutesPerPixel;

        // 100 ns per chart pixel, for efficiency to avoid recalcs during redraws 
        private long m_s64_100NSPerPixel;

        // our panel width in pixels (only used during paint event).
        private int m_s32PanelWidth_Pixels;

        // right edge of our panel (only used during paint event).
        private int m_s32RightPixel;


        // Y values for the panels
        private int m_s32TimeLabels_Y;
        /// <summary>
        /// Fixed layout set in the constructor: date labels at y 3, time labels at 17, the first
        /// camera row line at 34, and rows every 21 pixels. Each segment bar is 13 pixels tall and
        /// starts 3 pixels below its row line. Grid lines run from the data-area top down to its
        /// bottom at 158.
        /// </summary>
        private int m_s32DateLabels_Y;
        private int m_s32FirstDataLine_Y;
        private int m_s32DataLineHeight;
        private int m_s32DataLineSpacing;
        private int m_s32DataArea_TopPixel;
        private int m_s32DataArea_BottomPixel;
        private int m_s32DataAreaHeight;
        private int m_s32TopGap;

        // Last cursor position on screen, in screen coordinates.  -1 means not set or not valid
        private int m_s32Cursor_X;

        // our time values
        private long m_s64ChartStartTime;
        /// <summary>
        /// Recomputed from the start time plus the panel width whenever the start changes, so it is
        /// the time of the column just past the right edge.
        /// </summary>
        private long m_s64ChartEndTime;

        // cached start and end time on last redraw, per-redraw, for convenience
        private long m_s64RedrawRect_StartTime;
        /// <summary>
        /// Filled by Panel_TimeLines_RedrawRegion before it calls
        /// ActivityChart_RenderActivityLines, which uses them to fetch only the segments inside the
        /// region being redrawn.
        /// </summary>
        private long m_s64RedrawRect_EndTime;

        // Cameras
        private Rectangle m_Rect_TimelinesPanel_CameraArea;
        /// <summary>
        /// With the constructor's values, camera 1's row starts at y 34, camera 2's at 55, and
        /// camera k's at 34 + 21 × (k − 1). GetCamNumUnderMouse and the segment renderer both index
        /// this array by camera number minus one.
        /// </summary>
        private int[] m_s32DataRow_Y;  // to be convenient, we'll keep a parallel list of all our screen lines

        // tooltips
        private ToolTip m_ToolTip;

        // UI panels for cameras
        private System.Windows.Forms.ImageList m_ImageList_LED_Images;

        // required by windows form designer
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The 40 ms GUI timer runs only while a button or edge-drag scroll is in progress. The 200
        /// ms playback timer runs only in search mode and copies the playback position into the
        /// cursor.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer_GUI_Update;
        private System.Windows.Forms.Timer m_Timer_PbTime_Update;

        #region left-clicking scroll arrows or scroll buttons

        // display chart
        private bool m_bScrollRight;
        /// <summary>
        /// The direction names follow the picture, not time. m_bScrollRight slides the picture
        /// right and so reveals earlier times; m_bScrollLeft slides it left toward later times.
        /// m_Timer_GUI_Update_Tick reads both flags on each tick.
        /// </summary>
        private bool m_bScrollLeft;

        // set to true if user drags cursor beyond edge of screen, in which case we want to restore (move) the cursor back
        // instead of just leaving it behind
        private bool m_bScrollCausedByMouseAtScreenEdge;

        #endregion

        #region Zoom and scale

        // the number of pixels we record and maintain for the chart, always matching the width of our
        // time panel. Keep these updated every time the time panel object's width changes.
        private long[] m_s64PanelWidths_100NS;   // our array of chart widths in 100 ns

        // total number of chart time widths possible
        private byte m_u8NumScaleFactors;

        // current index into chart width array, i.e. enum of current chart width 
        private byte m_u8ScaleFactorIndex;

        #endregion

        #region CAMERA UI - part on the grid

        // camera button panels
        private System.Windows.Forms.Panel m_Button_Cam1;
        /// <summary>
        /// The six buttons and six LEDs are paired by camera number through GetPBControlsForCamera.
        /// Each one carries its own CamButtonTagInfo holding that number, which the shared handlers
        /// read from the sender.
        /// </summary>
        private System.Windows.Forms.Panel m_Button_Cam2;
        private System.Windows.Forms.Panel m_Button_Cam3;
        private System.Windows.Forms.Panel m_Button_Cam4;
        private System.Windows.Forms.Panel m_Button_Cam5;
        private System.Windows.Forms.Panel m_Button_Cam6;

        // camera enable led panels  (actual led supplied by designer out of bitmaps)
        private System.Windows.Forms.Panel m_Led_CamEnabled_1;
        private System.Windows.Forms.Panel m_Led_CamEnabled_2;
        private System.Windows.Forms.Panel m_Led_CamEnabled_3;
        private System.Windows.Forms.Panel m_Led_CamEnabled_4;
        private System.Windows.Forms.Panel m_Led_CamEnabled_5;
        private System.Windows.Forms.Panel m_Led_CamEnabled_6;

        #endregion

        // number of clock miliseconds to grab enough extra bits to round up or round down to 
        // the nearest spoke on the timeline, when changing time scale of spoke difference.  
        private long m_s64RoundOffModulus;

        #region INSTANCE DATA
        /// <summary>
        /// Draggable knob of the zoom slider. ChangeChartZoom moves it to the x stored in
        /// m_SearchScaleIndicatorPositions for the current step, always at y 28.
        /// </summary>
        private System.Windows.Forms.Panel m_Panel_SearchScaleIndicator;
        /// <summary>
        /// X position of each zoom step's slider tick, spread evenly by the constructor. Both the
        /// knob drag and the tick-strip click snap to the nearest entry.
        /// </summary>
        private int[] m_SearchScaleIndicatorPositions;
        /// <summary>
        /// Set by a press on the knob and cleared on release. The knob's MouseMove does nothing
        /// unless it is set.
        /// </summary>
        private bool m_bMouseDownOnSearchScaleIndicator;
        /// <summary>
        /// Static background drawn at the origin at the start of every redraw. Under a clip, only
        /// the clipped part reaches the screen.
        /// </summary>
        private Bitmap m_Bitmap_PanelBkgd;
        private Bitmap m_Bitmap_SearchScaleIndicator_Blue;
        // used to draw cursor line on top of chart lines
        private Bitmap m_Bitmap_PixelsUnderCursor;

        // when m_Bitmap_PixelsUnderCursor is not null this is the X position at which those pixels were save from
        private int m_s32XValueForPixelsUnderCursor;
        /// <summary>
        /// Last mouse X handled by Panel_TimeLines_MouseMove, used to skip repeated moves to the
        /// same column. A value of -1 forces the next move to be processed, which is why MouseDown
        /// and SetChartStartTime reset it.
        /// </summary>
        private int m_s32MouseX_Old;
        /// <summary>
        /// Guards m_s32Cursor_X, m_Bitmap_PixelsUnderCursor and m_s32XValueForPixelsUnderCursor.
        /// Some paths nest it: UpdateRedCursorAndRedrawRegion holds it while calling
        /// RestorePixelsUnderCursor, which takes it again. C# locks are re-entrant on the same
        /// thread, so this nesting does not block.
        /// </summary>
        private object m_Lock_CursorVariables;
        /// <summary>
        /// Taken with Monitor.TryEnter in the playback timer tick, so a tick returns at once
        /// instead of waiting when another thread holds it.
        /// </summary>
        private object m_Lock_Timer_PbTime_Update_Tick = new object();
        #endregion

        // This next section sets up the quick ball control.  
        private System.Windows.Forms.Panel m_Panel_ScaleTicks;
        private string m_strPanel_TimeLines_NormalToolTip;

        #region scrolling

        /// <summary>
        /// Pixels moved per GUI-timer tick. The scroll buttons use 10; edge scrolling uses 2 to 80,
        /// chosen by SetScrollStepSize from how far past the edge the mouse is.
        /// </summary>
        private int m_s32ScrollSize_Pixels;
        
        #endregion

        /// <summary>
        /// Set only when this form itself paused forward playback at the start of a button scroll
        /// or a header drag. The matching mouse-up handlers clear it and restart playback.
        /// </summary>
        private bool m_bStartPlayOnMouseUp;
        
        /// <summary>
        /// Cursor date captured when a timeline press starts. The release compares the cursor's
        /// date against it to decide whether to raise OnCursorDateChange.
        /// </summary>
        private DateTime m_DateTimeAtMouseDown;

        // left clock label
        private Font m_Font; 
        /// <summary>
        /// Configured in CameraEnableLeds_Init: single line, vertically centred, and trimmed with
        /// an ellipsis when the camera name does not fit in front of its LED.
        /// </summary>
        private StringFormat m_StringFormat_CameraName = new StringFormat();

        /// <summary>
        /// Camera names use the enabled brush when the camera is enabled and not corrupt for
        /// playback, and the disabled brush otherwise.
        /// </summary>
        private Brush m_Brush_Enabled;
        private Brush m_Brush_Disabled;

        // 6/21/2010: because we get 'camera guide line lostt chain at x of 0' error message while performing camera integrity check
        // we want faster way to see if green LED is on...
        private bool[] m_bLedOn;
        /// <summary>
        /// Both arrays are one longer than the camera count, so a 1-based camera number indexes
        /// them directly. SetPlaybackEnabledLED writes them and m_Led_CamEnabled_Paint reads
        /// m_bLedOn.
        /// </summary>
        private bool[] m_bCamDefined;

        /// <summary>
        /// The LED images are copied once here and drawn unscaled at the panel origin on every LED
        /// paint.
        /// </summary>
        private Bitmap m_Bitmap_GreenLedOff = new Bitmap(MyBitmaps.GreenLedOff);
        private Bitmap m_Bitmap_GreenLedOn = new Bitmap(MyBitmaps.GreenLedOn);

        private Point m_PointZero = new Point(0,0);

        /// <summary>
        /// Builds the drawing objects, the fixed layout and the zoom table, then calls
        /// ChangeChartZoom. The order matters: ChangeChartZoom reads the panel width, the width
        /// table, the slider positions and the date format, so all of them must be set first.
        /// </summary>
        public CTimeLine()
        {

            #region SPLASH SCREEN

            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Properties.Resources.SplashScreenMsg_InitTimeline);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }

            #endregion // SPLASH SCREEN

            // required designer variable
            InitializeComponent();

            // Turns off automatic scaling so the form is not resized away from the hard-coded
            // pixel coordinates used throughout the drawing code.
            this.AutoScaleMode = AutoScaleMode.None;

            // Identifies this form in the first field of every line SaveState writes.
            m_PersObj = PersObj.Timeline;

            // pens
            m_Pen_PlainLine = new Pen(Color.FromArgb(255, 128, 128, 128), 1.0f);
            m_Pen_HourLine = new Pen(Color.FromArgb(255, 51, 51, 51), 1.0f);
            m_Pen_MidnightLine = new Pen(Color.FromArgb(255, 0, 0, 255), 1.0f);
            m_BlackPen = new Pen(Color.Black, 1.0f);
            m_GreenPen = new Pen(Color.Green, 1.0f);
            m_RedPen = new Pen(Color.FromArgb(250,0,0));

            // text brushes
            m_DateTimeTextBrush = new System.Drawing.SolidBrush(Color.FromArgb(51, 51, 51));

            // fonts
            m_Font_Larger = new System.Drawing.Font("Tahoma", 11.0f, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            m_Font_Smaller = new System.Drawing.Font("Tahoma", 10.0f, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));

            // vertical file data line brushes color alternating
            m_Brush_UnprotFile = new SolidBrush(Color.FromArgb(0, 163, 144));
            m_Brush_UnprotFile_Alt = new SolidBrush(Color.FromArgb(0, 138, 123));

            m_Brush_ProtFile = new SolidBrush(Color.Firebrick);
            m_Brush_ProtFile_Alt = new SolidBrush(Color.DarkRed);

            m_Brush_UploadedFile = new SolidBrush(Color.CornflowerBlue);
            m_Brush_UploadedFile_Alt = new SolidBrush(Color.SkyBlue);
            
            m_RedBrush = new SolidBrush(Color.Red);

            // Start with invalid values
            m_s64CursorDay_Start = -1;
            m_s64CursorDay_End = -1;

            // true after first Paint event - before this false, we must ignore cursor updates and just save the offset
            m_bPaintCompleted = false;

            // Must exist before any redraw or cursor update can run, since both lock it.
            m_Lock_CursorVariables = new object();

            // init camera enable and button controls
            CameraEnableLeds_Init();

            // A non-top-level form can be placed inside another form like an ordinary control.
            TopLevel = false;

            m_Bitmap_PanelBkgd = new System.Drawing.Bitmap(MyBitmaps.TimeLineDataPanel);

            // this is just to validate set and restored date-time below
            m_s64MinLegalDate = new DateTime(2004, 1, 1).ToFileTime();
            m_s64MaxLegalDate = DateTime.Now.AddMonths(14).ToFileTime();

            m_s8InstanceNum = 1;
            m_bMouseDownOnTimeLines = false;
            m_bMouseDownInHeaderArea = false;

            m_bStartPlayOnMouseUp = false;

            // Y-Values of the spoke lines - must be < 128 for background paint
            m_s32DateLabels_Y = 3;
            m_s32TimeLabels_Y = 17;
            m_s32DataArea_TopPixel = 34;  // this is the y of the first line we draw in the data area
            m_s32FirstDataLine_Y = 34;
            m_s32DataLineSpacing = 21;
            m_s32TopGap = 3;

            m_s32DataLineHeight = 13;
            // The data area's bottom edge lies 124 pixels below its top. Grid lines and the cursor
            // are drawn between these two rows.
            m_s32DataArea_BottomPixel = m_s32DataArea_TopPixel + 124;
            m_s32DataAreaHeight = m_s32DataArea_BottomPixel - m_s32DataArea_TopPixel;

            // the entire chart panel
            m_s32PanelWidth_Pixels = m_Panel_TimeLines.Width;
            m_s32RightPixel = m_s32PanelWidth_Pixels - 1;  //we use this in repeated calculations, must normalize first

			// The chart start and the per-pixel duration are both still zero here, so this stores
			// zero. The cursor gets its real value from the later zoom, restore and playback
			// updates.
			m_s64CursorTime = PixelPos2FileTime(m_Panel_TimeLines.Width/2);

            // vertical pixel spacing per camera for SEARCH
            m_s32DataRow_Y = new int[C.s8MaxSyriRenCams];

            // Rows are laid out top down from the first data line, 21 pixels apart: 34, 55, 76 and
            // so on.
            int y = m_s32FirstDataLine_Y;
            for (int cam = 0; cam < C.s8MaxSyriRenCams; cam++)
            {
                m_s32DataRow_Y[cam] = y;
                y += m_s32DataLineSpacing;
            }

            // Its width marks where the uncovered strip begins when the chart scrolls toward later
            // times.
            m_Rect_TimelinesPanel_CameraArea = new Rectangle(0, m_s32DataArea_TopPixel, m_Panel_TimeLines.Width, m_s32DataAreaHeight);

            #region Scrolling data and repeats

            m_bScrollRight = false;
            m_bScrollLeft = false;
            m_bScrollCausedByMouseAtScreenEdge = false;

            // Both timers start disabled. Scroll requests enable the GUI timer, and entering
            // search mode enables the playback timer.
            m_Timer_GUI_Update.Enabled = false;
            m_Timer_GUI_Update.Interval = 40;

            m_Timer_PbTime_Update.Enabled = false;
            m_Timer_PbTime_Update.Interval = 200;

            #endregion

            #region Initialize ZOOM and SCALE data

            // our array scale widths consist of 12 elements.
            // define our canned list of chart widths, stepped from 1/20 second per pixel up to 4 minutes per pixel
            m_u8NumScaleFactors = 12;

            m_s64PanelWidths_100NS = new long[m_u8NumScaleFactors];

            int u8Index = 0;	// from 0 to 11, be careful of insertions in the midst of this list and changes, and reordering!

            // Each entry is the panel width times a per-pixel duration, so dividing by that same
            // width in ChangeChartZoom gives back exactly that duration. Index 0 is a twentieth of
            // a second per pixel, index 4 one second and index 11 two hundred forty seconds. The
            // entries are fixed to the panel width at construction.
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second / 20;

            // next             step 10 sec vs. 5 sec, due per our algorythm, which derives the alternate marker (hour vs. minute) based on even multiple of minutes (i.e. 0, 10, 20, 30...).  
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second / 10;

            // next 
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second / 5;

            // next 
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second / 2;

            // next
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second;

            // next (2 min)
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 2;

            // next (5 min)
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 5;
            
            // next
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 10;

            // next
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 20;

            // next - set to 1 hour window right up to column before hour format, and as vert lines change to 1 per minute, and we mnin rounding down to 
            // drop any remainder minutes
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 60;

            // next
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 120; //let's have 2 hours now

            // next
            m_s64PanelWidths_100NS[u8Index++] = m_s32PanelWidth_Pixels * C.s64_100NS_Per_Second * 240; // let's have 4 hours

             m_bMouseDownOnSearchScaleIndicator = false;
             m_SearchScaleIndicatorPositions = new int[m_u8NumScaleFactors];

             // Slider ticks run from x 6 toward 97 in eleven equal gaps of about 8.27 pixels,
             // truncated to whole pixels: step 0 at 6, step 1 at 14, step 2 at 22 and step 4 at
             // 39.
             float leftPos = 6.0f;
             float rightPos = 97.0f;
             float w = (rightPos - leftPos) / (m_u8NumScaleFactors-1);

             for (int i = 0; i < m_u8NumScaleFactors; i++)
             {
                 m_SearchScaleIndicatorPositions[i] = (int)(leftPos + i * w);
             }
            #endregion // Initialize ZOOM and SCALE data
             // Set the date format to month day, as it is the default 
            m_Format_Date = TimeStampFormat.MD;
            // Set the initial scale factor to the maximum.
            ChangeChartZoom(u8MaxScaleFactor, false, false);

            // -1 marks that no division width has been recorded yet.
            m_s64100NSPerVLine_Old = -1;

            // more data
            m_strPanel_TimeLines_NormalToolTip = "";

            #region Scale / Zoom to indicator - mouse over updates
            // No pixel column has been saved under a cursor yet; the first cursor draw saves one.
            m_Bitmap_PixelsUnderCursor = null;
            m_s32XValueForPixelsUnderCursor = -1;

            m_Bitmap_SearchScaleIndicator_Blue = new System.Drawing.Bitmap(MyBitmaps.SearchScaleIndicator);
            // The knob's window region is built from its blue bitmap, which is also its background
            // image.
            CBitmapRegion.CreateControlRegion(m_Panel_SearchScaleIndicator, m_Bitmap_SearchScaleIndicator_Blue);
            m_Panel_SearchScaleIndicator.BackgroundImage = m_Bitmap_SearchScaleIndicator_Blue;
            m_s32Cursor_X = -1;
 
            #endregion

            #region Events Subscriptions to Other Objects

            // Subscriptions go through the global main form and camera manager. Whichever of the
            // two is still null at construction is skipped.
            RegisterForEvents();

            #endregion

            #region Camera button refresh
            // Buttons and LEDs get separate tag objects with the same camera number, so each
            // control keeps its own mouse-inside flag for the hover frame.
            m_Button_Cam1.Tag = new CamButtonTagInfo(1);
            m_Button_Cam2.Tag = new CamButtonTagInfo(2);
            m_Button_Cam3.Tag = new CamButtonTagInfo(3);
            m_Button_Cam4.Tag = new CamButtonTagInfo(4);
            m_Button_Cam5.Tag = new CamButtonTagInfo(5);
            m_Button_Cam6.Tag = new CamButtonTagInfo(6);

            m_Led_CamEnabled_1.Tag = new CamButtonTagInfo(1);
            m_Led_CamEnabled_2.Tag = new CamButtonTagInfo(2);
            m_Led_CamEnabled_3.Tag = new CamButtonTagInfo(3);
            m_Led_CamEnabled_4.Tag = new CamButtonTagInfo(4);
            m_Led_CamEnabled_5.Tag = new CamButtonTagInfo(5);
            m_Led_CamEnabled_6.Tag = new CamButtonTagInfo(6);
            #endregion
         }

        #region Register to Events Owned by Other Objects

        private void RegisterForEvents()
        {
            if (G.MainForm != null) G.MainForm.OnDvssModeChanged_Phase1 += new CMainForm.ModeChangeEvent_Phase1(OnDvssModeChanged);
            if (G.CameraMgr != null)
            {
                G.CameraMgr.OnAnyCameraNewSegmentCreated += new CCameraMgr.AnyCameraNewSegmentCreatedEvent(OnNewSegmentCreated);
                G.CameraMgr.OnAnyCameraNameChanged += new CCameraMgr.AnyCameraNameChangedEvent(OnAnyCameraNameChanged);
                G.CameraMgr.OnAnyCameraNumberChanged += new CCameraMgr.AnyCameraNumberChangedEvent(OnAnyCameraNumberChanged);
                G.CameraMgr.OnAnyCameraEnabledSearchChanged += new CCameraMgr.AnyCameraEnabledSearchChangedEvent(OnAnyCameraEnabledSearchChanged);
                G.CameraMgr.OnAnySegmentProtectedStatusChanged += new CCameraMgr.AnySegmentProtectedStatusChangedEvent(CameraMgr_OnAnySegmentProtectedStatusChanged);
                G.CameraMgr.OnAnySegmentUploadedStatusChanged += new CCameraMgr.AnySegmentUploadedStatusChangedEvent(CameraMgr_OnAnySegmentUploadedStatusChanged);
                G.CameraMgr.OnAnySegmentDeleting += new CCameraMgr.AnySegmentDeletingEvent(CameraMgr_OnAnySegmentDeleting);
                G.CameraMgr.OnAnySegmentDeleted += new CCameraMgr.AnySegmentDeletedEvent(CameraMgr_OnAnySegmentDeleted);
                G.CameraMgr.OnAnyCameraRemoved += new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
                G.CameraMgr.OnCameraObjectCreated += CameraMgr_OnCameraObjectCreated;
            }
        }

        /// <summary>
        /// When the camera manager creates a camera object, repaints that camera's button, sets its
        /// LED, and subscribes to its segment-index rebuild so the chart repaints after a rebuild.
        /// CameraMgr_OnAnyCameraRemoved drops that subscription.
        /// </summary>
        private void CameraMgr_OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            CCamera figCam = e.Camera;
            if (figCam != null)
            {
                Panel panel = GetButtonForCameraNumber(figCam.s8CameraNumber);
                if (panel != null)
                {
                    panel.Invalidate();
                }

                // The new camera counts as defined and not corrupted, so only its playback-enabled
                // flag decides the LED.
                SetPlaybackEnabledLED(figCam.s8CameraNumber, figCam.bEnabled_Playback, false, true);

                figCam.VideoSegments.Rebuilt += VideoSegments_Rebuilt;
            }
            // Repaints the chart only while search mode is showing it.
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                m_Panel_TimeLines.Invalidate();
            }
        }

        /// <summary>
        /// A rebuilt index can change every bar of that camera, so the whole chart is invalidated
        /// rather than one row.
        /// </summary>
        private void VideoSegments_Rebuilt(object sender, RecordedVideo.VideoSegmentsIndexRebuiltEventArgs e)
        {
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                m_Panel_TimeLines.Invalidate();
            }
        }


        /// <summary>
        /// Unsubscribes the removed camera's rebuild handler before refreshing the LEDs, so that
        /// camera's later rebuilds no longer trigger repaints.
        /// </summary>
        private void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
        {
            if (e.aCamera != null)
            {
                e.aCamera.VideoSegments.Rebuilt -= VideoSegments_Rebuilt;
            }
            
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                UpdatePlaybackEnabledLED_All();
                m_Panel_TimeLines.Invalidate();
            }
        }

        /// <summary>
        /// Maps camera numbers 1 to 6 to their name buttons. Any other number gives null, which the
        /// caller checks.
        /// </summary>
        private Panel GetButtonForCameraNumber(sbyte camNum)
        {
            switch (camNum)
            {
                case 1:
                    return m_Button_Cam1;
                case 2:
                    return m_Button_Cam2;
                case 3:
                    return m_Button_Cam3;
                case 4:
                    return m_Button_Cam4;
                case 5:
                    return m_Button_Cam5;
                case 6:
                    return m_Button_Cam6;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs before a segment is deleted. When the doomed segment is the one its camera is
        /// playing and playback is running forward, all cameras are stopped first.
        /// </summary>
        private void CameraMgr_OnAnySegmentDeleting(object sender, RecordedVideo.VideoSegmentCancelEventArgs e)
        {
            RecordedVideo.VideoSegmentsIndex index = (RecordedVideo.VideoSegmentsIndex)sender;
            if (e.Segment == index.Camera.PlaybackSegment && G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd)
            {
                //We seem to need to stop playback before rebuilding the DirectX chain
                G.CameraMgr.Playback_StopAllCameras();
            }
        }

        /// <summary>
        /// Skips the repaint when the deleted segment lies entirely outside the visible time range.
        /// </summary>
        private void CameraMgr_OnAnySegmentDeleted(object sender, RecordedVideo.VideoSegmentEventArgs e)
        {
            if (IsVisibleOnTimeLine(e.Segment))
            {
                m_Panel_TimeLines.Invalidate();
            }
        }

        /// <summary>
        /// Inclusive overlap test against the visible range. A segment ending exactly at the chart
        /// start, or starting exactly at the chart end, still counts as visible; null counts as not
        /// visible.
        /// </summary>
        public bool IsVisibleOnTimeLine(RecordedVideo.VideoSegment segment)
        {
            if (segment == null || segment.EndFileTime < m_s64ChartStartTime || segment.StartFileTime > m_s64ChartEndTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invalidates regardless of mode; Panel_TimeLines_Paint itself returns early outside
        /// search mode.
        /// </summary>
        private void CameraMgr_OnAnySegmentProtectedStatusChanged(object sender, RecordedVideo.VideoSegmentEventArgs e)
        {
            // Even if the segment is on a different row it can still cause a row shift
            m_Panel_TimeLines.Invalidate();
        }

        private void CameraMgr_OnAnySegmentUploadedStatusChanged(object sender, RecordedVideo.VideoSegmentEventArgs e)
        {
            // Even if the segment is on a different row it can still cause a row shift
            m_Panel_TimeLines.Invalidate();
        }

        // this is called when mode changed FROM the form, not to, because we don't know if we'll
        // be the current mode or not in truth if we initiated the change.
        public void OnDvssModeChanged(DvssModes NewMode)
        {
            // When raised on another thread, the call is re-posted to the UI thread through a
            // Phase2 delegate with the same signature, and this invocation returns at once.
            if (this.InvokeRequired == true)
            {
                // avoid crossthread calls
                CMainForm.ModeChangeEvent_Phase2 aDelegate = new CMainForm.ModeChangeEvent_Phase2(OnDvssModeChanged);
                Object[] args = { NewMode};
                this.BeginInvoke(aDelegate, args);
                return;
            }

            // Entering search mode shows the strip, refreshes every LED from the cameras and
            // starts the 200 ms playback-position timer.
            if (NewMode == DvssModes.Search)
            {
                // show the form
                Show();
                BringToFront();
                UpdatePlaybackEnabledLED_All();
                m_Timer_PbTime_Update.Enabled = true;
            }
            else
            {
                // Leaving search mode stops the timer before hiding and clears all cursor
                // bookkeeping. Nothing is drawn directly until the next full paint sets
                // m_bPaintCompleted again.
                m_Timer_PbTime_Update.Enabled = false;
                Hide();
                m_bPaintCompleted = false;
                m_Bitmap_PixelsUnderCursor = null;
                m_s32XValueForPixelsUnderCursor = -1;
                m_s32MouseX_Old = -1;
                m_s32Cursor_X = -1;
            }
        }
        
        

        // someone renamed a camera
        private void OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e)
        {
            // Camera events can arrive on another thread, so this handler re-posts itself to the
            // UI thread before touching any control.
            if (this.InvokeRequired)
            {
                CCameraMgr.AnyCameraNameChangedEvent fcn = new CCameraMgr.AnyCameraNameChangedEvent(OnAnyCameraNameChanged);
                object[] args = {sender, e};
                this.BeginInvoke(fcn, args);
                return;
            }

            // Only the renamed camera's button is invalidated; its paint handler reads the new
            // name.
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                CCamera figCam = (CCamera)sender;
                CameraButton_Refresh(figCam.s8CameraNumber);
            }
        }

        private void OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (this.InvokeRequired)
            {
                CCameraMgr.AnyCameraNumberChangedEvent fcn = new CCameraMgr.AnyCameraNumberChangedEvent(OnAnyCameraNumberChanged);
                object[] args = {sender, e};
                this.BeginInvoke(fcn, args);
                return;
            }

            // A number change can swap cameras between rows. So every button and the whole chart
            // are repainted, and forward playback is restarted with the new order.
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                for (sbyte cam = 1; cam <= C.s8MaxSyriRenCams; cam++)
                {
                    CameraButton_Refresh(cam);
                }
                // invalidate the action area in case we swapped colors/camera order
                m_Panel_TimeLines.Invalidate();

                // Causes the video in the camera window to be updated to the new playback time with the new camera order
                CDxCam.IncrementOneFrameToUpdateOverlay();
                if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd)
                {
                    G.CameraMgr.Playback_PlayAllCameras();
                }
            }
        }

        private void OnAnyCameraEnabledSearchChanged(object sender, CCamera.CameraEventArgs e)
        {
            // Unlike the name and number handlers, this one does not marshal;
            // SetPlaybackEnabledLED re-posts itself to the UI thread when needed.
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                CCamera figCam = (CCamera)sender;
                if (figCam != null)
                {
                    bool bChainCorrupted = false;

                    // update the LED, link corrupt, and found state, but for efficiency don't invalidate now, it is done just below anyway
                    SetPlaybackEnabledLED(figCam.s8CameraNumber, figCam.bEnabled_Playback, bChainCorrupted, true);
                }
                // invalidate our panels
                m_Panel_TimeLines.Invalidate();
            }
        }

        /// <summary>
        /// Repaints only when the new segment overlaps the visible range, as decided by
        /// IsVisibleOnTimeLine.
        /// </summary>
        private void OnNewSegmentCreated(object sender, CCamera.CameraEventArgs e)
        {
            if (IsVisibleOnTimeLine(e.NewSegment))
            {
                m_Panel_TimeLines.Invalidate();
            }
        }

        #endregion

        #region Save & restore state functions
        /// <summary>
        /// Writes seven "object:instance:field:value" lines in invariant culture, then a "/" line;
        /// for example "Timeline:1:ScaleFactorIndex:11". RestoreState reads them back strictly in
        /// this order, so adding or reordering a line here needs the same change there.
        /// </summary>
        public void SaveState(StreamWriter sw)
        {
            string sVal;

            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.WinLoc_X, Location.X);
            sw.WriteLine(sVal);

            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.WinLoc_Y, Location.Y);
            sw.WriteLine(sVal);

            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.WinWidth, Width);
            sw.WriteLine(sVal);

            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.WinHeight, Height);
            sw.WriteLine(sVal);

            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.TimeLineLeftTime, m_s64ChartStartTime);
            sw.WriteLine(sVal);

            // the cursor time is written in the slot of the old cursor pixel offset
            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.CursorPixelOffset, m_s64CursorTime);
            sw.WriteLine(sVal);
            
            sVal = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, m_s8InstanceNum, PersSubObj.ScaleFactorIndex, m_u8ScaleFactorIndex);
            sw.WriteLine(sVal);

            // The "/" line ends this form's block in the save stream.
            sw.WriteLine("/");
        }

        /// <summary>
        /// Reads the seven lines SaveState writes, in the same order; the four window lines are
        /// consumed to reach the ones that matter. A value that fails to parse keeps its default:
        /// now for the chart start, the current cursor for the cursor time, and step 11 for the
        /// zoom.
        /// </summary>
        public void RestoreState(StreamReader sr)
        {
            string PersObjReadIn;
            string InstanceReadIn;
            string SubObjReadIn;
            string ValueReadIn;

            // we used to restore window position and visibility variables here, but that is now, as of 2.2.291.295 only done
            // upon start up instantiation of the main form, as there it our goal is to get our window in the same position it was last 
            // even after we hide it
            #region read dummies for previously deprecated window position and visibility variables
            // "TimeLine:1:WinLoc_X:0"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                int x;
                try
                {
                    x = Convert.ToInt32(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            // "TimeLine:1:WinLoc_Y:0"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                int y;
                try
                {
                    y = Convert.ToInt32(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            // "TimeLine:1:WinWidth:0"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                int w;
                try
                {
                    w = Convert.ToInt32(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            // "TimeLine:1:WinHeight:0"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                int h;
                try
                {
                    h = Convert.ToInt32(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            #endregion

            // "TimeLine:1:LeftTime:0"
            long s64NewChartStartTime = DateTime.Now.ToFileTime();

            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                try
                {
                    s64NewChartStartTime = Convert.ToInt64(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            // A chart start outside the legal window falls back to now; SetChartStartTime later
            // rounds it to a whole pixel.
            if (s64NewChartStartTime < m_s64MinLegalDate) s64NewChartStartTime = DateTime.Now.ToFileTime();
            if (s64NewChartStartTime > m_s64MaxLegalDate) s64NewChartStartTime = DateTime.Now.ToFileTime();

            // "TimeLine:1:CursorTime:Long"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                try
                {
                    // Assigned through the property so cursor-change and day-change subscribers
                    // hear about the restored time.
                    s64CursorTime = Convert.ToInt64(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            // Zoom is applied before the chart start because SetChartStartTime rounds to the
            // round-off modulus of the current step. ChangeChartZoom clamps an index above the
            // maximum.
            byte u8RestoredScaleFactorIndex = 11;   //since ver. 2.2.428.331, 11 changed for ver. 2.4.861.839

            // "TimeLine:1:TimeSpanIndex:0"
            if (CPers.GetParamsFromNextLine(sr, out PersObjReadIn, out InstanceReadIn, out SubObjReadIn, out ValueReadIn))
            {
                try
                {
                    u8RestoredScaleFactorIndex = Convert.ToByte(ValueReadIn, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            // set the zoom width index and header format (time vs. date) appropriately

            ChangeChartZoom(u8RestoredScaleFactorIndex, false, false);

            // set the initial chart start time as restored in data file, ensuring we are aligned properly to the 24 hour clock
            SetChartStartTime(s64NewChartStartTime);
        }

        #endregion

        #region Destructor 

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. It owns the tooltip, the image list
            // and both timers created in InitializeComponent.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Form load

        private void CTimeLine_Load(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Highest valid zoom index, 11 with the twelve-step table. Larger indexes passed to
        /// ChangeChartZoom are clamped to it.
        /// </summary>
        public byte u8MaxScaleFactor
        {
            get
            {
                return (byte)(m_u8NumScaleFactors-1);
            }
        }

        #region Multi-instance properties, fields and functions

        // 5/10/2010 to address mulli-monitor issue with CTimeLine moving from one monitor to other that belongs, now 
        // we save when we get new cursor time, if cursor moved, so we can put it into the window title
        public long s64CursorTime
        {
            get { return m_s64CursorTime; }
            set
            {
                // An unchanged value does nothing, so repeated updates with the same time raise no
                // events.
                if (value != m_s64CursorTime)
                {
                    m_s64CursorTime = value;

                    // The main form may adjust the stored value through the ref argument before
                    // subscribers are told.
                    G.MainForm.Playback_EnsureValidFileTimeForCalendar(ref m_s64CursorTime);

                    // if this is a new value and our own delagage is not NULL, 
                    if (OnCursorTimeChange != null)
                    {
                        OnCursorTimeChange();
                    }

                    // Keep m_Calendar up to date
                    if (m_s64CursorTime < m_s64CursorDay_Start || m_s64CursorTime > m_s64CursorDay_End)
                    {
                        // can't use CTimeStamp(s64) constructor, as it is "local" 
                        DateTime dtCursor = DateTime.FromFileTime(m_s64CursorTime);
                        // The day start is local midnight and the day end is 23:59:59.999 of the
                        // same local date, both stored as file times. Later changes that stay
                        // within these bounds skip this block.
                        DateTime dtDayStart = new DateTime(dtCursor.Year, dtCursor.Month, dtCursor.Day);
                        DateTime dtDayEnd = new DateTime(dtCursor.Year, dtCursor.Month, dtCursor.Day, 23, 59, 59, 999);
                        m_s64CursorDay_Start = dtDayStart.ToFileTime();

                        m_s64CursorDay_End = dtDayEnd.ToFileTime();

                        // We don't want to snap the calendar option until the end of a user's drag drop action. In search mode it
                        // will call us back again. An alternative supposted by the user cooperation model would
                        // have us check here to see if we are in search mode, but for efficiency I don't wort do
                        // that or a member variable for it.  The worst case would be if we are in LIVE or Playback
                        // w/o search, and don't call our callback when the day does gets changed.  We'll check it for that anyway,
                        // if we are not set and the subscriber callback by another window is not null, call it.

                        if (OnCursorDateChange != null && m_bMouseDownOnTimeLines == false)
                        {
                            OnCursorDateChange();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write-only flag wrapper. Setting it true records the cursor's date; setting it back to
        /// false raises OnCursorDateChange if the cursor now sits on a different day. Setting the
        /// value it already has does nothing.
        /// </summary>
        private bool bMouseDownOnTimeLines
        {
            set
            {
                if (m_bMouseDownOnTimeLines != value)
                {
                    m_bMouseDownOnTimeLines = value;
                    {
                        if (value)
                        {
                            m_DateTimeAtMouseDown = DateTime.FromFileTime(m_s64CursorTime);
                        }
                        else
                        {
                            // on the trailing edge of mouse up we want to check to see if we moved 
                            // to a new day, as set initially by  constructor, and update linked window to match
                            DateTime dtNewTime = DateTime.FromFileTime(m_s64CursorTime);
                            // Day of year and year are compared together, so moving to the same
                            // day of year in another year still counts as a new day.
                            if (dtNewTime.DayOfYear != m_DateTimeAtMouseDown.DayOfYear ||
                                dtNewTime.Year != m_DateTimeAtMouseDown.Year)
                            {
                                // if this is a new value and our own delagage is not NULL, 
                                if (OnCursorDateChange != null)
                                {
                                    OnCursorDateChange();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        // Here we draw all the stuff that goes into the top time panel chart, the data lines, the static background, the timeline

        private void Panel_TimeLines_Paint(object sender, PaintEventArgs e)
        {
            // Outside search mode nothing is drawn, and m_bPaintCompleted keeps its value.
            if (G.MainForm.DvssMode != DvssModes.Search) return;

            // 6/28/2013 redraw invalidates our cursor pixel data, so on ANY rdedraw we start fresh
            // with nulls and -1.
            lock (m_Lock_CursorVariables)
            {
                // The whole panel is about to be painted over the old cursor, so any saved column
                // is stale. Resetting m_s32Cursor_X to -1 lets the redraw draw the cursor afresh.
                m_s32Cursor_X = -1;
                if (m_Bitmap_PixelsUnderCursor != null) m_Bitmap_PixelsUnderCursor.Dispose();
                m_Bitmap_PixelsUnderCursor = null;
                m_s32XValueForPixelsUnderCursor = -1;
            }
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_Paint called"), false);
            }

            // Redraws the full client rectangle, so no clip is set and segment shades are
            // reassigned.
            Panel_TimeLines_RedrawRegion(m_Panel_TimeLines.ClientRectangle);
            
            // 6/30/2013, at the end of redraw we are ready to accept cursor updates
            m_bPaintCompleted = true;

            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_Paint completed"), false);
            }
        }

        /// <summary>
        /// Lets other windows request a full repaint of the chart.
        /// </summary>
        public void InvalidateTimelines()
        {
            m_Panel_TimeLines.Invalidate();
        }
        
        /// <summary>
        /// Changes the zoom step, either to an explicit index (clamped to the maximum) or one step
        /// up or down when a bump flag is set, in which case the index argument is ignored. It
        /// recomputes every per-scale field, re-anchors the chart so the cursor keeps its column,
        /// and repaints. Nothing happens when the step stays the same.
        /// </summary>
        public void ChangeChartZoom(byte u8NewScaleFactorIndex, bool bBumpUp, bool bBumpDown)
        {
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ChangeChartZoom called"), false);
            }
            // The old step is kept to detect a no-op. The cursor's column is measured next, still
            // at the old scale, before any per-scale field changes.
            byte u8OldScaleFactorIndex = m_u8ScaleFactorIndex;

            if (u8NewScaleFactorIndex > u8MaxScaleFactor)
            {
                u8NewScaleFactorIndex = u8MaxScaleFactor;
            }
            long s64ChartStartTime = 0;


            // pixel position of the cursor at the old scale, kept at the same position on the new scale
            int s32TempPixelX = FileTime2Pixel(m_s64CursorTime);

            // update our window size, cache the width in 100 ns for convenience, as it is referenced repeatedly through the code.
            if (bBumpUp)
            {
                // Bumping up widens the visible span (more time per pixel) and stops at the
                // maximum step. Bumping down narrows it and stops at step 0.
                if (m_u8ScaleFactorIndex < u8MaxScaleFactor) m_u8ScaleFactorIndex++;
            }
            else if (bBumpDown)
            {
                if (m_u8ScaleFactorIndex > 0) m_u8ScaleFactorIndex--;
            }

            else
            {
                m_u8ScaleFactorIndex = u8NewScaleFactorIndex;
            }

            //optimize - avoid repaint if not necessary u8NewScaleFactor unchanged
            if (u8OldScaleFactorIndex == m_u8ScaleFactorIndex)
            {
                // Returning here also skips the cursor re-sync and the repaint below.
                return;
            }

            // 6/22/2010 added snap slider indicater to time selected
            m_Panel_SearchScaleIndicator.Location = new Point(m_SearchScaleIndicatorPositions[m_u8ScaleFactorIndex], 28);

            // Dividing the table entry by the same width it was built from gives back the step's
            // exact per-pixel duration, for example one second's worth of 100 ns units at step 4.
            m_s64PanelWidth_100NS = m_s64PanelWidths_100NS[m_u8ScaleFactorIndex];
            // caluclate number of ticks needed to match the current window size and time frame.
            m_s64_100NSPerPixel = m_s64PanelWidth_100NS / m_s32PanelWidth_Pixels;

            long fileTimeForMinutesPerPixel = m_s64_100NSPerPixel;

            // At step 9 one pixel covers 60 seconds, so this is 1.0. At step 0 it is a twentieth
            // of a second, about 0.00083 minutes.
            m_fMinutesPerPixel = (float)fileTimeForMinutesPerPixel/(float)C.s64_100NS_Per_Minute;
            string strTempSliderToolTip;
            // In every case the round-off modulus equals the step's per-pixel duration.
            // SetChartStartTime therefore snaps the start to a whole number of pixels, so any
            // scroll shifts every time by whole columns and BitBlt'd pixels stay valid. Pixels per
            // hour is 3600 divided by the seconds per pixel, for example 60 at step 9 and 180 at
            // step 8.
            switch (m_u8ScaleFactorIndex)
            {
                case 0:
                    // the rounding off scheme:
                    // 1 convert ns to seconds by dividing by C.s64_100NS_Per_Second
                    // 2 divide by the desired time divisor
                    // 3 round up this whole number result (using the standard math round)
                    // 4 multiple back (if needed) back to nanoseconds by multiplying by C.s64_100NS_Per_Second.
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second / 20;
                    m_s32PixelsPerVLine = 100;
                    m_s32PixelsPerHour = 72000;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.Five_Seconds;
                    break;
                case 1:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second / 10;
                    m_s32PixelsPerVLine = 100;
                    m_s32PixelsPerHour = 36000;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.Ten_Seconds;
                    break;
                case 2:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second / 5;
                    m_s32PixelsPerVLine = 75;
                    m_s32PixelsPerHour = 18000;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.Fifteen_Seconds;
                    break;
                case 3:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second / 2;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 7200;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.Thirty_Seconds;
                    break;
                case 4:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 3600;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.One_Minute;
                    break;
                case 5:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 2;
                    m_s32PixelsPerVLine = 60;
                    // this is how pixels between vertical lines
                    m_s32PixelsPerHour = 1800;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.One_Minute;
                    break;
                case 6:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 5;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 720;
                    m_Format_Time = TimeStampFormat.HMS;
                    m_Snap = TimeStampSnapTo.One_Minute;
                    break;
                case 7:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 10;
                    m_s32PixelsPerVLine = 60;
                    // this is how pixels between vertical lines
                    m_s32PixelsPerHour = 360;
                    m_Format_Time = TimeStampFormat.HM;
                    m_Snap = TimeStampSnapTo.Ten_Minutes;
                    break;
                case 8:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 20;
                    m_s32PixelsPerVLine = 90;
                    m_s32PixelsPerHour = 180;
                    m_Format_Time = TimeStampFormat.HM;
                    m_Snap = TimeStampSnapTo.Half_Hour;
                    break;
                case 9:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 60;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 60;
                    m_Format_Time = TimeStampFormat.HM;
                    m_Snap = TimeStampSnapTo.One_Hour;
                    break;
                case 10:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 120;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 30;
                    m_Format_Time = TimeStampFormat.HM;
                    m_Snap = TimeStampSnapTo.One_Hour;
                    break;
                case 11:
                    m_s64RoundOffModulus = C.s64_100NS_Per_Second * 240;
                    m_s32PixelsPerVLine = 60;
                    m_s32PixelsPerHour = 15;
                    m_Format_Time = TimeStampFormat.HM;
                    m_Snap = TimeStampSnapTo.One_Hour;
                    break;
            
            }

            m_s32HoursPerVLine = m_s32PixelsPerVLine / m_s32PixelsPerHour;
            // Time between divisions: 60 pixels × 60 seconds gives one hour at step 9, and 100
            // pixels × 1/20 second gives 5 seconds at step 0.
            m_s64100NsPerVLine = m_s32PixelsPerVLine * m_s64_100NSPerPixel;

            #region Initialize our panel time bounds

            // keep the cursor at the same pixel position it had at the old scale
            s64ChartStartTime = (m_s64CursorTime - (s32TempPixelX * m_s64_100NSPerPixel));

            // The start computed just above puts the cursor at the column it had before the zoom.
            // For example, a cursor at column 400 zooming from 60 to 20 seconds per pixel gets a
            // start 400 × 20 seconds before the cursor, which SetChartStartTime then rounds to a
            // whole pixel.
            SetChartStartTime(s64ChartStartTime);

            m_s64ChartEndTime = PixelPos2FileTime(m_Panel_TimeLines.Width);

            #endregion // Initialize our panel time bounds

            // auto-generated tooltip for slider control
            long s64SecondsPerDivision = m_s64100NsPerVLine / C.s64_100NS_Per_Second;
            // The tooltip unit follows the division length: 5 seconds at step 0 reads as seconds,
            // 60 seconds at step 4 as 1 minute, and 3600 seconds at step 9 as 1 hour.
            if (s64SecondsPerDivision < 60)
            {
                m_str_SecondsPerDivision = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_Tooltip_TimePerDivision_0_SecondsPerDivison, s64SecondsPerDivision);
            }
            else if (s64SecondsPerDivision < (60 * 60))
            {
                m_str_SecondsPerDivision = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_Tooltip_TimePerDivision_0_MinutesPerDivision, s64SecondsPerDivision / 60);
            }
            else if (s64SecondsPerDivision < (60 * 60 * 24))
            {
                m_str_SecondsPerDivision = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_Tooltip_TimePerDivision_0_HoursPerDivision, s64SecondsPerDivision / (60 * 60));
            }
            // The slider tooltip and the panel's normal tooltip text both embed the per-division
            // text built above.
            strTempSliderToolTip = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_Tooltip_BlueBall_TimeScale0_Format, m_str_SecondsPerDivision);

            m_ToolTip.SetToolTip(m_Panel_SearchScaleIndicator, strTempSliderToolTip);

            m_strPanel_TimeLines_NormalToolTip = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_SelectTime0_SecondsPerDivision_Format, m_str_SecondsPerDivision);
            // let's get new chart boundaries recorded before other windows update

            long s64UpdatedCursorTime = s64CursorTime; // because potentially we changed cursor time via moving the window to occur over the cursor

            // A positive playback position is taken as the current time and wins over the stored
            // cursor time.
            long currPbTime = CDxCam.GetCurrentPbTime();
            if (currPbTime > 0)
            {
                s64UpdatedCursorTime = currPbTime;
            }

            // Moves the red cursor for the new scale, shifting the chart if the time lies outside
            // it, and brings the cursor's subscribers up to date before the full repaint.
            UpdateRedCursorAndRedrawRegion(s64UpdatedCursorTime, true);  //this will get everyone caught up to the new screen and cursor position
            m_Panel_TimeLines.Invalidate();
        }

        // find the hour value and the x position of the vertical line on or before the left edge of the redraw region

        private void GetHourValueAndPixelX(Rectangle redrawRegion, out sbyte s8VLineOnOrBeforeLeftEdge_HourValue, out float fVLineOnOrBeforeLeftEdge_PixelX)
        {
            // Takes the time of day at the region's left edge and subtracts the pixels for its
            // minutes, seconds and milliseconds to reach the start of that hour. At 2- and 4-hour
            // divisions it then steps back to a multiple of 2 or 4 hours. The result is the hour
            // value and float X of the grid line at or left of the edge; the X may be negative.
            PixelPos2_HMSM_OfDay(redrawRegion.X, out s8VLineOnOrBeforeLeftEdge_HourValue, out sbyte s8Min, out sbyte s8Sec, out int s32Msec);

            // look at just the hour, using math to figure out the x position of the leftmost
            // hour, not assuming "zero" is the pixel for the next hour line.
            float fPixelX_RedrawRgnRight = redrawRegion.X;
            float fPixelsThisHour_SoFar = (float)s8Min / m_fMinutesPerPixel;
            float fPixelsThisHour_SoFar_EstSeconds = s8Sec / (m_fMinutesPerPixel * 60.0f);
            float fPixelsThisHour_SoFar_EstMSec = s32Msec / (m_fMinutesPerPixel * 60000.0f);

            // Example at step 9 (one minute per pixel): a left edge at x 100 showing 13:25:30
            // gives 100 − 25 − 0.5 − 0 = 74.5, the column of 13:00.
            fVLineOnOrBeforeLeftEdge_PixelX = fPixelX_RedrawRgnRight - fPixelsThisHour_SoFar - fPixelsThisHour_SoFar_EstSeconds - fPixelsThisHour_SoFar_EstMSec;

            // m_s32HoursPerVLine == 0 when the chart is only a few seconds window, not something like 10 hours.
            // m_s32HoursPerVLine == 1 when we have vertical lines placed every hour
            if (m_s32HoursPerVLine <= 1)
            {
                //good as is...leave it.

            }
            // m_s32HoursPerVLine == 2 when we have vertical lines placed every two hours
            else if (m_s32HoursPerVLine == 2)
            {
                // At step 10 (30 pixels per hour) an odd hour such as 13 moves back one hour: the
                // line moves 30 pixels left and the hour becomes 12.
                if (s8VLineOnOrBeforeLeftEdge_HourValue % 2 == 1)
                {
                    fVLineOnOrBeforeLeftEdge_PixelX = fVLineOnOrBeforeLeftEdge_PixelX - (m_s32PixelsPerHour);
                    s8VLineOnOrBeforeLeftEdge_HourValue--;
                    if (s8VLineOnOrBeforeLeftEdge_HourValue < 0)
                    {
                        s8VLineOnOrBeforeLeftEdge_HourValue += 24;
                    }
                }
            }
                // m_s32HoursPerVLine == 4 when we have vertical lines placed every four hours
            else if (m_s32HoursPerVLine == 4)
            {
                // possibly adjust out our VLineOnLeft_PixelX_FileTime and VLineOnLeftE_HourValue parameters before returning to Panel_TimeLines_RedrawRegion
                int s32Mod4HourValue = s8VLineOnOrBeforeLeftEdge_HourValue % 4;
                // Cases 1 to 3 all set the flag, so any hour that is not a multiple of 4 moves
                // back by its remainder.
                bool bMapThisPixelTo12am = false;
                switch (s32Mod4HourValue)
                {
                    case (1):
                        bMapThisPixelTo12am = true;
                        break;
                    case (2):
                        bMapThisPixelTo12am = true;
                        break;
                    case (3):
                        bMapThisPixelTo12am = true;
                        break;
                    case (0):
                        break;

                }

                // if s32Mod4HourValue != 0, we must adjust X by s32Mod4HourValue * m_s32PixelsPerHour
                if (bMapThisPixelTo12am)
                {
                    // Example at step 11 (15 pixels per hour): hour 14 has remainder 2, so the
                    // line moves 30 pixels left and the hour becomes 12.
                    fVLineOnOrBeforeLeftEdge_PixelX = fVLineOnOrBeforeLeftEdge_PixelX - (s32Mod4HourValue * m_s32PixelsPerHour);
                    //	also if s32Mod4HourValue != 0, we must adjust s8VLineOnOrBeforeLeftEdge_HourValue by subtracting s32Mod4HourValue and normalizing (if negative add 24)
                    s8VLineOnOrBeforeLeftEdge_HourValue -= (sbyte)s32Mod4HourValue;
                    if (s8VLineOnOrBeforeLeftEdge_HourValue < 0)
                    {
                        s8VLineOnOrBeforeLeftEdge_HourValue += 24;
                    }
                }
            }

        }

        public long s64ChartStartTime
        {
            get
            {
                return m_s64ChartStartTime;
            }
        }

        public long s64ChartEndTime
        {
            get
            {
                return m_s64ChartEndTime;
            }
        }

        /// <summary>
        /// Minutes per pixel at the current step; only ChangeChartZoom sets it.
        /// </summary>
        public float fMinutesPerPixel
        {
            get
            {
                return m_fMinutesPerPixel;
            }
        }

        /// <summary>
        /// Per-pixel duration in 100 ns units; only ChangeChartZoom sets it, and it is 0 until the
        /// first zoom.
        /// </summary>
        public long s64100NsPerPixel
        {
            get
            {
                return m_s64_100NSPerPixel;
            }
        }

        /// <summary>
        /// Builds the hover text for a camera row. The time under the mouse selects the latest
        /// segment starting before it, and a string is returned only if that segment actually
        /// contains the time. Null means no camera or no segment there.
        /// </summary>
        private string GetFileNameAtMouse(sbyte s8CamNum, int MouseX, int MouseY)
        {
            CCamera figCam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
            if (figCam == null) return null;

            // MouseX is a panel column, so the time is the chart start plus that many pixels'
            // worth of time.
            long s64FileTime = m_s64ChartStartTime + (MouseX * m_s64_100NSPerPixel);

            RecordedVideo.VideoSegment tempSeg = figCam.VideoSegments.FindLatestBefore(DateTime.FromFileTime(s64FileTime));
            if (tempSeg == null || !tempSeg.ContainsTime(s64FileTime))
            {
                return null;
            }
            // Only the part of the file name before its first dot is kept; for example
            // "clip.part.mp4" gives "clip". It is prefixed with the segment start's year, month
            // and day, without zero padding.
            string[] nameComponents = tempSeg.FileName.Split('.');
            string fileName = string.Format("{0}/{1}/{2}/{3}", tempSeg.StartTime.Year, tempSeg.StartTime.Month, tempSeg.StartTime.Day, nameComponents[0]);

            string duration = G.GetFormattedTimeSpanDuration(tempSeg.Duration, TimeSpan.FromSeconds(60));


            // Combines the camera's strMacAddress_Camera, the path above and the formatted
            // duration into the localized tooltip format.
            return string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_HoverTooltipForSegment_Dir0File1Length2_Format, figCam.strMacAddress_Camera, fileName, duration);
        }

        #region update routines

        /// <summary>
        /// Runs every 40 ms while a scroll flag is set. Each tick shifts the picture by
        /// m_s32ScrollSize_Pixels columns, moves the chart start by the same number of pixels'
        /// worth of time, and redraws only the strip the shift uncovered. Scrolling toward later
        /// times stops once the chart's right edge is past the current time.
        /// </summary>
        private void m_Timer_GUI_Update_Tick(object sender, EventArgs e)
        {
            // A tick with neither flag set does nothing; the timer stays enabled until a release
            // or the drag handler turns it off.
            if (m_bScrollRight == false && m_bScrollLeft == false) return;

            // I need to monitor whether we are scrolling to the right beyond "Now", and if so,
            // simply not update the data
            if (m_s64ChartStartTime + m_s64PanelWidth_100NS > DateTime.Now.ToFileTime() && m_bScrollLeft == true) return;

            // cache window size
            Size sizOurActualWindow = new Size(m_Panel_TimeLines.Width, m_Panel_TimeLines.Height);

            // we always scroll the size of m_s32ScrollSize_Pixels pixels. 
            long s64TimeDifference = m_s32ScrollSize_Pixels * m_s64_100NSPerPixel;

            // full width of both BitBlt destination and BitBlt source, to avoid cross-tearring due to brief focus loss
            int s32DestX = 0;
            int s32SourceX = 0;

            // destination BitBlt left side, to avoid cross-tearring due to brief focus loss
            int s32DestY = 0;
            int s32SourceY = 0;

            // NOTE: BitBlt destination left margin and BitBlt source right margin OFFSET
            // is m_s32ScrollSize_Pixels, to avoid cross-tearring due to brief focus loss
            int s32BltWidth = sizOurActualWindow.Width - m_s32ScrollSize_Pixels - 1;

            // BitBlt height equals height of window, to avoid cross-tearring due to brief focus loss
            int s32BltHeight = sizOurActualWindow.Height;

            // BitBlt's rectangle value is m_s32ScrollSize_Pixels by the whole height of window.
            Rectangle blah = m_Panel_TimeLines.ClientRectangle;
            // The redraw strip is as wide as the scroll step and as tall as the panel; only its X
            // depends on the direction.
            blah.Width = m_s32ScrollSize_Pixels;

            long s64NewChartStartTime = 0;

            // we are sliding the activity chart left or right, copying the reusable pixels
            // by m_s32ScrollSize_Pixels and redrawing only the uncovered strip.
            if (m_bScrollRight)
            {
				// Scrolling right reveals earlier times, so the start moves back by the step. For
				// example, 10 pixels at 60 seconds each move it back ten minutes.
				s64NewChartStartTime = m_s64ChartStartTime - (s64TimeDifference);
                if (m_bScrollCausedByMouseAtScreenEdge)
                {
                   // During an edge drag the cursor rides on column 1, so it follows the newly
                   // revealed earliest time.
                   s64CursorTime = s64NewChartStartTime + m_s64_100NSPerPixel;
                }
                blah.X = 1;
                s32SourceX = 1;
                // Example with a 10-pixel step: the columns starting at 1 are copied to start at
                // 11, with width panel width − 11, and the strip from x 1 to 10 is redrawn.
                s32DestX = m_s32ScrollSize_Pixels + s32SourceX;
            }
            else if (m_bScrollLeft)
            {
				s64NewChartStartTime = m_s64ChartStartTime + (s64TimeDifference);
                if (m_bScrollCausedByMouseAtScreenEdge)
                {
                    // During an edge drag toward later times the cursor rides on the last column,
                    // one pixel before the chart end.
                    s64CursorTime = s64NewChartStartTime + m_s64PanelWidth_100NS - m_s64_100NSPerPixel;
                }

                // BitBlt's destination X position value is (m_Rect_TimelinesPanel_CameraArea.Width - m_s32ScrollSize_Pixels) by the whole height of window.
                blah.X = m_Rect_TimelinesPanel_CameraArea.Width - m_s32ScrollSize_Pixels;
                // The columns starting at 1 + step are copied to start at 1, and a strip one step
                // wide at the right of the camera area is redrawn.
                s32DestX = 1;
                s32SourceX = s32DestX + m_s32ScrollSize_Pixels;
            }
            else
            {
                return;	// we got here without having set too much - booo!	
            }

            // for smooth updates we don't want the whole screen redrawn, so BitBlt the chunks which are reusable and avoid those.
            PerformBitBlt(s32DestX, s32DestY, s32BltWidth, s32BltHeight, s32SourceX, s32SourceY, Gdi32.RopCode.SRCCOPY, s64NewChartStartTime, blah);

        }

        /// <summary>
        /// Copies a block of the panel's on-screen pixels into an off-screen bitmap at the shifted
        /// position and draws that bitmap back over the panel. It then moves the chart start and
        /// redraws only RedrawRect, under a clip.
        /// </summary>
        private void PerformBitBlt(int DestX, int DestY, int BltWidth, int BltHeight, int SrcX, int SrcY, Gdi32.RopCode RasterOp, long s64NewChartStartTime, Rectangle RedrawRect)
		{

            Graphics gTarget = m_Panel_TimeLines.CreateGraphics();

		    // The temporary bitmap has the panel's size and takes its resolution from the panel's
		    // Graphics.
		    Bitmap bmTemp = new Bitmap(m_Panel_TimeLines.Width, m_Panel_TimeLines.Height, gTarget);
		    Graphics g = Graphics.FromImage(bmTemp);

            IntPtr TargetHdc = gTarget.GetHdc();
			IntPtr hBitMapTarget = g.GetHdc();

			// The source is the screen and the destination is the bitmap, so overlapping source
			// and destination columns do not disturb each other.
			bool bCopied = Gdi32.BitBlt(hBitMapTarget, DestX, DestY, BltWidth, BltHeight, TargetHdc, SrcX, SrcY, RasterOp);

            gTarget.ReleaseHdc(TargetHdc); 
			g.ReleaseHdc(hBitMapTarget);

		    // Both HDCs are released before GDI+ draws again, since a Graphics cannot draw while
		    // its HDC is held.
		    if (bCopied)
		    {
		        gTarget.DrawImageUnscaled(bmTemp, new Point(0, 0));
		    }

            gTarget.Dispose();
            g.Dispose();
            bmTemp.Dispose();

            // SetChartStartTime also discards the saved cursor column and m_s32Cursor_X, because
            // the pixels they describe have just moved.
            SetChartStartTime(s64NewChartStartTime);
            // Where gdi32 can't copy screen pixels (not Windows), the whole panel is redrawn instead.
            Panel_TimeLines_RedrawRegion(bCopied ? RedrawRect : new Rectangle(0, 0, m_Panel_TimeLines.Width, m_Panel_TimeLines.Height));
		}

        /// <summary>
        /// Saves the one-pixel-wide column at x, from one pixel above the first data row down to
        /// the panel bottom, so RestorePixelsUnderCursor can later erase the red line without a
        /// redraw. Returns early when this x is already saved.
        /// </summary>
        private void SaveColumnOfPixels(int s32X)
        {
            lock (m_Lock_CursorVariables)
            {
                if (m_s32XValueForPixelsUnderCursor == s32X)
                {
                    // already saved for this X position
                    return;
                }

                m_s32XValueForPixelsUnderCursor = s32X;

                // there may be one pixel above the chart which is actually part of the bottom chart header area
                int s32Top = m_s32FirstDataLine_Y-1;
                int s32Left = s32X;
                int s32BltWidth = 1;  //1 pixel width
                // With the fixed layout the column starts at y 33 and is panel height − 33 pixels
                // tall, covering every camera row.
                int s32BltHeight = m_Panel_TimeLines.Height - m_s32FirstDataLine_Y + 1;

                Graphics gTarget = m_Panel_TimeLines.CreateGraphics();

                // Replaces any earlier saved column; only one column is ever held.
                if (m_Bitmap_PixelsUnderCursor != null) m_Bitmap_PixelsUnderCursor.Dispose();
                m_Bitmap_PixelsUnderCursor = new Bitmap(s32BltWidth, s32BltHeight, gTarget);

                Graphics gTempBitmap = Graphics.FromImage(m_Bitmap_PixelsUnderCursor);

                IntPtr TargetHdc = gTarget.GetHdc();
                IntPtr hTempBitmap = gTempBitmap.GetHdc();

                // Copies from the screen's device context, so the saved pixels are whatever is
                // visible in that column right now.
                bool bCopied = Gdi32.BitBlt(hTempBitmap, 0, 0, s32BltWidth, s32BltHeight, TargetHdc, s32Left, s32Top, Gdi32.RopCode.SRCCOPY);

                gTarget.ReleaseHdc(TargetHdc);
                gTempBitmap.ReleaseHdc(hTempBitmap);

                Rectangle column = new Rectangle(m_Panel_TimeLines.PointToScreen(new Point(s32Left, s32Top)), new Size(s32BltWidth, s32BltHeight));
                if (!bCopied && SystemInformation.VirtualScreen.Contains(column))
                {
                    // no gdi32 (not Windows): the column is copied from the screen by GDI+, where it is on the screen
                    gTempBitmap.CopyFromScreen(column.Location, Point.Empty, column.Size);
                }

                gTarget.Dispose();
                gTempBitmap.Dispose();

                if (m_bWantCursorDebugMessages)
                {
                    // Only with debug messages on: a red pixel two rows into the column means a
                    // cursor is already drawn there, and the save is dropped.
                    Color color = m_Bitmap_PixelsUnderCursor.GetPixel(0, 2);
                    if (color == m_RedPen.Color)
                    {
                        m_Bitmap_PixelsUnderCursor = null;
                        m_s32XValueForPixelsUnderCursor = -1;

                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Saving column of pixels at X={0}, cancelled because it found red pixels", s32X),  false);
                        G.OutputStackTrace(false);
                    }
                    else
                    {
                        // debugging if we are changing our color under the red cursor
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Saving column of pixels at X={0}, 2nd pixel is RGB {1}:{2}:{3}", s32X, color.R, color.G, color.B), false);
                        G.OutputStackTrace(false);
                    }
                }
            }

        }

        /// <summary>
        /// Puts the saved column back at x, erasing the red line drawn there. It acts only when x
        /// is inside the panel, equals the saved x and a column is saved; otherwise it returns
        /// without drawing. After a restore no column is saved.
        /// </summary>
        private void RestorePixelsUnderCursor(int s32x)
        {
            lock (m_Lock_CursorVariables)
            {
                // Callers pass m_s32Cursor_X, which is -1 when no cursor is on screen, so this
                // early return is the common no-op path.
                if (s32x < 0)
                {
                    if (m_bWantCursorDebugMessages)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "No pixels restored, X value of {0} < 0 ", s32x), false);
                        G.OutputStackTrace(false);
                    }
                    return;
                }
                if (s32x >= m_Panel_TimeLines.Width)
                {
                    if (m_bWantCursorDebugMessages)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "No pixels restored, X value of {0} >= m_Panel_TimeLines.Width", s32x), false);
                        G.OutputStackTrace(false);
                    }
                    return;
                }
                // we MUST be restoring the same X position for which the pixels under cursor were saved...
                if (s32x != m_s32XValueForPixelsUnderCursor)
                {
                    if (m_bWantCursorDebugMessages)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "No pixels restored, X value of {0} doesn't match stored X of {1}", s32x, m_s32XValueForPixelsUnderCursor), false);
                        G.OutputStackTrace(false);
                    }
                    return;
                }
                if (m_Bitmap_PixelsUnderCursor == null)
                {
                    if (m_bWantCursorDebugMessages)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Null m_Bitmap_PixelsUnderCursor, cursor pixels not restored at X={0}", s32x), false);
                        G.OutputStackTrace(false);
                    }
                    return;
                }
                if (m_bWantCursorDebugMessages)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Restoring column of pixels at X={0}", s32x), false);
                    G.OutputStackTrace(false);
                }


                // just our saved bitmap...
                int s32Left = s32x;
                // Same geometry as SaveColumnOfPixels, so the column lands exactly where it was
                // copied from.
                int s32Top = m_s32FirstDataLine_Y - 1;
                int s32BltWidth = 1;
                int s32BltHeight = m_Panel_TimeLines.Height - m_s32FirstDataLine_Y + 1;

                Graphics gTarget = m_Panel_TimeLines.CreateGraphics();
                if (gTarget != null)
                {
                    gTarget.DrawImageUnscaled(m_Bitmap_PixelsUnderCursor, s32Left, s32Top, s32BltWidth, s32BltHeight);
                    gTarget.Dispose();
                }

                // ...and then clear m_Bitmap_PixelsUnderCursor maintnenace variables
                m_Bitmap_PixelsUnderCursor.Dispose();
                m_Bitmap_PixelsUnderCursor = null;
                m_s32XValueForPixelsUnderCursor = -1;
            }
        }

        // returns hour, minute, second and millisecond of the time at specified x screen position
        private void PixelPos2_HMSM_OfDay(int s32PixelPos, out sbyte s8Hour, out sbyte s8Minute, out sbyte s8Second, out int s32MSec)
        {
            // Local time of day at a panel column, through PixelPos2FileTime.
            DateTime dtTemp = DateTime.FromFileTime(PixelPos2FileTime(s32PixelPos));
            s8Hour = (sbyte)dtTemp.Hour;
            s8Minute = (sbyte) dtTemp.Minute;
            s8Second = (sbyte)dtTemp.Second;
            s32MSec = dtTemp.Millisecond;
        }

        // a chart always takes up the same 100 ns length of time, so if more or less screen pixels are allocated for the 
        // same time period, they receieve the same number of 100 ns clock ticks.  This function returns the file time of
        // the point indicated in screen coordinates, the point can be out of our chart and off the right or left. The left or right pixel
        // will share the same "time period" resolution.
        private long PixelPos2FileTime(int s32PixelPos)
        {
            // Example: at step 9, column 30 is 30 minutes after the chart start, and column −5 is
            // five minutes before it.
            long s64Time = m_s64ChartStartTime;
            s64Time += (s32PixelPos * m_s64_100NSPerPixel);
            return (s64Time);
        }

        // Vice versa to PixelPos2FileTime
        private int FileTime2Pixel(long s64FileTime)
        {
            // Before the first zoom the scale is zero, so -1 is returned as an off-panel column.
            if (m_s64_100NSPerPixel == 0) return (-1); // avoid divide by zero when not initialized for kill...
			long s64Temp = s64FileTime - m_s64ChartStartTime;
			// round up, not down due to integer math
			long s64RoundingOffset = m_s64_100NSPerPixel / 2;
            // Adding half a pixel before the division rounds to the nearest column: an offset of
            // 1.5 pixels maps to column 2, and 1.4 pixels to column 1.
            return (int)((s64Temp + s64RoundingOffset) / m_s64_100NSPerPixel);
        }

        #endregion

        #region  Draw Red Timeline Cursor in Chart & Background - Special Subroutines Used in "Live" State

        // This function recieves the new cursor time, and "moves" the cursor to this time by drawing
        // a red line at the equivalent pixel.  If the time is off the chart, the chart is moved first so that
        // the cursor shows at 10% (off right) or 90% (off left) of the chart width.
        public void UpdateRedCursorAndRedrawRegion(long s64NewCursorTime, bool bPresetSegmentList)
        {
            // first check to see if this seek is going to go off either the left or right side of the 
            // window....
            float fPercentOfOffSideSeek = -1.0f;

            // A time before the chart start re-anchors the chart so the cursor lands at 90% of the
            // width; a time at or past the chart end re-anchors it at 10%. The cursor is drawn
            // directly only after the first full paint. In every case the time is stored through
            // the property so subscribers are told.
            if (s64NewCursorTime < m_s64ChartStartTime)
            {
                fPercentOfOffSideSeek = 90.0f;

            }
            else if (s64NewCursorTime >= m_s64ChartEndTime)
            {
                fPercentOfOffSideSeek = 10.0f;
            }

            // if the cursor went off either side
            if (fPercentOfOffSideSeek >= 0.0f)
            {
                // Example: at step 9 on an 800-pixel panel, a cursor past the end placed at 10%
                // gives a start 80 minutes before the cursor, rounded to a whole minute.
                long s64_Temp = s64NewCursorTime - (long)(m_s32PanelWidth_Pixels * m_s64_100NSPerPixel * (fPercentOfOffSideSeek / 100));
                long s64RoundingOffset = m_s64RoundOffModulus / 2;

                m_s64ChartStartTime = ((s64_Temp + s64RoundingOffset) / m_s64RoundOffModulus) * m_s64RoundOffModulus;
                Rectangle redrawRegion = m_Panel_TimeLines.ClientRectangle;
                // SetChartStartTime rounds again to the same value, updates the chart end and
                // drops the saved cursor column, which refers to the old chart.
                SetChartStartTime(m_s64ChartStartTime);

                // we need both segment updates AND repaints...
                m_Panel_TimeLines.Invalidate();
           }
            // Computed after any re-anchoring, so it is the cursor's column on the chart about to
            // be shown.
            int s32Temp = FileTime2Pixel(s64NewCursorTime);

            // Prior to initial Paint event, we only record the cursor time
            if (m_bPaintCompleted)
            {
                // Before the first full paint there is nothing valid on screen to save or restore,
                // so only the time is stored.
                lock (m_Lock_CursorVariables)
                {
                    // Drawing is skipped when the column has not changed, for example while
                    // playback advances less than one pixel per tick.
                    if (m_s32Cursor_X != s32Temp)
                    {
                        Graphics g = m_Panel_TimeLines.CreateGraphics();
                        if (g != null)
                        {
                            // The old line must be erased first, because drawing saves the column
                            // under the new line and only one saved column is kept.
                            RestorePixelsUnderCursor(m_s32Cursor_X);
                            ActivityChart_DrawTimeCursor(ref g, s32Temp);
                            g.Dispose();
                        }
                    }
                }
            }

            // Done last, so OnCursorTimeChange subscribers see the chart already moved.
            s64CursorTime = s64NewCursorTime; // use property setter to update linked objects in a smoother fashion 

        }

        /// <summary>
        /// Anchors the chart so a reference time lands at fPercent of the width; 50 centres it. The
        /// start is rounded to a whole pixel with the current modulus, and the panel is repainted.
        /// </summary>
        public void SetChartStartToPutCursorAtPercent(long s64ReferenceTime, float fPercent)
        {
            long s64UpdatedChartStartTime = s64ReferenceTime - (long) (m_s32PanelWidth_Pixels * m_s64_100NSPerPixel * (fPercent / 100));

            long s64RoundingOffset = m_s64RoundOffModulus / 2;
            s64UpdatedChartStartTime = ((s64UpdatedChartStartTime + s64RoundingOffset) / m_s64RoundOffModulus) * m_s64RoundOffModulus;

            SetChartStartTime(s64UpdatedChartStartTime);
            m_Panel_TimeLines.Invalidate();
        }


        /// <summary>
        /// Sets the chart start; UpdateRedCursorAndRedrawRegion also ends up here. It discards the
        /// saved cursor column, replaces a start before C.s64EarliestLegalFileTime with one that
        /// centres the current time, rounds to the round-off modulus and recomputes the chart end.
        /// It does not repaint, so callers invalidate or redraw themselves.
        /// </summary>
        public void SetChartStartTime(long s64NewStartTime)
        {
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "SetChartStartTime called"), false);
            }
            // 6/28/2013 when we reset the chart start time, any pixels we earlier set for red time cursor become invalid
            lock (m_Lock_CursorVariables)
            {
                m_s32Cursor_X = -1;
                if (m_Bitmap_PixelsUnderCursor != null) m_Bitmap_PixelsUnderCursor.Dispose();
                m_Bitmap_PixelsUnderCursor = null;
                m_s32XValueForPixelsUnderCursor = -1;
            }

			// Resetting the X lets the next mouse move be processed even at the same column, since
			// that column now shows a different time.
			m_s32MouseX_Old = -1;

            // Example: with the panel spanning four hours, a too-early start becomes now minus two
            // hours.
            if (s64NewStartTime < C.s64EarliestLegalFileTime)
            {
                s64NewStartTime = DateTime.Now.ToFileTime();
                s64NewStartTime -= (m_s32PanelWidth_Pixels * m_s64_100NSPerPixel) / 2;
            }
               
			// normalize to round off modulus
			long s64RoundingOffset = m_s64RoundOffModulus / 2;
			// Rounds to the nearest multiple of the modulus. With a one-minute modulus, a start 29
			// seconds past a whole minute rounds down and one 30 seconds past rounds up.
			m_s64ChartStartTime = ((s64NewStartTime + s64RoundingOffset) / m_s64RoundOffModulus) * m_s64RoundOffModulus;

            // The end is the time of the column just past the last one.
            m_s64ChartEndTime = PixelPos2FileTime(m_Panel_TimeLines.Width);
        }

        #endregion //   Draw Red Timeline Cursor in Chart

        #region Timer update logic

        public void Timer_Update(DateTime dtNow, byte u8TicksThisMinute)
        {
        }
        #endregion

        /// <summary>
        /// Every 200 ms in search mode, copies the playback position into the cursor while playback
        /// runs forward. Zero or negative positions are ignored.
        /// </summary>
        private void m_Timer_PbTime_Update_Tick(object sender, EventArgs e)
        {
            if (Monitor.TryEnter(m_Lock_Timer_PbTime_Update_Tick))
            {
                if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd)
                {
                    long s64NewCursorTime = CDxCam.GetCurrentPbTime();
                    if (s64NewCursorTime > 0) UpdateRedCursorAndRedrawRegion(s64NewCursorTime, true);
                }
                Monitor.Exit(m_Lock_Timer_PbTime_Update_Tick);
            }
        }

        // ----------------- regular methods section ------

        private void Panel_TimeLines_RedrawRegion(Rectangle redrawRegion)
        {
            // Redraws a rectangle of the timeline directly on screen, in order: background, grid
            // lines, labels, segment bars, and last the red cursor so it sits on top. A rectangle
            // narrower than the panel is drawn under a clip, which is how scrolling redraws only
            // its strip. Calls from other threads are re-posted to the UI thread.
            if (this.InvokeRequired)
            {
                Delegate_RedrawRegion aDelegate = new Delegate_RedrawRegion(Panel_TimeLines_RedrawRegion);
                object[] args = { redrawRegion };
                this.BeginInvoke(aDelegate, args);
                return;
            }
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_RedrawRegion starting"), false);
            }
 
            // Draws through CreateGraphics rather than the paint event's Graphics, so the same
            // code serves Paint and the scroll paths.
            Graphics g = m_Panel_TimeLines.CreateGraphics();
                
            if (g == null)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_RedrawRegion, null graphics reference."), true);
                return;
            }
                
            // このredrawRegionオブジェクトにより、現在描画中のリージョンを得ることができます
            if (redrawRegion.Width < m_Panel_TimeLines.Width)
            {
                // A full-width rectangle is drawn without a clip. A narrower one clips every later
                // draw, including the full background bitmap.
                g.SetClip(redrawRegion);
            }

                
            if (m_Bitmap_PanelBkgd == null)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_RedrawRegion, null m_Bitmap_PanelBkgd reference."), true);
                g.Dispose();
                return;
            }
            g.DrawImageUnscaled(m_Bitmap_PanelBkgd, new Point(0, 0));

            int redrawRegion_XR = redrawRegion.X + redrawRegion.Width;
            // Cached before rendering because ActivityChart_RenderActivityLines fetches segments
            // by these times. For example, a 10-pixel strip at step 9 asks for only ten minutes of
            // segments.
            m_s64RedrawRect_StartTime = PixelPos2FileTime(redrawRegion.X);
            m_s64RedrawRect_EndTime = PixelPos2FileTime(redrawRegion_XR);

            if (m_bWantCursorDebugMessages)
            {
                DateTime smtp1 = DateTime.FromFileTime(m_s64ChartStartTime);
                DateTime smtp2 = DateTime.FromFileTime(m_s64ChartEndTime);
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Rendering region from {0} to {1}, chart start {2}, end {3}", redrawRegion.X, redrawRegion_XR, smtp1.ToShortTimeString(), smtp2.ToShortTimeString()), false);
                G.OutputStackTrace(false);
            }

            // Shared by the grid and the labels, so both count divisions from the same line.
            GetHourValueAndPixelX(redrawRegion, out sbyte s8BaseVLine_HourValue, out float fBaseVLine_X);

            // first the grid
            ActivityChart_DrawGridLines(ref g, redrawRegion, s8BaseVLine_HourValue, fBaseVLine_X);
            ActivityChart_AnnotateLines(ref g, redrawRegion, s8BaseVLine_HourValue, fBaseVLine_X);

            // Second the the actual camera action segments, cam by cam
            ActivityChart_RenderActivityLines(ref g, redrawRegion, redrawRegion_XR);

            // put timeline lower than segments, as there is a tiiiiiiny gap left for white during draw
            int s32Temp = FileTime2Pixel(m_s64CursorTime);
            // After a full paint or a chart move m_s32Cursor_X is -1, so the cursor is drawn
            // whenever its column lies on the panel. Under a clip the cursor draw itself skips
            // columns outside the strip.
            lock (m_Lock_CursorVariables)
            {
                if (m_s32Cursor_X != s32Temp)
                {
                    // 6/28/2013 catch off edge of panel conditions at far left
                    if (s32Temp >= 0 && s32Temp < m_Panel_TimeLines.Width)
                    {
                        RestorePixelsUnderCursor(m_s32Cursor_X);
                        ActivityChart_DrawTimeCursor(ref g, s32Temp);
                    }
                }
            }

            g.Dispose();
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Panel_TimeLines_RedrawRegion completed"), false);
            }
        }

        #region  Activity Chart render stuff.

        /// <summary>
        /// Draws the vertical grid lines inside the region, anchored on the hour line from
        /// GetHourValueAndPixelX and spaced m_s32PixelsPerVLine apart. A line at or past the next
        /// expected hour position is drawn as an hour line (or the midnight line for hour 0), and
        /// every other line is plain. At step 8, with 90-pixel divisions and 180 pixels per hour,
        /// every second line is an hour line.
        /// </summary>
        private void ActivityChart_DrawGridLines(ref Graphics g, Rectangle redrawRegion, int s32BaseVLine_HourValue, float fBaseVLine_X)
        {
            if (g == null) return;

            int s32LastHourLine = s32BaseVLine_HourValue;
            float fNextHourLine_PositionNext = fBaseVLine_X;

            // When the anchor line lies left of the region it will not be drawn. The expected hour
            // position therefore moves on by one hour's pixels, and the hour value by one
            // division's worth of hours.
            float fRedrawRect_fVLineOnOrBeforeLeftEdge_PixelX_Diff = redrawRegion.X - fBaseVLine_X;
            if (fRedrawRect_fVLineOnOrBeforeLeftEdge_PixelX_Diff > 0)
            {
                fNextHourLine_PositionNext = fBaseVLine_X + m_s32PixelsPerHour;
                if (m_s32HoursPerVLine == 0)
                {
                    s32LastHourLine++;
                }
                else
                {
                    s32LastHourLine += m_s32HoursPerVLine;
                }
                if (s32LastHourLine >= 24)
                {
                    s32LastHourLine -= 24;
                }
            }

            // main loop - draw the vertical lines from the base line up to the right edge of the redraw region
            for (float virtualX = fBaseVLine_X; virtualX <= redrawRegion.X + redrawRegion.Width; virtualX += m_s32PixelsPerVLine)
            {
                // Positions left of the region are stepped over without drawing. At step 0 the
                // anchor can lie up to 72,000 pixels to the left, which means hundreds of skipped
                // steps.
                if (virtualX >= redrawRegion.X)
                {
                    // if the next hour line position should be drawn
                    if (virtualX >= fNextHourLine_PositionNext)
                    {
                        // always draw a hour (1-23) line or midnight line, as opposed to 
                        // an ordinary grid line
                        if (s32LastHourLine == 0)
                        {
                            // Hour value 0 marks midnight, so the date change is drawn with the
                            // midnight pen.
                            g.DrawLine(m_Pen_MidnightLine,
                                new Point((int)virtualX, m_s32DataArea_TopPixel),
                                new Point((int)virtualX, m_s32DataArea_BottomPixel));
                        }
                        else
                        {
                            g.DrawLine(m_Pen_HourLine,
                                new Point((int)virtualX, m_s32DataArea_TopPixel),
                                new Point((int)virtualX, m_s32DataArea_BottomPixel));
                        }

                        #region Update next hour bookkeeping

                        // At 2- and 4-hour spacing the hour position advances by fewer pixels than
                        // one division. Every later line therefore also counts as an hour line,
                        // and each one advances the hour by the full division.
                        fNextHourLine_PositionNext += m_s32PixelsPerHour;

                        if (m_s32HoursPerVLine == 0)
                        {
                            s32LastHourLine++;
                        }
                        else
                        {
                            s32LastHourLine += m_s32HoursPerVLine;
                        }
                        #endregion

                        if (s32LastHourLine >= 24)
                        {
                            s32LastHourLine -= 24;
                        }
                    }
                    else
                    {
                        // draw an ordinary line
                        g.DrawLine(m_Pen_PlainLine,
                            new Point((int)virtualX, m_s32DataArea_TopPixel),
                            new Point((int)virtualX, m_s32DataArea_BottomPixel));
                    }
                }
            }
        }

        /// <summary>
        /// Draws the date and time labels for every grid line whose centred label could reach the
        /// region. It looks half a label width beyond each side, so a strip redraw also repaints
        /// labels that straddle its edge.
        /// </summary>
        private void ActivityChart_AnnotateLines(ref Graphics g, Rectangle redrawRegion, int s32BaseVLine_HourValue, float fBaseVLine_X)
        {
            if (g == null) return;

            // measure the widest label for proper calculations
            string strKing = string.Format(CultureInfo.InvariantCulture, "12:00:00 AM");
            // The width of a long sample label stands in for every label when widening the search.
            SizeF sizTextMetrics = g.MeasureString(strKing, m_Font_Smaller);

            // annotate each spoke whose label could reach into the redraw region
            for (float virtualX = fBaseVLine_X; virtualX <= redrawRegion.X + redrawRegion.Width + sizTextMetrics.Width / 2; virtualX += m_s32PixelsPerVLine)
            {
                if (virtualX >= redrawRegion.X - sizTextMetrics.Width / 2)
                {
                    AnnotateLine(ref g, virtualX, m_Format_Time, m_Format_Date, m_Snap);
                }
            }
        }

        // called from ActivityChart_AnnotateLines only
        private void AnnotateLine(ref Graphics g, float fPixel_X, TimeStampFormat Format_Time, TimeStampFormat Format_Date, TimeStampSnapTo draw_ticks)
        {
            if (g == null) return;

            // Rounds the float line position to the nearest column before reading its time.
            DateTime dtPixelPos = DateTime.FromFileTime(PixelPos2FileTime((int)(fPixel_X + 0.5)));

            Font font = m_Font_Smaller;
            // Labels show the time 100 ms after the column's time.
            CTimeStamp tsTemp = new CTimeStamp(dtPixelPos.AddMilliseconds(100));
            string strTime = tsTemp.GetFormattedTimeString(Format_Time, draw_ticks);
            string strDate = tsTemp.GetFormattedTimeString(Format_Date, draw_ticks);

            SizeF sizTextMetrics = g.MeasureString(strDate, font);
            // Each label is centred on its line by its own measured width, with the date on the
            // upper row and the time on the lower one.
            float fTempX = fPixel_X - (sizTextMetrics.Width / 2);

            // then our date and time
            g.DrawString(strDate, font, m_DateTimeTextBrush, fTempX, m_s32DateLabels_Y,
                StringFormat.GenericTypographic); // NOTE: StringFormat.GenericTypographic eliminates
            // a default 1-px left margging inset 

            sizTextMetrics = g.MeasureString(strTime, font);
            fTempX = fPixel_X - (sizTextMetrics.Width / 2);
            g.DrawString(strTime, font, m_DateTimeTextBrush, fTempX, m_s32TimeLabels_Y,
                StringFormat.GenericTypographic);
        }

        /// <summary>
        /// Fills one bar per segment for each camera that exists, is enabled and not corrupt for
        /// playback, and is not rebuilding its index. Bars are clamped to the region and are always
        /// at least one pixel wide, so very short segments stay visible.
        /// </summary>
        public void ActivityChart_RenderActivityLines(ref Graphics g, Rectangle redrawRegion, int redrawRegion_XR)
        {
            if (g == null) return;
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RenderActivityLines from {0} to {1}, clip XL {2}, clip XR {3}", redrawRegion.X, redrawRegion_XR, g.ClipBounds.Left, g.ClipBounds.Right), false);
                G.OutputStackTrace(false);
            }

            float fX_NewLeft;
            float fX_NewRight;

            for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
            {
                CCamera figCam = G.CameraMgr.CameraNumber2Camera(s8Cam);
                if (figCam != null && figCam.bEnabledAndNotCorrupt_Playback)
                {
                    if (figCam.VideoSegments.IsRebuilding)
                    {
                        continue;
                    }
                        
                    // A camera's bar top is its row line plus 3: 37 for camera 1, 58 for camera 2.
                    int s32VertTopPixel = m_s32DataRow_Y[s8Cam - 1] + m_s32TopGap;

                    Rectangle rectSegToDraw = new Rectangle(0, s32VertTopPixel, 1, m_s32DataLineHeight);

                    // segments alternate colors so that adjacent segments can be told apart
                    bool alternateSegment = false;
                    // Only segments within the region's time span are fetched, using the times
                    // cached by Panel_TimeLines_RedrawRegion.
                    List<RecordedVideo.VideoSegment> VidSegments = figCam.VideoSegments.FindInDateRange(DateTime.FromFileTime(m_s64RedrawRect_StartTime), 
                        DateTime.FromFileTime(m_s64RedrawRect_EndTime), true);
                    foreach(RecordedVideo.VideoSegment segment in VidSegments)
                    {
                        // Edges come from FileTime2Pixel, so they round to the nearest column and
                        // may fall outside the panel.
                        fX_NewLeft = FileTime2Pixel(segment.StartFileTime);
                        fX_NewRight = FileTime2Pixel(segment.EndFileTime);

                        // clipping if left edge of our segment falls left beyond left edge of the redraw region
                        if (fX_NewLeft < redrawRegion.X)
                        {
                            // Example on a full 800-pixel redraw: a segment from column −50 to 5
                            // is drawn from 0 to 5 with width 6, and one from 790 to 900 is cut at
                            // 799. A segment that ends left of the clamped start collapses to one
                            // column at the region's left edge.
                            fX_NewLeft = redrawRegion.X;
                        }

                        // if the end of the segment never made it to this panel's X range, the clip it to the left edge
                        if (fX_NewRight < fX_NewLeft)
                        {
                            fX_NewRight = fX_NewLeft;
                        }

                        // if we are past the end of the redraw region set right edge to just shy of our far right redraw edge
                        if (fX_NewRight > redrawRegion_XR - 1)
                        {
                            fX_NewRight = (int)(redrawRegion_XR - 1);
                        }

                        rectSegToDraw.X = (int)fX_NewLeft;
                        rectSegToDraw.Width = (int)(fX_NewRight - fX_NewLeft + 1);

                        SolidBrush brushSegment;
                        // Only a full-width redraw reassigns shades. It walks each camera's
                        // segments in list order, starting each camera with the alternate shade,
                        // and stores the choice on the segment in DisplayAltSegmentColor.
                        if (redrawRegion.Width == m_Panel_TimeLines.Width) // full on redraw, we draw them all in order, alternating colors
                        {
                            if (alternateSegment == true)
                            {
                                alternateSegment = false;
                                if (segment.IsUploadedOnline)
                                {
                                    brushSegment = m_Brush_UploadedFile;
                                }
                                else if (segment.IsProtected)
                                {
                                    brushSegment = m_Brush_ProtFile;
                                }
                                else
                                {
                                    brushSegment = m_Brush_UnprotFile;
                                }
                            }
                            else
                            {
                                alternateSegment = true;
                                if (segment.IsUploadedOnline)
                                {
                                    brushSegment = m_Brush_UploadedFile_Alt;
                                }
                                else if (segment.IsProtected)
                                {
                                    brushSegment = m_Brush_ProtFile_Alt;
                                }
                                else
                                {
                                    brushSegment = m_Brush_UnprotFile_Alt;
                                }
                            }
                            segment.DisplayAltSegmentColor = alternateSegment;
                        }
                        else if (segment.DisplayAltSegmentColor) // partial redraw, keep the color chosen at the last full redraw
                        {
                            // A partial redraw, such as a scroll strip, reuses the shade stored at
                            // the last full redraw, so a bar split across the strip edge keeps one
                            // colour.
                            if (segment.IsUploadedOnline)
                            {
                                brushSegment = m_Brush_UploadedFile_Alt;
                            }
                            else if (segment.IsProtected)
                            {
                                brushSegment = m_Brush_ProtFile_Alt;
                            }
                            else
                            {
                                brushSegment = m_Brush_UnprotFile_Alt;
                            }
                        }
                        else if (segment.IsUploadedOnline)
                        {
                            brushSegment = m_Brush_UploadedFile;
                        }
                        else if (segment.IsProtected)
                        {
                            brushSegment = m_Brush_ProtFile;
                        }
                        else
                        {
                            brushSegment = m_Brush_UnprotFile;
                        }

                        g.FillRectangle(brushSegment, rectSegToDraw);
                    }
                }
            }
            if (m_bWantCursorDebugMessages)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "RenderActivityLines completed"), false);
            }

        }
       #endregion // Activity Chart render stuff.

        /// <summary>
        /// Draws the red cursor at a column and records it in m_s32Cursor_X, first saving the
        /// pixels it will cover. Nothing is drawn during an edge-drag scroll, or when the column
        /// lies outside the Graphics clip or outside the panel.
        /// </summary>
        private void ActivityChart_DrawTimeCursor(ref Graphics g, int s32NewX)
        {

            // when we are scrolling, don't update anything until scrolling is complete
            if (m_bScrollCausedByMouseAtScreenEdge) return;

            // A clipped strip redraw skips a cursor outside its strip; that column keeps whatever
            // it already shows.
            if (s32NewX < g.ClipBounds.X) return;

            if (s32NewX >= g.ClipBounds.Right) return;

            if (s32NewX >= 0 && s32NewX < m_Panel_TimeLines.Width && g != null)
            {
                // Saved before drawing, so the saved column holds the grid and bars without the
                // red line.
                SaveColumnOfPixels(s32NewX);
                // saved for restoral
                if (m_bWantCursorDebugMessages)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Drawing red cursor at X={0}", s32NewX), false);
                    G.OutputStackTrace(false);
                }
                // The line stops one pixel above the data-area bottom.
                g.DrawLine(m_RedPen, new Point(s32NewX, m_s32DataArea_TopPixel), new Point(s32NewX, m_s32DataArea_BottomPixel - 1));
                m_s32Cursor_X = s32NewX;

            }

        }

        #region Past current access: right-side scroll mode
        /// <summary>
        /// Scroll-button handler for earlier times. It pauses forward playback and marks it for
        /// restart, silences tooltips, and starts the GUI timer at 10 pixels per tick. Clearing
        /// m_bScrollCausedByMouseAtScreenEdge means the scroll moves the chart without changing the
        /// cursor time.
        /// </summary>
        public void m_Button_ScrollEarlier_MouseDown(object sender, MouseEventArgs e)
        {
            if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd) // play forward
            {
                m_bStartPlayOnMouseUp = true;
                CDxCam.PausePlayback();
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Paused_Fwd;
            }
            m_ToolTip.Active = false;
            m_bScrollRight = true;
            m_bScrollCausedByMouseAtScreenEdge = false;
            m_s32ScrollSize_Pixels = 10;
            m_Timer_GUI_Update.Enabled = true;
        }
        #endregion

        #region Past current access: left-side scroll mode
        /// <summary>
        /// Scroll-button handler for later times, with the same pause, tooltip and timer handling.
        /// </summary>
        public void m_Button_ScrollLater_MouseDown(object sender, MouseEventArgs e)
        {
            if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd) // play forward
            {
                m_bStartPlayOnMouseUp = true;
                CDxCam.PausePlayback();
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Paused_Fwd;
            }
            m_ToolTip.Active = false;
            m_bScrollLeft = true;
            m_bScrollCausedByMouseAtScreenEdge = false;
            m_s32ScrollSize_Pixels = 10;
            m_Timer_GUI_Update.Enabled = true;
        }
        #endregion

        #region access to scroll calls, which have been reconciled to allow Chartnav cursor to scroll!
        /// <summary>
        /// True whenever the GUI timer runs, that is, while a button scroll or an edge-drag scroll
        /// is in progress.
        /// </summary>
        public bool bIsScrolling
        {
            get
            {
                return m_Timer_GUI_Update.Enabled;
            }
        }
        #endregion

        /// <summary>
        /// A release with no scroll running is ignored. Otherwise it ends the scroll, repaints the
        /// whole panel once, turns tooltips back on and restarts forward playback if the press
        /// paused it.
        /// </summary>
        public void m_Button_ScrollEarlier_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_Timer_GUI_Update.Enabled == false) return;	// it was never set

            m_bScrollRight = false;
            m_Timer_GUI_Update.Enabled = false;
            m_Panel_TimeLines.Invalidate();

            // re-enable the items
            m_ToolTip.Active = true;

            if (m_bStartPlayOnMouseUp)
            {
                m_bStartPlayOnMouseUp = false;
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Play_Fwd;
                G.CameraMgr.Playback_PlayAllCameras();
            }

        }

        /// <summary>
        /// Release of the later-times button, handled the same way.
        /// </summary>
        public void m_Button_ScrollLater_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_Timer_GUI_Update.Enabled == false) return;	// it was never set

            m_bScrollLeft = false;
            m_Timer_GUI_Update.Enabled = false;
            m_Panel_TimeLines.Invalidate();

            // re-enable the items
            m_ToolTip.Active = true;

            if (m_bStartPlayOnMouseUp)
            {
                m_bStartPlayOnMouseUp = false;
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Play_Fwd;
                G.CameraMgr.Playback_PlayAllCameras();
            }

        }

        #region Paging control - Screen Right 

        /// <summary>
        /// Pages one full panel width toward later times. The page is refused if the new chart end
        /// would be after the current time; otherwise playback is stopped, not paused, before the
        /// chart moves.
        /// </summary>
        public void m_Button_ScreenLater_MouseDown(object sender, MouseEventArgs e)
        {
            long s64NewChartStartTime = m_s64ChartStartTime + m_s64PanelWidth_100NS;

            // don't page beyond now
            if (s64NewChartStartTime + m_s64PanelWidth_100NS > System.DateTime.Now.ToFileTime()) return;

            // stop playback because it is going to get mucked up anyway...
            G.CameraMgr.Playback_StopAllCameras();

            SetChartStartTime(s64NewChartStartTime);
            m_Panel_TimeLines.Invalidate();
        }

        #endregion

        #region Paging control - Screen Left

        /// <summary>
        /// Pages one width toward earlier times. The only lower limit is SetChartStartTime's
        /// fallback to now for starts before the earliest legal time.
        /// </summary>
        public void m_Button_ScreenEarlier_MouseDown(object sender, MouseEventArgs e)
        {
            // stop playback because it is going to get mucked up anyway...
            G.CameraMgr.Playback_StopAllCameras();

            long s64NewChartStartTime = m_s64ChartStartTime - m_s64PanelWidth_100NS;
            SetChartStartTime(s64NewChartStartTime);
            m_Panel_TimeLines.Invalidate();
        }

        #endregion

        #region << Timer Tick - Update Clocks and Timeline Now Button Click Event Handler >>

        /// <summary>
        /// Centres the chart on the current time, seeks all cameras there and moves the cursor.
        /// Because the chart now covers that time, the cursor update draws without re-anchoring.
        /// </summary>
        public void m_Button_Now_Click(object sender, System.EventArgs e)
        {
            long NowTime = DateTime.Now.ToFileTime();
            long s64NewChartStartTime = NowTime - ((m_s64PanelWidth_100NS / 2));
            SetChartStartTime(s64NewChartStartTime);
            m_Panel_TimeLines.Invalidate();

            G.CameraMgr.Playback_SetToTime(NowTime);
            UpdateRedCursorAndRedrawRegion(NowTime, true);
        }


        #endregion
        #region Timeline Action Buttons - Shrink and Expand Play Period Click Event Handlers
        // keep index in bounds
        private void m_Button_DecreasePanelTimeSpan_Click(object sender, System.EventArgs e)
        {
            // Stepping down narrows the visible span; the index argument is ignored because a bump
            // flag is set.
            ChangeChartZoom(0, false, true);
        }
        // keep index in bounds
        private void m_Button_IncreasePanelTimeSpan_Click(object sender, System.EventArgs e)
        {
            // Stepping up widens the visible span, stopping at the last step.
            ChangeChartZoom(0, true, false);
        }
        #endregion

        #region AUTOMATIC TOOLTIP SETTING BASED ON MOUSE POSITION VS FILE POSITION
        /// <summary>
        /// Called only while Ctrl alone is held during a mouse move. It finds the camera row under
        /// the mouse and shows that row's segment text, or an empty tooltip when there is none.
        /// </summary>
        private void UpdateToolTipAtMouseLocation(int MouseX, int MouseY)
        {

            // optimzed for speed, since this will be call at mouse move
            String s;
            s = m_ToolTip.GetToolTip(m_Panel_TimeLines);
            string strTemp = "";

            string strTooltipFromFile = null;

            m_s8SelectedCamNum = GetCamNumUnderMouse(MouseX, MouseY);

            if (m_s8SelectedCamNum >= 0) strTooltipFromFile = GetFileNameAtMouse(m_s8SelectedCamNum, MouseX, MouseY);

            if (strTooltipFromFile != null) strTemp = strTooltipFromFile;

            // The tooltip is set only when its text changes, so moving within one segment leaves
            // it untouched.
            if (s != strTemp)
                m_ToolTip.SetToolTip(m_Panel_TimeLines, strTemp);
        }
        #endregion // AUTOMATIC TOOLTIP SETTING BASED ON MOUSE POSITION VS FILE POSITION

        // returns the camera number (1 based) of the row under the mouse, or -1

        private sbyte GetCamNumUnderMouse(int MouseX, int MouseY)
        {
            // Returns the 1-based camera of the first row band containing the point, or -1. Each
            // band is 21 pixels tall from its row line; for example, y 60 is in camera 2's band,
            // 55 to 75.
            Rectangle rect;
            for (sbyte cam = 0; cam < C.s8MaxSyriRenCams; cam++)
            {
                rect = new Rectangle(0, m_s32DataRow_Y[cam], m_Panel_TimeLines.Width, m_s32DataLineSpacing);
                if (rect.Contains(new Point(MouseX, MouseY)))
                {
                    return (sbyte)(cam + 1);
                }
            }
            return -1;
        }

        #region Mouse-related functions - navigation of time cursor

        /// <summary>
        /// Ends every mouse mode on the timeline: the drag flag (which may raise a day change), the
        /// header drag, the edge-scroll timer and the scroll flags. It then restarts forward
        /// playback if this form paused it.
        /// </summary>
        private void Panel_TimeLines_MouseUp(object sender, MouseEventArgs e)
        {

            bMouseDownOnTimeLines = false;

            if (m_bMouseDownInHeaderArea == true)
            {
                m_bMouseDownInHeaderArea = false;
                m_Panel_TimeLines.Invalidate();
            }

            if (m_Timer_GUI_Update.Enabled == true)
            {
                m_Timer_GUI_Update.Enabled = false;
                m_Panel_TimeLines.Invalidate();
            }

            m_bScrollRight = false;
            m_bScrollLeft = false;
            m_bScrollCausedByMouseAtScreenEdge = false;

            if (m_bStartPlayOnMouseUp)
            {
                m_bStartPlayOnMouseUp = false;
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Play_Fwd;
                G.CameraMgr.Playback_PlayAllCameras();
            }

        }

        /// <summary>
        /// Handles both the header drag and the cursor drag. The cursor is capped at the column of
        /// the current time. Past the left or right edge the drag switches to timer-driven
        /// scrolling, faster the farther out the mouse is; back inside, it moves the cursor and
        /// seeks playback. With Ctrl alone held, the segment tooltip follows the mouse.
        /// </summary>
        private void Panel_TimeLines_MouseMove(object sender, MouseEventArgs e)
        {
            bool bNewCursorPositionInvalid = false ;

            int X = e.X;
            int Y = e.Y;

            // if the mouse y pos is in the time of day area, it wants a drag cursor, else the sizing cursor
            if (e.Y < m_s32FirstDataLine_Y)
            {
                // The header shows a no-move-horizontal cursor and the data area a resize cursor.
                if (this.Cursor != Cursors.NoMoveHoriz)
                {
                    this.Cursor = Cursors.NoMoveHoriz;
                }
            }
            else if (e.X > 0 && this.Cursor != Cursors.SizeWE)
            {
                this.Cursor = Cursors.SizeWE;
            }

            // we are likely to get multiple calls to this method with the same pixel position,
            // at least on laptop touchpad
            if (X == m_s32MouseX_Old)
            {
                // Same column as the last handled move, so there is nothing to do.
                return;

            }
            //Remember this mouse position for optimization, because we want to avoid unnecessary redraws.
            m_s32MouseX_Old = X;

            // cache the current time, which is used in the bounds checking below
            long s64Now = DateTime.Now.ToFileTime();

            // maximum mouse movement 
            long s64MouseMotionMax = (s64Now - m_s64ChartStartTime) / m_s64_100NSPerPixel;

            // if the header bar lock drag mode is on
            if (m_bMouseDownInHeaderArea)
            {
                // The chart does not move until the drag covers 20 pixels from the anchor; then it
                // moves by the whole distance, so it follows the mouse in steps of at least 20
                // pixels.
                int PixelMouseDragRequiredTilScroll = 20; // absolute distance must be at this before we perform scroll and update activity bitmap data

                bool bScrollLeft = false;
                bool bScrollRight = false;
                // Dragging right pulls earlier times into view and dragging left pulls later ones.
                // A move toward later times is refused once the chart's right edge is already past
                // the current time.
                int s32DiffX = X - m_s32MouseDownInHeaderArea_X;

                if (s32DiffX < 0)
                {
                    bScrollLeft = true;
                    s32DiffX = -s32DiffX; // abs dist
                }
                else if (s32DiffX > 0)
                {
                    bScrollRight = true;
                }

                if (s32DiffX >= PixelMouseDragRequiredTilScroll)
                {
                    // The anchor moves before the direction checks, so even a refused step resets
                    // the distance count.
                    m_s32MouseDownInHeaderArea_X = X;

                    // cache window size
                    Size sizOurActualWindow = new Size(m_Panel_TimeLines.Width, m_Panel_TimeLines.Height);

                    // we always scroll the size of s32DiffX pixels. 
                    long s64TimeDifference = s32DiffX * m_s64_100NSPerPixel;

                    // full width of both BitBlt destination and BitBlt source, to avoid cross-tearring due to brief focus loss
                    int s32DestX = 0;
                    int s32SourceX = 0;

                    // destination BitBlt left side, to avoid cross-tearring due to brief focus loss
                    int s32DestY = 0;
                    int s32SourceY = 0;

                    // NOTE: BitBlt destination left margin and BitBlt source right margin OFFSET
                    // is s32DiffX, to avoid cross-tearring due to brief focus loss
                    int s32BltWidth = sizOurActualWindow.Width - s32DiffX - 1;

                    // BitBlt height equals height of window, to avoid cross-tearring due to brief focus loss
                    int s32BltHeight = sizOurActualWindow.Height;

                    // BitBlt's rectangle value is s32DiffX by the whole height of window.
                    Rectangle blah = m_Panel_TimeLines.ClientRectangle;
                    // Same BitBlt geometry as the timer tick, with the drag distance as the step.
                    blah.Width = s32DiffX;
                    long s64NewChartStartTime = 0;

                    // we are sliding the activity chart left or right by s32DiffX pixels
                    if (bScrollRight == true)
                    {
                        // head to the past
                        s64NewChartStartTime = m_s64ChartStartTime - (s64TimeDifference);

                        blah.X = 1;
                        s32SourceX = 1;
                        s32DestX = s32DiffX + s32SourceX;
                    }
                    else if (bScrollLeft == true)
                    {
                        // head toward future, but don't try if we are out of future...
                        s64NewChartStartTime = m_s64ChartStartTime + (s64TimeDifference);

                        // don't go beyond now
                        if (s64NewChartStartTime + m_s64PanelWidth_100NS > s64Now + s64TimeDifference) return;

                        // BitBlt's destination X position value is (m_Rect_TimelinesPanel_CameraArea.Width - s32DiffX) by the whole height of window.
                        blah.X = m_Rect_TimelinesPanel_CameraArea.Width - s32DiffX;

                        s32DestX = 1;
                        s32SourceX = s32DestX + s32DiffX;
                    }
                    else
                    {
                        return;	// we got here without having set too much - booo!	
                    }

                    PerformBitBlt(s32DestX, s32DestY, s32BltWidth, s32BltHeight, s32SourceX, s32SourceY, Gdi32.RopCode.SRCCOPY, s64NewChartStartTime, blah);

                }
            }

            // else we may be a simple cursor drag operation
            else if (m_bMouseDownOnTimeLines)
            {
                // The cap is the number of columns from the chart start to now; for example, it is
                // 300 when now lies 300 pixels right of the start. If the chart starts after now
                // the cap is negative, and the drag falls into the earlier-times scroll branch.
                if (X > s64MouseMotionMax) X = (int)s64MouseMotionMax;

                // if we are on the left or right edge, set the scroll mode...
                    if (X < 0)
                {
                    // Past the left edge the chart scrolls toward earlier times with the cursor
                    // riding the left column. The drawn cursor is erased first because cursor
                    // drawing is suppressed while edge scrolling runs.
                    m_bScrollRight = true;
                    m_bScrollCausedByMouseAtScreenEdge = true;

                    // now we have to clear out the bitmap under the cursor, since now scrolling is going to start...
                    lock (m_Lock_CursorVariables)
                    {
                        RestorePixelsUnderCursor(m_s32Cursor_X);
                    }

                    // scroll speed depends on how far beyond the edge the mouse is
                    SetScrollStepSize(-X);

                    // Start the animation, and repeat when needed
                    m_Timer_GUI_Update.Enabled = true;
                }
                else if (X >= m_Panel_TimeLines.Width)
                {
                    // at right edge, 
                    m_bScrollLeft = true;

                    // Past the right edge the chart scrolls the same way toward later times, with
                    // the speed measured from the right edge.
                    m_bScrollCausedByMouseAtScreenEdge = true;


                    // now we have to clear out the bitmap under the cursor, since now scrolling is going to start...
                    lock (m_Lock_CursorVariables)
                    {
                        RestorePixelsUnderCursor(m_s32Cursor_X);
                    }

                    // scroll speed depends on how far beyond the edge the mouse is
                    SetScrollStepSize(X - m_Panel_TimeLines.Width);
                    // Start the animation, and repeat when needed
                    m_Timer_GUI_Update.Enabled = true;

                }
                else
                {
                    // moved our mouse into the panel's boundary
                    // mouse has stopped moving, no more scrolling....

                    if (X > s64MouseMotionMax)
                    {
                        X = (int) s64MouseMotionMax;
                    }

                    // Inside the panel: the time of the column under the mouse.
                    long s64FileTime = PixelPos2FileTime(X);

                    UpdateRedCursorAndRedrawRegion(s64FileTime, true);

                    // The playback seek starts asynchronously through the delegate's BeginInvoke,
                    // so the mouse handler does not wait for it.
                    CCameraMgr.FcnS64 del = new CCameraMgr.FcnS64(G.CameraMgr.Playback_SetToTime);
                    del.BeginInvoke(s64FileTime, null, null);

                    // Marks that the mouse is back inside, so any edge scroll stops below.
                    bNewCursorPositionInvalid = true;
                }

                Rectangle redrawRegion = m_Panel_TimeLines.ClientRectangle;
                // Dragging above or below the panel ends the drag as if released, which also
                // raises any pending day change.
                if (e.Y < 0 || e.Y > redrawRegion.Bottom)
                {
                    bMouseDownOnTimeLines = false;
                    bNewCursorPositionInvalid = true;
                }

                // STOP SCROLLING CASE 1:
                // MOUSE MOVED INSIDE BOOUNDARY - break out of scrolling scenario
                if (m_Timer_GUI_Update.Enabled == true)
                {
                    // Edge scrolling stops as soon as the mouse is back inside or has left
                    // vertically, and the whole panel is repainted once.
                    if (bNewCursorPositionInvalid)
                    {
                        m_bScrollRight = false;
                        m_bScrollLeft = false;
                        m_bScrollCausedByMouseAtScreenEdge = false;

                        m_Timer_GUI_Update.Enabled = false;
                        m_Panel_TimeLines.Invalidate();
                    }
                }
            }

            // set the tooltip to the correct spot...
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                UpdateToolTipAtMouseLocation(X, Y);

        }
        /// <summary>
        /// Maps the distance past the edge to pixels per 40 ms tick. Up to 10 gives 2, 11–20 gives
        /// 4, 21–30 gives 7, 31–39 gives 10 and 40–50 gives 15; then 25, 40 and 60 for each further
        /// 10 pixels, and 80 beyond 80. For example, a mouse 35 pixels past the edge scrolls 10
        /// pixels per tick.
        /// </summary>
        private void SetScrollStepSize(int diff)
        {
            // allow an error from the drag.start point....two pixels at a time....
            if (diff <= 10)
            {
                m_s32ScrollSize_Pixels = 2;
                return;
            }

            // move rapidly but not super rapidly
            if (diff <= 20)
            {
                m_s32ScrollSize_Pixels = 4;
                return;
            }

            if (diff <= 30)
            {
                m_s32ScrollSize_Pixels = 7;
                return;
            }

            if (diff < 40)
            {
                m_s32ScrollSize_Pixels = 10 ;
                return;
            }

            if (diff <= 50)
            {
                m_s32ScrollSize_Pixels = 15;
                return;
            }

            if (diff <= 60)
            {
                m_s32ScrollSize_Pixels = 25;
                return;
            }

            if (diff <= 70)
            {
                m_s32ScrollSize_Pixels = 40;
                return;

            }

            if (diff <= 80)
            {
                m_s32ScrollSize_Pixels = 60;
                return;

            }

            // beyond 80 pixels cap the pace...
            m_s32ScrollSize_Pixels = 80;
        }

        /// <summary>
        /// Leaving the panel ends a cursor drag (with its day-change check) and a header drag, and
        /// restores the arrow cursor. It does not stop the edge-scroll timer.
        /// </summary>
        private void Panel_TimeLines_MouseLeave(object sender, EventArgs e)
        {
            bMouseDownOnTimeLines = false;
            m_bMouseDownInHeaderArea = false;

            if (Cursor != Cursors.Default)
                Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts a timeline interaction. A press in the header starts a chart drag, and forward
        /// playback is paused wherever the press lands. MouseMove then runs once so a click moves
        /// the cursor immediately, and a right click on a segment opens that segment's menu below
        /// its row.
        /// </summary>
        private void Panel_TimeLines_MouseDown(object sender, MouseEventArgs e)
        {
            // Recording the cursor's date here lets the release detect a day change.
            bMouseDownOnTimeLines = true;

            // if the mouse down occurred in an area we drag instead of update
            // set our flag (which does magic in the mouse move handler)
            if (e.Y < m_s32FirstDataLine_Y)
            {
                // Only a header press marks playback for restart. A press in the data area leaves
                // playback paused after release.
                m_bMouseDownInHeaderArea = true;
                if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd)
                {
                    m_bStartPlayOnMouseUp = true;
                    CDxCam.PausePlayback();
                    G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Paused_Fwd;
                }
                m_s32MouseDownInHeaderArea_X = e.X;
            }

            // After a header press playback is already paused, so this block and its wait run only
            // for data-area presses.
            if (G.MainForm.PlaybackControlState == CMainForm.PlaybackControlStates.Play_Fwd) // play forward
            {
                CDxCam.PausePlayback();
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Paused_Fwd;

                // the cameras can be performing velocity decremental seeks upon pausing, so wait for them to settle
                Thread.Sleep(50);
            }

            // initialize cached value to speed up checks in mouse move
            m_s32MouseX_Old = -1;

            // m_s32MouseX_Old was reset just before, so this call is never skipped as a repeat
            // column.
            this.Panel_TimeLines_MouseMove(sender, e);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                sbyte s8CamNum = GetCamNumUnderMouse(e.X, e.Y);

                if (s8CamNum >= 1 && s8CamNum <= C.s8MaxSyriRenCams)
                {
                    CCamera figCam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
                    if (figCam != null)
                    {
                        // Same time-to-segment lookup as the hover tooltip; the menu opens only
                        // when the segment contains the clicked time.
                        long s64FileTime = m_s64ChartStartTime + (e.X * m_s64_100NSPerPixel);
                        RecordedVideo.VideoSegment tempSeg = figCam.VideoSegments.FindLatestBefore(DateTime.FromFileTime(s64FileTime));
                        if (tempSeg != null && tempSeg.ContainsTime(s64FileTime))
                        {
                            bool bMakeOnlyDriveSelectable = false;
                            CRightClickMenu_PB RCMenu = new CRightClickMenu_PB(s8CamNum, bMakeOnlyDriveSelectable, figCam.VideoSegments, tempSeg);
                            
                            ContextMenu contextMenu = RCMenu.RCMenu;

                            // The menu appears 7 pixels below the bottom of the clicked camera's
                            // row band, for example at y 83 for camera 2.
                            int YPointy = m_s32DataRow_Y[s8CamNum - 1] + m_s32DataLineSpacing + 7;
                            if (this.Visible)
                                contextMenu.Show(this, new Point(e.X, YPointy));
                        }

                    }
                }
            }
        }

        #endregion

        #region Change scale by dragging the slider bar

        private void m_Panel_SearchScaleIndicator_MouseDown(object sender, MouseEventArgs e)
        {
            m_bMouseDownOnSearchScaleIndicator = true;
        }

        // Move the indicator to the nearest scale position. 
        private void m_Panel_SearchScaleIndicator_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDownOnSearchScaleIndicator == false) return;
            Point indicatorPoint = m_Panel_SearchScaleIndicator.Location;
            // The knob's location plus the mouse offset within it gives the mouse X in form
            // coordinates, which is what the tick positions use.
            indicatorPoint.Offset(e.X, e.Y);

            byte smallestIndex = 0;
            int diff = 9999;
            int currentDiff;
            for (int i = 0; i < m_u8NumScaleFactors; i++)
            {
                currentDiff = indicatorPoint.X - m_SearchScaleIndicatorPositions[i];
                if (currentDiff < 0) currentDiff = -currentDiff;
                // Ties go to the lower step because only a strictly smaller distance replaces the
                // best. For example, x 18 is 4 from both 14 and 22 and picks step 1.
                if (currentDiff < diff)
                {
                    smallestIndex = (byte)i;
                    diff = currentDiff;
                }

            }
            Point newLocation = new Point(m_SearchScaleIndicatorPositions[smallestIndex], 28);
            // ChangeChartZoom moves the knob to the chosen tick, so the knob snaps from tick to
            // tick instead of following the mouse.
            if (smallestIndex != m_u8ScaleFactorIndex)
                ChangeChartZoom(smallestIndex, false, false);

            if (m_s64100NSPerVLine_Old != m_s64100NsPerVLine)
            {
                m_s64100NSPerVLine_Old = m_s64100NsPerVLine;

            }
        }

        // When the user has let the mouse go, display the time scale at which the time line is currently being displayed.  
        private void m_Panel_SearchScaleIndicator_MouseUp(object sender, MouseEventArgs e)
        {
            // On release, the slider and panel tooltips are rebuilt from the current per-division
            // text using the release formats.
            m_bMouseDownOnSearchScaleIndicator = false;
            string strTempSliderToolTip = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine_TimeScale0_Format, m_str_SecondsPerDivision);
            m_ToolTip.SetToolTip(m_Panel_SearchScaleIndicator, strTempSliderToolTip);

            m_strPanel_TimeLines_NormalToolTip = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TimeLine__Tooltip_SelectTime0_Format, m_str_SecondsPerDivision);
        }
        #endregion

        #region Clicking on the scale ticks changes the scale

        /// <summary>
        /// A click inside the tick strip jumps straight to the nearest zoom step, using the same
        /// nearest-tick search as the knob drag with the click's form X.
        /// </summary>
        private void CTimeLine_MouseDown(object sender, MouseEventArgs e)
        {
            Rectangle redrawRegion = new Rectangle(m_Panel_ScaleTicks.Location, m_Panel_ScaleTicks.Size);

            if (redrawRegion.Contains(new Point(e.X, e.Y)))
            {
                Point indicatorPoint = m_Panel_ScaleTicks.Location;

                indicatorPoint.Offset(e.X, e.Y);
                indicatorPoint = new Point(e.X, e.Y);

                byte smallestIndex = 0;
                int diff = 9999;
                int currentDiff;
                for (int i = 0; i < m_u8NumScaleFactors; i++)
                {
                    currentDiff = indicatorPoint.X - m_SearchScaleIndicatorPositions[i];
                    if (currentDiff < 0) currentDiff = -currentDiff;
                    if (currentDiff < diff)
                    {
                        smallestIndex = (byte)i;
                        diff = currentDiff;
                    }
                }
                Point newLocation = new Point(m_SearchScaleIndicatorPositions[smallestIndex], 28);
                if (smallestIndex != m_u8ScaleFactorIndex)
                    ChangeChartZoom(smallestIndex, false, false);
            }

        }
        #endregion

        #region Camera button code

        /// <summary>
        /// Gives the six LED panels the LED bitmap's region, prepares the camera-name font, brushes
        /// and string format, and clears the per-camera flags. It must run before any LED paint or
        /// SetPlaybackEnabledLED call, and the constructor runs it before anything can paint.
        /// </summary>
        public void CameraEnableLeds_Init()
        {

            // Let us define some bitmaps as a resource.bitmap,  then load it with one of those fancy function using the the 
            // bitmap as argument.

            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_1, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));
            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_2, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));
            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_3, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));
            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_4, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));
            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_5, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));
            CBitmapRegion.CreateControlRegion(m_Led_CamEnabled_6, new Bitmap((Bitmap)MyBitmaps.GreenLedOn));

            // camera name font, brushes and format
            m_Font = new System.Drawing.Font("Tahoma", 11.0f, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            m_Brush_Enabled = new SolidBrush(Color.Yellow);
            m_Brush_Disabled = new SolidBrush(Color.LightGray);
            m_StringFormat_CameraName.FormatFlags = StringFormatFlags.NoWrap;
            m_StringFormat_CameraName.Alignment = StringAlignment.Near;
            m_StringFormat_CameraName.LineAlignment = StringAlignment.Center;
            m_StringFormat_CameraName.Trimming = StringTrimming.EllipsisCharacter;

            m_bLedOn = new bool[C.s8MaxSyriRenCams+1];
            m_bCamDefined = new bool[C.s8MaxSyriRenCams + 1];

            for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
            {
                m_bLedOn[s8Cam] = false;
                m_bCamDefined[s8Cam] = false;
            }
        }

        /// <summary>
        /// Refreshes every LED from the camera manager: existing cameras by their playback flag,
        /// and missing ones as off and undefined.
        /// </summary>
        public void UpdatePlaybackEnabledLED_All()
        {
          CCamera figCam = null;
            for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
            {
                figCam = G.CameraMgr.CameraNumber2Camera(s8Cam);
                if (figCam != null)
                {
                    bool bChainCorrupted = false;

                    SetPlaybackEnabledLED(s8Cam, figCam.bEnabled_Playback, bChainCorrupted, true);
                }
                else
                {
                    SetPlaybackEnabledLED(s8Cam, false, false, false);
                }
            }
        }

        /// <summary>
        /// Records one camera's LED state and tooltip, then repaints its LED and button. The LED is
        /// on only when playback is enabled and the chain is not corrupted. The tooltip offers to
        /// disable, describes a problem, offers to enable, or stays empty for an undefined camera.
        /// The method re-posts itself to the UI thread when needed.
        /// </summary>
        public void SetPlaybackEnabledLED(sbyte s8CamNum, bool bEnabledPlayback, bool bChainCorrupted, bool bCamDefined)
        {
            if (this.InvokeRequired)
            {
                Delegate_SetPlaybackEnabledLED aDelegate = new Delegate_SetPlaybackEnabledLED(SetPlaybackEnabledLED);
                object[] args = {s8CamNum, bEnabledPlayback, bChainCorrupted, bCamDefined};
                this.BeginInvoke(aDelegate, args);
                return;
            }

            // Calls made before CameraEnableLeds_Init has built the arrays, or with camera numbers
            // below 1, are ignored.
            if (m_bLedOn == null) return;
            if (m_bCamDefined == null) return;
            if (s8CamNum < 1) return;
            Panel aLed = null;
            Panel aButton = null;

            // The flags are stored before the control lookup, so they are kept even for a number
            // that has no controls.
            m_bLedOn[s8CamNum] = bEnabledPlayback && !bChainCorrupted;
            m_bCamDefined[s8CamNum] = bCamDefined;
            GetPBControlsForCamera(s8CamNum, out aLed, out aButton);
            if (aLed == null) return;
            
            if (aButton == null) return;

            string Temp = "";

            // Example: a defined camera with playback off and no corruption gets the
            // enable-playback tooltip, while an undefined camera keeps the empty string.
            if (bEnabledPlayback && !bChainCorrupted)
            {
                // enabled and have the file (or no file yet)
                Temp = Properties.Resources.TimeLine_Tooltip_DisablePlayback;
            }
            else if (bCamDefined)
            {
                if (bChainCorrupted)
                {
                    if (bEnabledPlayback)
                    {
                        Temp = Properties.Resources.TimeLine_Tooltip_EnabledButProblemsExist;
                }
                    else
                    {
                        Temp = Properties.Resources.TimeLine_Tooltip_DisabledButProblemsExist;

                    }
                }
                else
                {
                    // it has a file but wasn't enabled, and has no problems
                    Temp = Properties.Resources.TimeLine_Tooltip_EnablePlayback;
                }
            }
            m_ToolTip.SetToolTip(aButton, Temp);
            m_ToolTip.SetToolTip(aLed, Temp);
            aLed.Invalidate();
            aButton.Invalidate();

        }

		  /// <summary>
		  /// Maps cameras 1 to 6 to their LED and button; any other number yields two nulls.
		  /// </summary>
		  private void GetPBControlsForCamera(sbyte s8CamNum, out Panel aLed, out Panel aButton)
        {
            switch (s8CamNum)
            {
                case 1:
                    aLed = m_Led_CamEnabled_1;
                    aButton = m_Button_Cam1;
                    break;
                case 2:
                    aLed = m_Led_CamEnabled_2;
                    aButton = m_Button_Cam2;
                    break;
                case 3:
                    aLed = m_Led_CamEnabled_3;
                    aButton = m_Button_Cam3;
                    break;
                case 4:
                    aLed = m_Led_CamEnabled_4;
                    aButton = m_Button_Cam4;
                    break;
                case 5:
                    aLed = m_Led_CamEnabled_5;
                    aButton = m_Button_Cam5;
                    break;
                case 6:
                    aLed = m_Led_CamEnabled_6;
                    aButton = m_Button_Cam6;
                    break;
                default:
                    aLed = null;
                    aButton = null;
                    break;
            }
        }

        /// <summary>
        /// Repaints a camera's name button so its paint handler picks up the current name and
        /// state. Numbers outside 1 to 6 are ignored.
        /// </summary>
        public void CameraButton_Refresh(sbyte s8CamNum)
        {
            Control aTaggedControl = null; 
            switch (s8CamNum)
            {
                case 1:
                    aTaggedControl = m_Button_Cam1;
                    break;
                case 2:
                    aTaggedControl = m_Button_Cam2;
                    break;
                case 3:
                    aTaggedControl = m_Button_Cam3;
                    break;
                case 4:
                    aTaggedControl = m_Button_Cam4;
                    break;
                case 5:
                    aTaggedControl = m_Button_Cam5;
                    break;
                case 6:
                    aTaggedControl = m_Button_Cam6;
                    break;
            }

            if (aTaggedControl != null)
            {
                aTaggedControl.Invalidate();
            }
        }



        /// <summary>
        /// Shared by the buttons and the LEDs. A left click toggles the camera's playback flag on
        /// the camera object, and this handler redraws nothing itself. A right click opens the
        /// camera's context menu at the click point.
        /// </summary>
        private void m_Button_Cam_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Both buttons and LEDs carry a CamButtonTagInfo, so the camera number comes from the
            // sender.
            sbyte s8CamNum = ((CamButtonTagInfo)((Panel)sender).Tag).s8CamNum;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    CCamera figCam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
                    if (figCam != null)
                    {
                        // toggle playback for this camera
                        {
                            {

                                bool bChainCorrupted = false;
                                if (bChainCorrupted) return;

                                if (figCam.bEnabled_Playback)
                                {
                                    figCam.bEnabled_Playback = false;
                                    return;
                                }
                                else
                                {
                                    figCam.bEnabled_Playback = true;
                                    return;
                                }

                            }

                        }
                    }

                    break;

                case MouseButtons.Right:
                    CCamera cam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
                    if (cam != null)
                    {
                        CRightClickMenu RCMenu = new CRightClickMenu(cam.s8CameraNumber);
                        ContextMenu contextMenu = RCMenu.RCMenu;
                        if (this.Visible)
                            contextMenu.Show((Control)sender, new Point(e.X, e.Y));
                    }
                    break;
            }
        }

        // draws the camera name on the camera button, with a frame while the mouse is over the button or its LED
        private void m_Button_Cam_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            // Draws the camera name left-aligned in the area from the button's left edge up to its
            // LED, inset by 2 pixels. Hovering over either the button or its LED adds a black
            // frame and shifts the text one pixel right and down.
            sbyte s8CamNum = ((CamButtonTagInfo)((Control)sender).Tag).s8CamNum;

            Panel aLedPanel;
            Panel aButtonPanel;
            GetPBControlsForCamera(s8CamNum, out aLedPanel, out aButtonPanel);

            bool bMouseInside = ((CamButtonTagInfo)aLedPanel.Tag).bMouseInside;
            bool bButtonMouseInside = ((CamButtonTagInfo)aButtonPanel.Tag).bMouseInside;

            CCamera figCam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
            if (figCam != null)
            {
                String sCameraName = figCam.strAssignedName;
                

                // An empty assigned name falls back to a short name built from the camera number.
                if (sCameraName.Length == 0)
                {
                    sCameraName = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ShortCameraNameFromCameraNumber, s8CamNum);
                }


                Graphics g = e.Graphics;
                SizeF size = g.MeasureString(sCameraName, m_Font);

                float extraSpace = ((Control)sender).Size.Width - size.Width;
                PointF textLocation = new PointF(extraSpace / 2, 3);

                //Calculate the rectangle
                int border = 2;
                // Example: a button at x 10 with its LED at x 110 gives a text area 96 pixels
                // wide.
                int width = aLedPanel.Location.X - aButtonPanel.Location.X - (2 * border);
                RectangleF rect = new RectangleF(border, border, width, aButtonPanel.Size.Height - (2 * border));

                if (bButtonMouseInside || bMouseInside)
                {
                    Rectangle r = new Rectangle(0, 0, aButtonPanel.Width - 1, aButtonPanel.Height - 1);
                    g.DrawRectangle(Pens.Black, r);

                    rect.Offset(new PointF(1,1));
                }

                // The text colour follows bEnabledAndNotCorrupt_Playback, the same test that
                // decides whether the camera's bars are drawn.
                if (figCam.bEnabledAndNotCorrupt_Playback)
                {
                    g.DrawString(sCameraName, m_Font, m_Brush_Enabled, rect, m_StringFormat_CameraName);
                }
                else
                {
                    g.DrawString(sCameraName, m_Font, m_Brush_Disabled, rect, m_StringFormat_CameraName);
                }
            }
        }

        /// <summary>
        /// Draws the on or off LED image from m_bLedOn, which SetPlaybackEnabledLED keeps up to
        /// date.
        /// </summary>
        private void m_Led_CamEnabled_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {


            sbyte s8Cam = ((CamButtonTagInfo)((Panel)sender).Tag).s8CamNum;

            if (m_bLedOn[s8Cam])
            {
                e.Graphics.DrawImageUnscaled(m_Bitmap_GreenLedOn, m_PointZero);
            }
            else
            {
                e.Graphics.DrawImageUnscaled(m_Bitmap_GreenLedOff, m_PointZero);
            } 
        }
        #endregion // Camera button code

        // Yet another scrollable panel clip issue.
        private void m_Panel_TimeLines_MouseEnter(object sender, System.EventArgs e)
        {
            this.Focus();
        }

        #region management of mouse in and out of the line picture

        private void m_Button_Cam_MouseEnter(object sender, System.EventArgs e)
        {
            CamButton_MouseEnterOrLeave(sender, true);
        }

        private void m_Button_Cam_MouseLeave(object sender, System.EventArgs e)
        {
            CamButton_MouseEnterOrLeave(sender, false);
        }

        private void m_LED_Cam_MouseEnter(object sender, System.EventArgs e)
        {
            CamButton_MouseEnterOrLeave(sender, true);
        }

        private void m_LED_Cam_MouseLeave(object sender, System.EventArgs e)
        {
            CamButton_MouseEnterOrLeave(sender, false);
        }

        /// <summary>
        /// Records hover on the sender's own tag and repaints only that camera's button. The hover
        /// frame is drawn by the button's paint handler, which checks both tags.
        /// </summary>
        private void CamButton_MouseEnterOrLeave(object sender, bool bMouseInside)
        {
            if (sender is Panel)
            {
                CamButtonTagInfo tagInfo = ((CamButtonTagInfo)((Panel)sender).Tag);
                if (tagInfo != null)
                {
                    Panel senderLedPanel;
                    Panel senderButtonPanel;
                    tagInfo.bMouseInside = bMouseInside;
                    GetPBControlsForCamera(tagInfo.s8CamNum, out senderLedPanel, out senderButtonPanel);
                    if (senderButtonPanel != null)
                    {
                        senderButtonPanel.Invalidate();
                    }
                }
            }
        }
        #endregion

		#region autogenerated windows forms designer code -- - - InitializeComponent()
		
		/// <summary>
		/// Designer setup. All six LEDs send MouseDown to m_Button_Cam_MouseDown, so clicking an
		/// LED toggles playback just like its button. The timeline panel's paint and mouse events,
		/// the knob's drag events and the form's MouseDown for the tick strip are wired here, and
		/// the tooltip, image list and timers are created in components so Dispose releases them.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CTimeLine));
            m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Panel_SearchScaleIndicator = new System.Windows.Forms.Panel();
            this.m_Panel_ScaleTicks = new System.Windows.Forms.Panel();
            this.m_Panel_TimeLines = new SyriRen.Evrotec.TimeLinePanel();
            this.m_ImageList_LED_Images = new System.Windows.Forms.ImageList(this.components);
            this.m_Timer_GUI_Update = new System.Windows.Forms.Timer(this.components);
            this.m_Timer_PbTime_Update = new System.Windows.Forms.Timer(this.components);
            this.m_Button_Cam1 = new System.Windows.Forms.Panel();
            this.m_Button_Cam2 = new System.Windows.Forms.Panel();
            this.m_Button_Cam3 = new System.Windows.Forms.Panel();
            this.m_Button_Cam4 = new System.Windows.Forms.Panel();
            this.m_Button_Cam5 = new System.Windows.Forms.Panel();
            this.m_Button_Cam6 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_1 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_2 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_3 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_4 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_5 = new System.Windows.Forms.Panel();
            this.m_Led_CamEnabled_6 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_ToolTip
            // 
            this.m_ToolTip.AutoPopDelay = 4000;
            this.m_ToolTip.InitialDelay = 500;
            this.m_ToolTip.ReshowDelay = 1000;
            // 
            // m_Panel_SearchScaleIndicator
            // 
            this.m_Panel_SearchScaleIndicator.CausesValidation = false;
            resources.ApplyResources(this.m_Panel_SearchScaleIndicator, "m_Panel_SearchScaleIndicator");
            this.m_Panel_SearchScaleIndicator.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.m_Panel_SearchScaleIndicator.Name = "m_Panel_SearchScaleIndicator";
            this.m_ToolTip.SetToolTip(this.m_Panel_SearchScaleIndicator, resources.GetString("m_Panel_SearchScaleIndicator.ToolTip"));
            this.m_Panel_SearchScaleIndicator.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Panel_SearchScaleIndicator_MouseDown);
            this.m_Panel_SearchScaleIndicator.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Panel_SearchScaleIndicator_MouseMove);
            this.m_Panel_SearchScaleIndicator.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Panel_SearchScaleIndicator_MouseUp);
            // 
            // m_Panel_ScaleTicks
            // 
            resources.ApplyResources(this.m_Panel_ScaleTicks, "m_Panel_ScaleTicks");
            this.m_Panel_ScaleTicks.Name = "m_Panel_ScaleTicks";
            this.m_ToolTip.SetToolTip(this.m_Panel_ScaleTicks, resources.GetString("m_Panel_ScaleTicks.ToolTip"));
            // 
            // m_Panel_TimeLines
            // 
            this.m_Panel_TimeLines.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(163)))), ((int)(((byte)(134)))));
            resources.ApplyResources(this.m_Panel_TimeLines, "m_Panel_TimeLines");
            this.m_Panel_TimeLines.Name = "m_Panel_TimeLines";
            this.m_ToolTip.SetToolTip(this.m_Panel_TimeLines, resources.GetString("m_Panel_TimeLines.ToolTip"));
            this.m_Panel_TimeLines.MouseLeave += new System.EventHandler(this.Panel_TimeLines_MouseLeave);
            this.m_Panel_TimeLines.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_TimeLines_MouseDown);
            this.m_Panel_TimeLines.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_TimeLines_MouseMove);
            this.m_Panel_TimeLines.MouseEnter += new System.EventHandler(this.m_Panel_TimeLines_MouseEnter);
            this.m_Panel_TimeLines.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_TimeLines_Paint);
            this.m_Panel_TimeLines.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Panel_TimeLines_MouseUp);
            // 
            // m_ImageList_LED_Images
            // 
            this.m_ImageList_LED_Images.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_ImageList_LED_Images, "m_ImageList_LED_Images");
            this.m_ImageList_LED_Images.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_Timer_GUI_Update
            // 
            this.m_Timer_GUI_Update.Tick += new System.EventHandler(this.m_Timer_GUI_Update_Tick);
            // 
            // m_Timer_PbTime_Update
            // 
            this.m_Timer_PbTime_Update.Tick += new System.EventHandler(this.m_Timer_PbTime_Update_Tick);
            // 
            // m_Button_Cam1
            // 
            this.m_Button_Cam1.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam1.CausesValidation = false;
            this.m_Button_Cam1.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam1, "m_Button_Cam1");
            this.m_Button_Cam1.Name = "m_Button_Cam1";
            this.m_Button_Cam1.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam1.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam1.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Button_Cam2
            // 
            this.m_Button_Cam2.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam2.CausesValidation = false;
            this.m_Button_Cam2.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam2, "m_Button_Cam2");
            this.m_Button_Cam2.Name = "m_Button_Cam2";
            this.m_Button_Cam2.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam2.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam2.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Button_Cam3
            // 
            this.m_Button_Cam3.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam3.CausesValidation = false;
            this.m_Button_Cam3.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam3, "m_Button_Cam3");
            this.m_Button_Cam3.Name = "m_Button_Cam3";
            this.m_Button_Cam3.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam3.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam3.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Button_Cam4
            // 
            this.m_Button_Cam4.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam4.CausesValidation = false;
            this.m_Button_Cam4.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam4, "m_Button_Cam4");
            this.m_Button_Cam4.Name = "m_Button_Cam4";
            this.m_Button_Cam4.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam4.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam4.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Button_Cam5
            // 
            this.m_Button_Cam5.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam5.CausesValidation = false;
            this.m_Button_Cam5.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam5, "m_Button_Cam5");
            this.m_Button_Cam5.Name = "m_Button_Cam5";
            this.m_Button_Cam5.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam5.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam5.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Button_Cam6
            // 
            this.m_Button_Cam6.BackColor = System.Drawing.Color.Gray;
            this.m_Button_Cam6.CausesValidation = false;
            this.m_Button_Cam6.ForeColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.m_Button_Cam6, "m_Button_Cam6");
            this.m_Button_Cam6.Name = "m_Button_Cam6";
            this.m_Button_Cam6.MouseLeave += new System.EventHandler(this.m_Button_Cam_MouseLeave);
            this.m_Button_Cam6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Button_Cam6.MouseEnter += new System.EventHandler(this.m_Button_Cam_MouseEnter);
            this.m_Button_Cam6.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Cam_Paint);
            // 
            // m_Led_CamEnabled_1
            // 
            this.m_Led_CamEnabled_1.CausesValidation = false;
            this.m_Led_CamEnabled_1.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_1, "m_Led_CamEnabled_1");
            this.m_Led_CamEnabled_1.Name = "m_Led_CamEnabled_1";
            this.m_Led_CamEnabled_1.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_1.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_1.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // m_Led_CamEnabled_2
            // 
            this.m_Led_CamEnabled_2.CausesValidation = false;
            this.m_Led_CamEnabled_2.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_2, "m_Led_CamEnabled_2");
            this.m_Led_CamEnabled_2.Name = "m_Led_CamEnabled_2";
            this.m_Led_CamEnabled_2.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_2.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_2.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // m_Led_CamEnabled_3
            // 
            this.m_Led_CamEnabled_3.CausesValidation = false;
            this.m_Led_CamEnabled_3.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_3, "m_Led_CamEnabled_3");
            this.m_Led_CamEnabled_3.Name = "m_Led_CamEnabled_3";
            this.m_Led_CamEnabled_3.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_3.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_3.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // m_Led_CamEnabled_4
            // 
            this.m_Led_CamEnabled_4.CausesValidation = false;
            this.m_Led_CamEnabled_4.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_4, "m_Led_CamEnabled_4");
            this.m_Led_CamEnabled_4.Name = "m_Led_CamEnabled_4";
            this.m_Led_CamEnabled_4.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_4.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_4.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // m_Led_CamEnabled_5
            // 
            this.m_Led_CamEnabled_5.CausesValidation = false;
            this.m_Led_CamEnabled_5.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_5, "m_Led_CamEnabled_5");
            this.m_Led_CamEnabled_5.Name = "m_Led_CamEnabled_5";
            this.m_Led_CamEnabled_5.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_5.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_5.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // m_Led_CamEnabled_6
            // 
            this.m_Led_CamEnabled_6.CausesValidation = false;
            this.m_Led_CamEnabled_6.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.m_Led_CamEnabled_6, "m_Led_CamEnabled_6");
            this.m_Led_CamEnabled_6.Name = "m_Led_CamEnabled_6";
            this.m_Led_CamEnabled_6.MouseLeave += new System.EventHandler(this.m_LED_Cam_MouseLeave);
            this.m_Led_CamEnabled_6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Cam_MouseDown);
            this.m_Led_CamEnabled_6.MouseEnter += new System.EventHandler(this.m_LED_Cam_MouseEnter);
            this.m_Led_CamEnabled_6.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Led_CamEnabled_Paint);
            // 
            // CTimeLine
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Gray;
            this.ControlBox = false;
            this.Controls.Add(this.m_Panel_ScaleTicks);
            this.Controls.Add(this.m_Led_CamEnabled_6);
            this.Controls.Add(this.m_Led_CamEnabled_5);
            this.Controls.Add(this.m_Led_CamEnabled_4);
            this.Controls.Add(this.m_Led_CamEnabled_3);
            this.Controls.Add(this.m_Led_CamEnabled_1);
            this.Controls.Add(this.m_Led_CamEnabled_2);
            this.Controls.Add(this.m_Panel_SearchScaleIndicator);
            this.Controls.Add(this.m_Button_Cam6);
            this.Controls.Add(this.m_Button_Cam5);
            this.Controls.Add(this.m_Button_Cam4);
            this.Controls.Add(this.m_Button_Cam3);
            this.Controls.Add(this.m_Button_Cam2);
            this.Controls.Add(this.m_Button_Cam1);
            this.Controls.Add(this.m_Panel_TimeLines);
            this.ForeColor = System.Drawing.Color.LightGoldenrodYellow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CTimeLine";
            this.ShowInTaskbar = false;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CTimeLine_MouseDown);
            this.Load += new System.EventHandler(this.CTimeLine_Load);
            this.ResumeLayout(false);

		}
		#endregion // autogenerated windows forms designer code -- - - InitializeComponent()

        /// <summary>
        /// Signature SetPlaybackEnabledLED uses to re-post itself to the UI thread.
        /// </summary>
        private delegate void Delegate_SetPlaybackEnabledLED(sbyte s8, bool b1, bool b2, bool b3);


        /// <summary>
        /// Tag object on each camera button and LED: the camera number the shared handlers act on,
        /// and whether the mouse is over that particular control.
        /// </summary>
        private class CamButtonTagInfo
        {
            public sbyte s8CamNum;
            /// <summary>
            /// Set by CamButton_MouseEnterOrLeave. m_Button_Cam_Paint reads it from both the
            /// button's tag and its LED's tag.
            /// </summary>
            public bool bMouseInside;

            public CamButtonTagInfo(sbyte CamNum)
            {
                s8CamNum = CamNum;
                bMouseInside = false;
            }
        }
    }
}
