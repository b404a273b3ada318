/*
 * Runs three pages of the setup wizard: the video storage page, the camera count and connection
 * page, and the computer setup page. The storage page checks the chosen directory and creates it
 * if needed, with a permission test on a new directory. It then hands the quota and directory to
 * G.VideoFileManager before moving on, and SetSliderMinMax sizes the quota slider in whole steps.
 * The computer setup page runs an eight-entry test table: a 200 ms sequencer timer, marshalled to
 * G.MainForm, advances m_s32CurrentTest_ComputerSetup only after the current test passes or is not
 * applicable. Each state change updates a status label and raises OnFindCamerasTestResult.
 * wpFindMyCameras_ComputerSetup_Init must run before the page is shown, because it creates the
 * table and the timers that the show and exit handlers start, stop and subscribe to.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Threading;

using Gui.Wizard;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.RecordedVideo;
using Syriren.Core;


namespace SyriRen.Evrotec.SetupWizard
{
  public partial class CSetupWizardForm : Form
  {
    /// <summary>
    /// Returns true only when CreateDirectory neither throws nor returns null; every failure path
    /// shows a localized reason through DisplayWarningMessage and returns false. The warning is
    /// cleared first so a message from an earlier attempt does not stay on screen after a success.
    /// An already existing directory also counts as success, since CreateDirectory does not fail
    /// for it.
    /// </summary>
    public bool CreateVideoPath ( string strNewPath )
    {
      DisplayWarningMessage( String.Empty );
      bool bPathIsValid = true;

      try
      {
        // CreateDirectory also creates any missing parent directories along the path.
        DirectoryInfo dir = Directory.CreateDirectory( strNewPath );
        if ( dir == null )
        {
          bPathIsValid = false;
          string strWarningMessage = GetDirectoryCreationErrorMessage( strNewPath, Properties.Resources.VideoFileManager_CheckYourEntryForErrorsAndTryAgain );
          DisplayWarningMessage( strWarningMessage );
        }
      }
      catch ( UnauthorizedAccessException )
      {
        // The specific catches must come before the general Exception catch, since C# rejects a
        // more derived catch placed after a base one; the order gives each case its own reason
        // text.
        bPathIsValid = false;
        string strWarningMessage = GetDirectoryCreationErrorMessage( strNewPath, Properties.Resources.VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory );
        DisplayWarningMessage( strWarningMessage );
      }
      catch ( PathTooLongException )
      {
        bPathIsValid = false;
        string strWarningMessage = GetDirectoryCreationErrorMessage( strNewPath, Properties.Resources.VideoFileManager_ThePathIsTooLong_PleaseTryAgainWithAShorterPath );
        DisplayWarningMessage( strWarningMessage );
      }
      catch ( Exception )
      {
        // Any other failure, such as invalid path characters (ArgumentException) or an
        // IOException, falls back to the generic check-your-entry advice.
        bPathIsValid = false;
        string strWarningMessage = GetDirectoryCreationErrorMessage( strNewPath, Properties.Resources.VideoFileManager_CheckYourEntryForErrorsAndTryAgain );
        DisplayWarningMessage( strWarningMessage );
      }

      return ( bPathIsValid );
    }


    /// <summary>
    /// Joins the localized "could not be created" text, with the directory name filled in, and the
    /// reason wrapped in parentheses, with nothing between them; for directory D and reason R the
    /// result is the formatted text for D followed directly by "(R)".
    /// </summary>
    private string GetDirectoryCreationErrorMessage ( string directoryName, string reasonAndRecommendation )
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat( CultureInfo.CurrentCulture, Properties.Resources.VideoFileManager_TheDirectory0CouldNotBeCreated_Format, directoryName );
      sb.AppendFormat( CultureInfo.CurrentCulture, "(" );
      sb.AppendFormat( CultureInfo.CurrentCulture, reasonAndRecommendation );
      sb.AppendFormat( CultureInfo.CurrentCulture, ")" );
      return sb.ToString();
    }

    /// <summary>
    /// Logs the new quota and directory, then pushes both into G.VideoFileManager before calling
    /// LoadAllSegmentsIndexes, so the indexes are reloaded against the newly chosen root rather
    /// than the old one.
    /// </summary>
    private void SaveDiskQuotaInfo ()
    {
      // StrFormatByteSize renders the byte count as readable size text for the event log only; the
      // stored quota stays in bytes.
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW setting disk quota to {0}", Shlwapi.StrFormatByteSize( m_s64TotalEvrotecAlloc_Bytes ) ), false );
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW setting video directory to {0}", m_strChosenPath ), false );
      m_bDiskPathInfoHasBeenSaved = true;
      G.VideoFileManager.DiskQuotaBytes = m_s64TotalEvrotecAlloc_Bytes;
      G.VideoFileManager.RootVideoDirectory = m_strChosenPath;
      G.VideoFileManager.LoadAllSegmentsIndexes( null );
    }

    /// <summary>
    /// Next handler for the storage page. A path that fails ValidatePath keeps the wizard on this
    /// page. A directory that already exists is accepted as is; a missing one is created and then
    /// checked with TestRootVideoDirectoryPermissions. Only on success are the quota and path saved
    /// and the wizard moved on; otherwise it stays on the current page.
    /// </summary>
    private void m_wpSetupEvrotecVideoStorage_CloseFromNext ( object sender, PageEventArgs e )
    {
      if ( !ValidatePath() )
      {
        // Pointing e.Page back at this same page cancels the move forward.
        e.Page = m_wpSetupEvrotecVideoStorage;
        return;
      }
      DisplayWarningMessage( String.Empty );
      bool bValidRootDirectory = false;
      bValidRootDirectory = Directory.Exists( m_strChosenPath );
      if ( !bValidRootDirectory )
      {
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW is creating new video root path {0}", m_strChosenPath ), false );
        bValidRootDirectory = CreateVideoPath( m_strChosenPath );
        if ( bValidRootDirectory )
        {
          // Creation can succeed while the account still lacks the access the video manager needs,
          // so a new directory is tested separately and reported with the permission message.
          bValidRootDirectory = VideoFileManager.TestRootVideoDirectoryPermissions( m_strChosenPath );
          if ( !bValidRootDirectory )
          {
            string strWarningMessage = GetDirectoryCreationErrorMessage( m_strChosenPath, Properties.Resources.VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory );
            DisplayWarningMessage( strWarningMessage );
          }
        }
      }

      WizardPage pageSkipTo = null;
      if ( bValidRootDirectory )
      {
        SaveDiskQuotaInfo();

        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW, leaving Setup Evrotec Video Storage page" ), false );
        m_bUserAdvancedBeyondDiskUsagePage = true;
        // GetNextPage can return null; then e.Page is left alone and the wizard takes its default
        // next page.
        pageSkipTo = GetNextPage();
      }
      else
      {
        // Path was not valid, force wizard to wait for a valid path.
        pageSkipTo = m_MyWizard.Page;
      }

      // The cursor is reset whether the page is left or kept.
      ChangeCursor_ThreadSafe( Cursors.Default );
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Back handler: it saves nothing, so a quota or path entered here only takes effect when
    /// leaving by Next.
    /// </summary>
    private void m_wpSetupEvrotecVideoStorage_CloseFromBack ( object sender, PageEventArgs e )
    {
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW leaving disk quota page" ), false );
      ChangeCursor_ThreadSafe( Cursors.Default );

      WizardPage pageSkipTo = GetBackPage();
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Chooses fewer decimals as the size grows: under one C.s64OneGB two digits, under 100 of them
    /// one digit, otherwise none. For example, 3 × C.s64OneGB / 2 bytes gives 1.5, and 250 ×
    /// C.s64OneGB gives 250. Math.Round uses its default midpoint rounding to even.
    /// </summary>
    private string strFormattedGBytes ( Int64 s64Bytes )
    {
      int nNumDigitsAfterDecimalPoint = 1;

      if ( s64Bytes < C.s64OneGB )
      {
        nNumDigitsAfterDecimalPoint = 2;
      }
      else if ( s64Bytes < 100 * C.s64OneGB )
      {
        nNumDigitsAfterDecimalPoint = 1;
      }
      else
      {
        nNumDigitsAfterDecimalPoint = 0;
      }

      // Round it off to the approriate number of decimal places
      double fGBytes = (double)s64Bytes / (double)C.s64OneGB;
      double fRounded = Math.Round( fGBytes, nNumDigitsAfterDecimalPoint );

      // Format the text
      string strResult = string.Format( CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_ffGB_Rounded, fRounded );

      // All done
      return strResult;

    }

    /// <summary>
    /// Sets the trackbar range so that one trackbar unit equals m_s64SliderStep_Bytes. The maximum
    /// is existing recordings plus free space, rounded down to a whole number of steps. For
    /// example, 300 × C.s64OneMB falls in the under-512 band: the step is 8 × C.s64OneMB, the
    /// maximum becomes 296 × C.s64OneMB (37 steps), and a tick is drawn every 4 steps.
    /// </summary>
    private void SetSliderMinMax ()
    {
      m_s64SliderMin_Bytes = 0;
      m_TrackBar_MaxSpaceAdjust.Minimum = 0;

      // The MAX = the amount allocated for use by previously recoreded videos + the freee space available on the selected disk
      // This way they can't go below the previous Qouta setting
      m_s64SliderMax_Bytes = m_s64ExistingEvrotecFiles_Bytes + m_s64FreeSpace_Bytes;

      // What step size do we use?
      int nNumTicks = 1;
      // Bands are tested in ascending order and the first match wins, so each maximum gets exactly
      // one step size and tick spacing.
      if ( m_s64SliderMax_Bytes < ( 256 * C.s64OneMB ) )
      {
        m_s64SliderStep_Bytes = C.s64OneMB;
        nNumTicks = 10;
      }
      else if ( m_s64SliderMax_Bytes < ( 512 * C.s64OneMB ) )
      {
        m_s64SliderStep_Bytes = 8 * C.s64OneMB;
        nNumTicks = 4;
      }
      else if ( m_s64SliderMax_Bytes < ( C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 16 * C.s64OneMB;
        nNumTicks = 8;
      }
      else if ( m_s64SliderMax_Bytes < ( 5 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 64 * C.s64OneMB;
        nNumTicks = 16;
      }
      else if ( m_s64SliderMax_Bytes < ( 10 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 128 * C.s64OneMB;
        nNumTicks = 8;
      }
      else if ( m_s64SliderMax_Bytes < ( 20 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 256 * C.s64OneMB;
        nNumTicks = 4;
      }
      else if ( m_s64SliderMax_Bytes < ( 50 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 512 * C.s64OneMB;
        nNumTicks = 4;
      }
      else if ( m_s64SliderMax_Bytes < ( 100 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = C.s64OneGB;
        nNumTicks = 5;
      }
      else if ( m_s64SliderMax_Bytes < ( 200 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 2 * C.s64OneGB;
        nNumTicks = 5;
      }
      else if ( m_s64SliderMax_Bytes < ( 500 * C.s64OneGB ) )
      {
        m_s64SliderStep_Bytes = 5 * C.s64OneGB;
        nNumTicks = 4;
      }
      else
      {
        // Above every band the step is 10 × C.s64OneGB and nNumTicks stays 1, so every step gets a
        // tick. Larger steps keep the step count small enough for the int trackbar Maximum.
        m_s64SliderStep_Bytes = 10 * C.s64OneGB;
      }


      // Adjust Max so that it is a multiple of m_s64SliderStep_Bytes
      m_s64SliderMax_Bytes = ( m_s64SliderMax_Bytes / m_s64SliderStep_Bytes ) * m_s64SliderStep_Bytes;

      // Set tictback max and trick size
      m_TrackBar_MaxSpaceAdjust.Maximum = (int)( m_s64SliderMax_Bytes / m_s64SliderStep_Bytes );
      // TickFrequency counts trackbar units, so 16 ticks at a 64 × C.s64OneMB step puts one mark
      // every 1024 × C.s64OneMB.
      m_TrackBar_MaxSpaceAdjust.TickFrequency = nNumTicks;

    }

    /// <summary>
    /// Defaults the connection choice to the USB radio button and passes each of the seven camera
    /// picture boxes to CBitmapRegion.CreateControlRegion with a bitmap: the first gets the
    /// discovered icon, the second the not-discovered icon and the other five the disabled icon.
    /// </summary>
    private void wpFindMyCameras_GetNumCams_Init ()
    {
      m_RadioButton_Connection_SyriRenUSB.Checked = true;
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam, MyBitmaps.CameraIcon_Discovered, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam1, MyBitmaps.CameraIcon_NotDiscovered, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam2, MyBitmaps.CameraIcon_Disabled, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam3, MyBitmaps.CameraIcon_Disabled, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam4, MyBitmaps.CameraIcon_Disabled, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam5, MyBitmaps.CameraIcon_Disabled, null );
      CBitmapRegion.CreateControlRegion( m_PictureBox_Icon_Cam6, MyBitmaps.CameraIcon_Disabled, null );
    }

    /// <summary>
    /// Warns with a tooltip when the chosen count is below the number of cameras the camera manager
    /// detected, then stores the count as a byte in u8NumCamerasExpected. Writing the same value
    /// back does not re-enter this handler, because NumericUpDown raises ValueChanged only when the
    /// value actually changes.
    /// </summary>
    private void m_NumericUpDown_HowManyCameras_ValueChanged ( object sender, System.EventArgs e )
    {
      string strTipText = null;

      if ( m_NumericUpDown_HowManyCameras.Value < G.CameraMgr.u8NumCameras_Detected )
      {
        // We need to display a tool tip
        strTipText = string.Format( CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FindCameras_HowMany, G.CameraMgr.u8NumCameras_Detected );
        SetProblemTooltip( string.Empty, strTipText, m_NumericUpDown_HowManyCameras );
      }

      // Push the values of the numeric up down into the Camera Manager to update whatever we are supposed to here
      G.CameraMgr.u8NumCamerasExpected = (byte)( m_NumericUpDown_HowManyCameras.Value );

      // Kickstart the model
      if ( G.CameraMgr.u8NumCamerasExpected >= m_NumericUpDown_HowManyCameras.Minimum && G.CameraMgr.u8NumCamerasExpected <= m_NumericUpDown_HowManyCameras.Maximum )
        m_NumericUpDown_HowManyCameras.Value = G.CameraMgr.u8NumCamerasExpected;
    }

    /// <summary>
    /// Restores the expected camera count from the camera manager, then puts all cameras in live
    /// mode. The range check matters because assigning a NumericUpDown Value outside Minimum to
    /// Maximum throws ArgumentOutOfRangeException. In find-cameras-only mode Back is forced off
    /// here and turned back on when the page is left by Next.
    /// </summary>
    private void wpFindMyCameras_GetConfig_ShowFromNext ( object sender, EventArgs e )
    {
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW entering Find My Cameras GetConfig page" ), false );
      EnableBackButton_ThreadSafe( GetBackPage() != null );
      if ( bRunningFindMyCamerasOnly ) m_MyWizard.btnBack.Enabled = false;

      // Start in live mode
      if ( G.CameraMgr.u8NumCamerasExpected >= m_NumericUpDown_HowManyCameras.Minimum && G.CameraMgr.u8NumCamerasExpected <= m_NumericUpDown_HowManyCameras.Maximum )
        m_NumericUpDown_HowManyCameras.Value = G.CameraMgr.u8NumCamerasExpected;
      G.CameraMgr.EnableAllCameras_LiveMode( true );
    }

    /// <summary>
    /// Arriving by Back runs the same setup as arriving by Next.
    /// </summary>
    private void wpFindMyCameras_GetConfig_ShowFromBack ( object sender, EventArgs e )
    {
      wpFindMyCameras_GetConfig_ShowFromNext( sender, e );
    }

    /// <summary>
    /// Maps the checked radio button to G.MainForm.NetworkConnectionType. If none of the three is
    /// checked, the main form's setting is left as it was and only the log text marks the case.
    /// </summary>
    private void wpFindMyCameras_GetConfig_CloseFromNext ( object sender, PageEventArgs e )
    {
      if ( bRunningFindMyCamerasOnly ) m_MyWizard.btnBack.Enabled = true;

      string strNetworkConnectionType = String.Empty;

      if ( m_RadioButton_Connection_SyriRenUSB.Checked )
      {
        G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.SyriRenUSB;
        strNetworkConnectionType = "SyriRen USB";
      }
      else if ( m_RadioButton_Connection_OtherHomePlug.Checked )
      {
        G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.OtherHomePlug;
        strNetworkConnectionType = "Other HomePlug";
      }
      else if ( m_RadioButton_Connection_OtherLAN.Checked )
      {
        G.MainForm.NetworkConnectionType = CMainForm.NetworkConnectionTypes.NonHomePlug;
        strNetworkConnectionType = "Other LAN";
      }
      else
      {
        strNetworkConnectionType = "Huh?";
      }

      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW leaving Find My Cameras GetConfig page, NumCams: {0}, Network Connection Method: {1}", m_NumericUpDown_HowManyCameras.Value, strNetworkConnectionType ), false );
      ChangeCursor_ThreadSafe( Cursors.Default );

      WizardPage pageSkipTo = GetNextPage();
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Leaving by Back changes no connection setting and does not re-enable the Back button that
    /// was disabled on show.
    /// </summary>
    private void wpFindMyCameras_GetConfig_CloseFromBack ( object sender, PageEventArgs e )
    {
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW leaving Find My Cameras GetConfig page" ), false );
      ChangeCursor_ThreadSafe( Cursors.Default );

      WizardPage pageSkipTo = GetBackPage();
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Builds the test table that the sequencer walks by index. Entries 0 to 3 share the USB group
    /// and therefore one status label. Entry 7 uses Test_None, which has no label, and only marks
    /// completion. The timeout timer is one-shot and has no SynchronizingObject, so it fires on a
    /// pool thread. The sequencer and one-second timers fire on G.MainForm's thread.
    /// </summary>
    private void wpFindMyCameras_ComputerSetup_Init ()
    {
      // List of tests
      m_s32ComputerSetup_NumTests = 8;
      m_TestInfo_ComputerSetup = new TestInfo_ComputerSetup[ m_s32ComputerSetup_NumTests ];
      m_TestInfo_ComputerSetup[ 0 ] = new TestInfo_ComputerSetup( "Adapter Found", ComputerSetup_HighLevelTests.Test_ConfigureUSB );
      m_TestInfo_ComputerSetup[ 1 ] = new TestInfo_ComputerSetup( "Adapter Enabled", ComputerSetup_HighLevelTests.Test_ConfigureUSB );
      m_TestInfo_ComputerSetup[ 2 ] = new TestInfo_ComputerSetup( "Adapter Setup", ComputerSetup_HighLevelTests.Test_ConfigureUSB );
      m_TestInfo_ComputerSetup[ 3 ] = new TestInfo_ComputerSetup( "Adapter Initialized", ComputerSetup_HighLevelTests.Test_ConfigureUSB );
      m_TestInfo_ComputerSetup[ 4 ] = new TestInfo_ComputerSetup( "Windows Firewall", ComputerSetup_HighLevelTests.Test_ConfigureWindowsFirewall );
      m_TestInfo_ComputerSetup[ 5 ] = new TestInfo_ComputerSetup( "Other Firewall Tests", ComputerSetup_HighLevelTests.Test_CheckOtherFirewalls );
      m_TestInfo_ComputerSetup[ 6 ] = new TestInfo_ComputerSetup( "Conflicting Adapters", ComputerSetup_HighLevelTests.Test_Conflicting169Adapter );
      m_TestInfo_ComputerSetup[ 7 ] = new TestInfo_ComputerSetup( "AllComplete", ComputerSetup_HighLevelTests.Test_None );

      // Init and Run timers
      m_Timer_FindCameras_TimeoutTimer = new System.Timers.Timer();
      m_Timer_FindCameras_TimeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler( m_Timer_FindCameras_TimeoutTimer_Elapsed );
      m_Timer_FindCameras_TimeoutTimer.AutoReset = false;

      m_Timer_FindCameras_TestSequencer = new System.Timers.Timer();
      m_Timer_FindCameras_TestSequencer.Interval = 200; // Start first test after 200 mSec
      m_Timer_FindCameras_TestSequencer.Enabled = false;
      m_Timer_FindCameras_TestSequencer.SynchronizingObject = G.MainForm; // Run things on GUI thread, use windows message queue.
      m_Timer_FindCameras_TestSequencer.AutoReset = true;

      m_Timer_FindCameras_OneSecTick = new System.Timers.Timer();
      m_Timer_FindCameras_OneSecTick.Interval = 1000;
      m_Timer_FindCameras_OneSecTick.Stop();
      m_Timer_FindCameras_OneSecTick.SynchronizingObject = G.MainForm; // Run things on GUI thread, use windows message queue.
      m_Timer_FindCameras_OneSecTick.AutoReset = true;

      // -1 means no test has started; the sequencer pre-increments it to reach index 0 on its
      // first advancing tick.
      m_s32CurrentTest_ComputerSetup = -1;

      // Conflicting 169 Adapter, used on first pass, skipped on 2nd pass
      m_bSkipConflictingAdaptersTest = false;

      // USB setup, reset first warning status
      m_bUsbSetupFailure_FirstWarningIssued = false;
    }

    /// <summary>
    /// Raised only when a test's state changes to passed or failed, never for waiting, not tested
    /// or not applicable.
    /// </summary>
    public event FindCamerasTestResultEvent OnFindCamerasTestResult;

    /// <summary>
    /// Acts only when the state actually changes, so repeating the same state neither redraws, logs
    /// nor raises the event. Indexes at or beyond the table size are ignored. Failures are logged
    /// with the true flag and passes with false; other states are not logged.
    /// </summary>
    private void FindCameras_ComputerSetup_UpdateTestState ( int s32TestIndex, StepState NewState )
    {
      if ( s32TestIndex >= m_s32ComputerSetup_NumTests ) return;

      TestInfo_ComputerSetup tst = m_TestInfo_ComputerSetup[ s32TestIndex ];

      if ( NewState != tst.state )
      {
        tst.state = NewState;
        UpdateHighLevelTestStatusGraphic( s32TestIndex, tst.hlt, NewState );

        // Log test results.  ( TestEquipment/MainForm will handle showing real time messages )
        if ( NewState == StepState.State_Failed )
        {
          G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW ComputerSetup:{0} test result:  {1}", tst.strDescription, tst.state ), true );
        }
        else if ( tst.state == StepState.State_Passed )
        {
          G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW ComputerSetup:{0} test result:  {1}", tst.strDescription, tst.state ), false );
        }

        // Alert listeners of test outcome
        if ( ( OnFindCamerasTestResult != null ) )
        {
          if ( NewState == StepState.State_Passed )
          {
            OnFindCamerasTestResult( this, new FindCamerasTestEventArgs( s32TestIndex, FindCamerasTestEventArgs.EventTypes.Passed ) );
          }
          else if ( NewState == StepState.State_Failed )
          {
            OnFindCamerasTestResult( this, new FindCamerasTestEventArgs( s32TestIndex, FindCamerasTestEventArgs.EventTypes.Failed ) );
          }
        }
      }
    }

    /// <summary>
    /// Shows a test's state on its group's label. Not-applicable states change nothing, and passes
    /// of tests 0 to 2 are skipped, so the USB label keeps the waiting mark through its first three
    /// steps and only turns green when test 3 passes. For example, index 0 waiting sets the mark,
    /// index 0 passing is ignored, index 1 waiting sets it again, and index 3 passing finally shows
    /// green.
    /// </summary>
    private void UpdateHighLevelTestStatusGraphic ( int s32TestIndex, ComputerSetup_HighLevelTests hlt, StepState state )
    {
      if ( state == StepState.State_NotApplicable ) return;

      // The first adapter tests leave the status graphic alone when they pass
      if ( state == StepState.State_Passed )
      {
        switch ( s32TestIndex )
        {
          case 0:
          case 1:
          case 2:
            return;
        }
      }

      // This method can be called from various threads.  We need to make sure the status graphic updates get executed on
      // the GUI thread.
      if ( InvokeRequired )
      {
        Delegate_Int_HLT_StepState d = UpdateHighLevelTestStatusGraphic;
        BeginInvoke( d, new object[] { s32TestIndex, hlt, state } );
        return;
      }

      // Which graphic?
      Label lblStatus = null;

      switch ( hlt )
      {
        case ComputerSetup_HighLevelTests.Test_ConfigureUSB: lblStatus = m_Label_ComputerSetup_ConfigureUsb_Status; break;
        case ComputerSetup_HighLevelTests.Test_ConfigureWindowsFirewall: lblStatus = m_Label_ComputerSetup_ConfigureWindowsFirewall_Status; break;
        case ComputerSetup_HighLevelTests.Test_CheckOtherFirewalls: lblStatus = m_Label_ComputerSetup_CheckOtherFirewalls_Status; break;
        case ComputerSetup_HighLevelTests.Test_Conflicting169Adapter: lblStatus = m_Label_ComputerSetup_Conflicting169AdapterCheck_Status; break;
        // Test_None and any other group have no label, so the completion entry never changes the
        // display.
        default:
          return;
      }

      // Each state gets its own glyph character drawn in a dedicated font and colour. Not tested
      // only blanks the text and keeps the previous colour.
      switch ( state )
      {
        case StepState.State_Waiting:
          lblStatus.Text = ( "4" );
          lblStatus.Font = m_Font_RightArrow;
          lblStatus.ForeColor = Color.Black;
          break;
        case StepState.State_Failed:
          lblStatus.Text = ( "r" );
          lblStatus.Font = m_Font_RedX;
          lblStatus.ForeColor = Color.Red;
          break;
        case StepState.State_NotTested:
          lblStatus.Text = ( " " );
          lblStatus.Font = m_Font_RedX;
          break;
        case StepState.State_Passed:
          lblStatus.ForeColor = Color.Green;
          lblStatus.Font = m_Font_GreenCheck;
          lblStatus.Text = ( "a" );
          break;
      }
    }

    /// <summary>
    /// Same marshalling pattern as the status graphic: calls from other threads are queued to the
    /// GUI thread with BeginInvoke and return before the text changes.
    /// </summary>
    private void FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe ( string msg )
    {
      if ( InvokeRequired )
      {
        Delegate_String d = FindCameras_ComputerSetup_UpdateDetailsText_ThreadSafe;
        BeginInvoke( d, new object[] { msg } );
        return;
      }

      m_Label_ComputerSetup_Details.Text = msg;
    }

    /// <summary>
    /// Runs every 200 ms on the GUI thread and advances only when nothing has started or the
    /// current test passed or is not applicable. A waiting or failed test holds the sequence while
    /// the timer keeps polling. For example, after show the index is -1: the first tick marks test
    /// 0 waiting and starts it, and later ticks return until test 0 passes.
    /// </summary>
    private void m_Timer_FindCameras_ComputerSetup_TestSequencer_Elapsed ( object sender, System.Timers.ElapsedEventArgs e )
    {
      // If the tests have been completed.
      if ( m_s32CurrentTest_ComputerSetup >= 7 ) return;

      // Is the test finished "processing"
      if ( m_s32CurrentTest_ComputerSetup == -1 || m_TestInfo_ComputerSetup[ m_s32CurrentTest_ComputerSetup ].state == StepState.State_Passed || m_TestInfo_ComputerSetup[ m_s32CurrentTest_ComputerSetup ].state == StepState.State_NotApplicable )
      {
        // Setup and start next test

        FindCameras_ComputerSetup_UpdateTestState( ++m_s32CurrentTest_ComputerSetup, StepState.State_Waiting ); // Indicate that we are processing this test

        // Once index 7 is reached its completion start has been issued, and every later tick
        // returns at the top check.
        G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW starting test ComputerSetup:{0}...", m_TestInfo_ComputerSetup[ m_s32CurrentTest_ComputerSetup ].strDescription ), false );
        switch ( m_s32CurrentTest_ComputerSetup )
        {
          // Setup Tests
          case 0: Test_NetworkAdapterFound_Start(); break;
          case 1: Test_NetworkAdaterEnabled_Start(); break;
          case 2: Test_NetworkAdapterConfigured_Start(); break;
          case 3: Test_IntellonApiInit_Start(); break;

          // Firewall tests ( post networking setup, prior to camera discovery )
          case 4: Test_WindowsFirewallTests_Start(); break;
          case 5: Test_NonWindowsFirewallTests_Start(); break;

          // Conflicting network adapters ( first pass only )
          case 6: Test_Conflicting169Adapters_Start(); break;

          // Indicate completion
          case 7: Test_ComputerSetup_AllTestsComplete_Start(); break;
        }

      }
    }

    /// <summary>
    /// Runs on a pool thread, so it sets the thread culture first to get localized text. It acts
    /// only while test 3 is current: if the Intellon API became ready in time, nothing happens;
    /// otherwise the USB failure reason is set to ApiNotInitialized and UsbProblemDetected is
    /// called.
    /// </summary>
    private void m_Timer_FindCameras_TimeoutTimer_Elapsed ( object sender, System.Timers.ElapsedEventArgs e )
    {
      SyriRenCultureManager.SetThreadCulture();

      switch ( m_s32CurrentTest_ComputerSetup )
      {
        // We were waiting for the Intellon API to init
        case 3:
          if ( CIntellonUtils.bIntellonApiReady ) return;
          m_UsbFailureReason = UsbFailureReasons.ApiNotInitialized;
          UsbProblemDetected();
          break;
      }
    }

    /// <summary>
    /// Stops the timers before leaving, then sets camera discovery to its first pass for the pages
    /// that follow.
    /// </summary>
    private void m_wpFindMyCameras_ComputerSetup_CloseFromNext ( object sender, PageEventArgs e )
    {
      FindCameras_ComputerSetup_CleanUpForPageExit();

      ChangeCursor_ThreadSafe( Cursors.Default );

      m_CameraDiscoveryPhase = CameraDiscoveryPhase.FirstPass; // Set next state

      WizardPage pageSkipTo = GetNextPage();
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Stops the timers and unsubscribes the sequencer without changing the discovery phase.
    /// </summary>
    private void m_wpFindMyCameras_ComputerSetup_CloseFromBack ( object sender, PageEventArgs e )
    {
      FindCameras_ComputerSetup_CleanUpForPageExit();

      WizardPage pageSkipTo = GetBackPage();
      if ( pageSkipTo != null ) e.Page = pageSkipTo;
    }

    /// <summary>
    /// Shows a wait cursor and disables Next. The USB label is shown only for the USB or other
    /// HomePlug connections, and the USB failure reason is reset. It then subscribes the sequencer
    /// handler, sets every test to not tested and starts the sequencer from -1. Each show must be
    /// followed by FindCameras_ComputerSetup_CleanUpForPageExit before the next one; otherwise the
    /// handler is subscribed twice and each tick would run it twice.
    /// </summary>
    private void m_wpFindMyCameras_ComputerSetup_ShowFromNext ( object sender, System.EventArgs e )
    {
      ChangeCursor_ThreadSafe( Cursors.WaitCursor );
      EnableBackButton_ThreadSafe( GetBackPage() != null );
      m_MyWizard.btnNext.Text = Properties.Resources.WizardNext;
      EnableNextButton_ThreadSafe( false );

      m_PictureBox_ComputerSetup_Animation.Show();

      // Start the tests
      m_Label_ComputerSetup_ClickNext.Hide();

      m_Label_ComputerSetup_ConfigureUsb.Visible = ( m_RadioButton_Connection_SyriRenUSB.Checked || m_RadioButton_Connection_OtherHomePlug.Checked );
      m_Label_ComputerSetup_ConfigureUsb_Status.Visible = ( m_RadioButton_Connection_SyriRenUSB.Checked || m_RadioButton_Connection_OtherHomePlug.Checked );

      m_UsbFailureReason = UsbFailureReasons.Undefined;

      m_Label_ComputerSetup_Conflicting169Adapter.Text = FirstRunWizardResources.FRW_FindMyCameras_CheckConflictingNetworkAdapters;

      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW entering Find My Cameras, Computer Setup page." ), false );

      m_Timer_FindCameras_TestSequencer.Elapsed += new System.Timers.ElapsedEventHandler( m_Timer_FindCameras_ComputerSetup_TestSequencer_Elapsed );

      // Initialize status
      for ( int i = 0; i < m_s32ComputerSetup_NumTests; i++ )
      {
        // UpdateTestState skips entries already in the not-tested state, so only labels showing
        // another state are blanked.
        FindCameras_ComputerSetup_UpdateTestState( i, StepState.State_NotTested );
      }
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW Find Cameras, computer setup, tests initialized." ), false );

      // Start first test to get the ball rolling
      m_s32CurrentTest_ComputerSetup = -1;
      m_Timer_FindCameras_TestSequencer.Start();
    }

    private void m_wpFindMyCameras_ComputerSetup_ShowFromBack ( object sender, System.EventArgs e )
    {
      m_wpFindMyCameras_ComputerSetup_ShowFromNext( sender, e );
    }

    /// <summary>
    /// Resets every state and the index but leaves the timers alone; if the sequencer is running,
    /// its next tick sees -1 and starts again at test 0.
    /// </summary>
    private void wpFindMyCameras_ComputerSetup_RestartTests ()
    {
      for ( int i = 0; i < m_s32ComputerSetup_NumTests; i++ )
      {
        FindCameras_ComputerSetup_UpdateTestState( i, StepState.State_NotTested );
      }
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW Find Cameras, computer setup, restarting tests." ), false );
      // Start first test to get the ball rolling
      m_s32CurrentTest_ComputerSetup = -1;
    }

    /// <summary>
    /// Stops all three timers so no further ticks or timeouts reach the page after it closes. It
    /// then detaches the sequencer handler; removing it through a new delegate instance works
    /// because delegates compare equal by target and method.
    /// </summary>
    private void FindCameras_ComputerSetup_CleanUpForPageExit ()
    {
      m_Timer_FindCameras_OneSecTick.Stop();
      m_Timer_FindCameras_TestSequencer.Stop();
      m_Timer_FindCameras_TimeoutTimer.Stop();
      ChangeCursor_ThreadSafe( Cursors.Default );
      m_Timer_FindCameras_TestSequencer.Elapsed -= new System.Timers.ElapsedEventHandler( m_Timer_FindCameras_ComputerSetup_TestSequencer_Elapsed );
      G.MsgToEventLog( string.Format( CultureInfo.InvariantCulture, "FRW leaving Find My Cameras, Computer Setup page" ), false );
    }


  }
}
