/*
 * Drives the wizard's camera-troubleshooting pages and the video-storage page, where the user
 * picks a directory and a disk quota for recorded video. A path entered, browsed for or restored
 * passes through the strChosenPath setter, which raises m_OnChosenPathChanged only when the path
 * really changes; CSetupWizardForm_OnChosenPathChanged, when wired to that event, validates the
 * path and measures existing usage. It then fills the pie chart and trackbar. The byte-count
 * fields, m_diChosenDrive and the slider min, step and max fields are shared by these methods. The
 * pie items must exist, and SetSliderMinMax must have run, before trackbar or text-box edits call
 * UpdateDiskAllocationGui.
 */
using System;
using System.Globalization;

using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Syriren.Core;
using Syriren.Core.Types;
using SyriRen.Controls.PieChart;

using SyriRen.Evrotec.FirstRunWizard;
using SyriRen.Evrotec.RecordedVideo;

namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : Form
    {
        // ==================================================================================================================
        // -------------------------------------------------------------------------------------------------------------------------
        // Event Handlers
        // -------------------------------------------------------------------------------------------------------------------------
        // ==================================================================================================================
        #region ShowPage & ClosePage & BackPage Handlers

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_1_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Leaving backwards: reset the cursor, then override the wizard's target only when
            // GetBackPage gives a page; on null the wizard keeps its own default target.
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage nextPage = GetBackPage();
            
            if (nextPage != null)
            {
                e.Page = nextPage;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_1_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Same as the back handler, but the target comes from GetNextPage; a null result
            // leaves the wizard's default next page in place.
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage nextPage = GetNextPage();

            if (nextPage !=null)
            {
                e.Page = nextPage;
            }            
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_1_ShowFromBack(object sender, EventArgs e)
        {
            // Arriving from either direction configures the page the same way, so this reuses the
            // forward handler.
            m_wpFindMyCameras_Troubleshooting_1_ShowFromNext(sender, e);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_1_ShowFromNext(object sender, EventArgs e)
        {
            // Invariant culture keeps the logged counts independent of the user's locale.
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW entering FindMyCameras, Troubleshooting 1 page (looking for {0} cameras, found {1})", G.CameraMgr.u8NumCamerasExpected, G.CameraMgr.u8NumCameras_Detected), false);

            // Without HomePlug networking, step 1 gets its first text and step 2 and its number
            // are hidden; otherwise step 1 gets the second text and step 2 is shown again. It must
            // be shown again explicitly, because a previous visit may have hidden it.
            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
            {
                //If there are no Homeplug network-- don't display ethernect networking stuff.
                m_Label_FindMyCameras_Troubleshooting1_Step1.Text     = "" + FirstRunWizardResources.FRW_Troubleshooting1_Step1_Text1;
                m_Label_FindMyCameras_Troubleshooting1_Step2.Visible  = false;
                m_Label_Number_FindMyCameras_Troubleshooting1_Step2.Visible = false;
            }
            else
            {
                m_Label_FindMyCameras_Troubleshooting1_Step1.Text     = "" + FirstRunWizardResources.FRW_Troubleshooting1_Step1_Text2;
                m_Label_FindMyCameras_Troubleshooting1_Step2.Visible  = true;
                m_Label_Number_FindMyCameras_Troubleshooting1_Step2.Visible = true;
                m_Label_FindMyCameras_Troubleshooting1_Step2.Text     = "" + FirstRunWizardResources.FRW_Troubleshooting1_Step2_Text1;
            }

            // Back is enabled only when GetBackPage finds a page to return to.
            EnableBackButton_ThreadSafe( GetBackPage() != null);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_2_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
        {
            // The forward target comes from GetNextPage and is applied only when it is not null.
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage nextPage = GetNextPage();

            if (nextPage != null)
            {
                e.Page = nextPage;
            }            
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_2_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // The backward target comes from GetBackPage and is applied only when it is not null.
            ChangeCursor_ThreadSafe(Cursors.Default);
            Gui.Wizard.WizardPage nextPage = GetBackPage();
            
            if (nextPage != null)
            {
                e.Page = nextPage;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_2_ShowFromNext(object sender, EventArgs e)
        {
            // Logs the expected and detected camera counts on entry, as the first troubleshooting
            // page does.
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW entering FindMyCameras, Troubleshooting 2 page (looking for {0} cameras, found {1})", G.CameraMgr.u8NumCamerasExpected, G.CameraMgr.u8NumCameras_Detected), false);

            // NonHomePlug layout: step 1 is greyed out in silver, step 2 is drawn in the normal
            // text colour, and steps 3 and 4 are hidden along with their numbers.
            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
            {
                m_Label_FindMyCameras_Troubleshooting2_Step1.ForeColor          = System.Drawing.Color.Silver;
                m_Label_Number_FindMyCameras_Troubleshooting2_Step1.ForeColor   = System.Drawing.Color.Silver;
                m_Label_FindMyCameras_Troubleshooting2_Step1.Text               = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step1_Text1;
                m_Label_FindMyCameras_Troubleshooting2_Step2.ForeColor          = System.Drawing.SystemColors.ControlText;
                m_Label_FindMyCameras_Troubleshooting2_Step2.Text               = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step2_Text1;
                m_Label_FindMyCameras_Troubleshooting2_Step3.Visible            = false;
                m_Label_FindMyCameras_Troubleshooting2_Step4.Visible            = false;
                m_Label_Number_FindMyCameras_Troubleshooting2_Step3.Visible     = false;
                m_Label_Number_FindMyCameras_Troubleshooting2_Step4.Visible     = false;
            }
            else
            {
                // HomePlug layout: steps 1 and 2 are both greyed out, and steps 3 and 4 are made
                // visible with their texts. Visibility is set every time because the other branch
                // may have hidden these labels on an earlier visit.
                m_Label_Number_FindMyCameras_Troubleshooting2_Step1.Visible = true;
                m_Label_FindMyCameras_Troubleshooting2_Step1.ForeColor = System.Drawing.Color.Silver;
                m_Label_FindMyCameras_Troubleshooting2_Step1.Text = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step1_Text2;
                m_Label_Number_FindMyCameras_Troubleshooting2_Step2.Visible     = true;

                m_Label_Number_FindMyCameras_Troubleshooting2_Step2.Visible     = true;
                m_Label_FindMyCameras_Troubleshooting2_Step2.ForeColor = System.Drawing.Color.Silver;
                m_Label_FindMyCameras_Troubleshooting2_Step2.Text = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step2_Text2;

                m_Label_FindMyCameras_Troubleshooting2_Step3.Visible            = true;
                m_Label_Number_FindMyCameras_Troubleshooting2_Step3.Visible     = true;
                m_Label_FindMyCameras_Troubleshooting2_Step3.Text               = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step3_Text1;

                m_Label_Number_FindMyCameras_Troubleshooting2_Step4.Visible     = true;
                m_Label_FindMyCameras_Troubleshooting2_Step4.Visible            = true;
                m_Label_FindMyCameras_Troubleshooting2_Step4.Text               = "" + FirstRunWizardResources.FRW_Troubleshooting2_Step4_Text1;

            }

            // As on the first troubleshooting page, Back depends only on whether a back page
            // exists.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpFindMyCameras_Troubleshooting_2_ShowFromBack(object sender, EventArgs e)
        {
            // Entering from Back reuses the forward configuration.
            m_wpFindMyCameras_Troubleshooting_2_ShowFromNext(sender, e);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void wpSetupEvrotecVideoStorage_Init()
        {
            // Sets the pie chart's look. ItemStyle transparency is assigned again further down,
            // and that later 0.5 is the value that remains.
            m_MyPieChart.ItemStyle.SurfaceAlphaTransparency         = 0.75f;
            m_MyPieChart.FocusedItemStyle.SurfaceAlphaTransparency  = 0.75f;
            m_MyPieChart.FocusedItemStyle.SurfaceBrightnessFactor   = 0.3f;
            // The radius comes from the smaller side of the control, so the pie fits both ways: a
            // 200×150 control gives 150 / 2 - 2 = 73, leaving a 2-pixel margin.
            int s32ControlSize = m_MyPieChart.Size.Width;

            if (m_MyPieChart.Size.Height < s32ControlSize)
            {
                s32ControlSize = m_MyPieChart.Size.Height;
            }
            
            m_MyPieChart.Radius                             = s32ControlSize / 2 - 2;
            m_MyPieChart.TextDisplayMode                    = PieChartControl.TextDisplayTypes.Always;
            m_MyPieChart.ItemStyle.SurfaceAlphaTransparency = 0.5f;
            m_MyPieChart.Thickness                          = 20;
            m_MyPieChart.Rotation                           = 0;
            m_bUserAdvancedBeyondDiskUsagePage              = false;
            // The trackbar has 200 positions, 0 to 199. SliderPos2Bytes and Bytes2SliderPos map
            // these to byte counts using the slider min and step fields.
            m_TrackBar_MaxSpaceAdjust.Minimum               = 0;
            m_TrackBar_MaxSpaceAdjust.Maximum               = 199;
            m_Label_VideoSetupWarning.Text                  = string.Empty;
            // Tilts the pie by 45 degrees, converted to radians: 45 × π / 180 ≈ 0.785.
            m_MyPieChart.Inclination                        = 45 * (float)(Math.PI / 180);
            // Starting from an empty path means the first non-empty path assigned through
            // strChosenPath compares as different and raises the change event.
            m_strChosenPath                                 = string.Empty;
            // The recommended directory is cached here; the restore button and the low-space
            // branch of ValidatePath fall back to it.
            m_RecommendedVideoDirectory                     = G.VideoFileManager.RecommendedVideoDirectory;
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private String strChosenPath
        {
            // Write-only. The comparison ignores case, so "D:\Video" and "d:\video" count as the
            // same path and raise no event.
            set
            {
                //If this is a new value, fire a "new path" event
                if (string.Compare(m_strChosenPath, value, true, CultureInfo.InvariantCulture) != 0)
                {
                    // The field is stored before the event is raised, so handlers read the new
                    // path from m_strChosenPath.
                    m_strChosenPath = value;

                    // The event is raised only when something is subscribed, and it passes null
                    // instead of EventArgs.
                    if (m_OnChosenPathChanged != null)
                    {
                        //Send the OnChosenPathChanged event.
                        m_OnChosenPathChanged.Invoke(this, null);
                    }
                }
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void CSetupWizardForm_OnChosenPathChanged(object sender, EventArgs e)
        {
            //Update the textbox.
            m_TextBox_VideoPath.Text        = m_strChosenPath;
            // ValidatePath can call the restore-button handler, which assigns a new path and
            // re-enters this handler before ValidatePath returns. Keeping the path being checked
            // lets the outer call see that a nested call has already handled a newer path.
            string strPathBeingValidated    = m_strChosenPath;
            
            //Make sure the path is valid
            if (!ValidatePath())
            {
                //The path was replaced (and handled) while validating; nothing more to do here.
                if (string.Compare(strPathBeingValidated, m_strChosenPath, true, CultureInfo.InvariantCulture) != 0)
                {
                    return;
                }

                // An invalid path clears the disk figures and makes the allocation box read-only;
                // its Validating handler then returns at once instead of parsing stale text.
                m_Panel_Pie.Hide();
                m_TextBox_DriveSize.Text            = string.Empty;
                m_TextBox_FreeSpace.Text            = string.Empty;
                m_TextBox_ExistingEvrotecVideo.Text   = string.Empty;
                m_TextBox_DvssAllocation.Text       = string.Empty;
                m_TextBox_DvssAllocation.ReadOnly   = true;
                
                // Path changes can arrive while another page is showing, so the wizard buttons are
                // disabled only when this page is current.
                if (m_MyWizard.Page == m_wpSetupEvrotecVideoStorage)
                {
                    EnableBackButton_ThreadSafe(false);
                    EnableNextButton_ThreadSafe(false);
                }

                return;
            }
            
            // A valid path reopens allocation editing and shows the pie panel.
            m_TextBox_DvssAllocation.ReadOnly   = false;
            m_Panel_Pie.Show();
                
            // When only the camera search is running, the disk-usage tally and chart setup below
            // are skipped.
            if (bRunningFindMyCamerasOnly == true)
            {
                return;
            }

            //Tell the user that processing may take a bit.
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "FRW starting tally of existing disk space used on {0}", m_strChosenPath), false);
            
            string                      strTooltip;
            Syriren.Core.Types.StorageSpace   strage;

            // While the tally runs, the warning label shows a please-wait text in black.
            // m_bDiskSpaceValuesValid stays false meanwhile, which keeps this page's Show handlers
            // from enabling the buttons.
            strTooltip                          = FirstRunWizardResources.FRW_VideoSetupWarning_Text;
            m_Label_VideoSetupWarning.Text      = strTooltip;

            m_bDiskSpaceValuesValid             = false;
            m_Label_VideoSetupWarning.ForeColor = Color.Black;

            //Don't allow user access to the buttons 
            if (m_MyWizard.Page == m_wpSetupEvrotecVideoStorage)
            {
                // The wait cursor and disabled buttons stop the user from leaving mid-tally; both
                // are restored after the chart update below.
                ChangeCursor_ThreadSafe(Cursors.WaitCursor);

                EnableBackButton_ThreadSafe(false);
                EnableNextButton_ThreadSafe(false);
            }

            //Get the size of the existing 'video' folder.
            //This will take a while...
            strage = VideoFileManager.DetectCandidateVideoDirectoryExistingDiskUsage(m_strChosenPath);

            // UsedBytes feeds the next calculation. For example, a 1000 GB drive with 400 GB free
            // and 100 GB of existing video gives 1000 - 400 - 100 = 500 GB of other files.
            m_s64ExistingEvrotecFiles_Bytes   = strage.UsedBytes;

            //Calculate the amount of non-SyriRen files on this disk. This can be a negative number.
            m_s64ExistingNonEvrotecFiles_Bytes = m_diChosenDrive.TotalSize - m_s64FreeSpace_Bytes - m_s64ExistingEvrotecFiles_Bytes;
            m_bDiskSpaceValuesValid          = true;
            // This log line has no culture argument, so the size is formatted with the current
            // culture.
            G.MsgToEventLog(String.Format("FRW found {0} total on {1}", strFormattedGBytes(m_s64ExistingEvrotecFiles_Bytes), m_strChosenPath), false);
            // Clears the please-wait text. Later warnings from UpdateDiskAllocationGui then appear
            // in OrangeRed.
            SetText_Label_VideoSetupWarning_ThreadSafe(string.Empty);
            m_Label_VideoSetupWarning.ForeColor = Color.OrangeRed;

            //Update the piechart and trackbar.
            UpdatePieChartAndTrackBarForNewDiskUsageValues();

            // Next is enabled whatever page is current, but Back only when this page is shown.
            ChangeCursor_ThreadSafe(Cursors.Default);
            EnableNextButton_ThreadSafe(true);

            if(m_MyWizard.Page == m_wpSetupEvrotecVideoStorage)
            {
                EnableBackButton_ThreadSafe(true);
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void SetText_Label_VideoSetupWarning_ThreadSafe(string msg)
        {

            
            // Called off the UI thread, the method queues itself with BeginInvoke and returns; the
            // label then changes later, asynchronously.
            if (InvokeRequired)
            {
                Delegate_String   i_Delegate_String   = SetText_Label_VideoSetupWarning_ThreadSafe;
                BeginInvoke(i_Delegate_String, msg);
                return;
            }

            m_Label_VideoSetupWarning.Text          = msg;
           
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void UpdatePieChartAndTrackBarForNewDiskUsageValues()
        {
            //If we're on a different thread, start ourselves up on the 'UI' thread
            //else if this is the UI, set up the screen with the new values.
            if (InvokeRequired)
            {
                // When marshalled this way the call returns at once, so anything the caller does
                // next may run before the chart is rebuilt.
                BeginInvoke(new MethodInvoker(UpdatePieChartAndTrackBarForNewDiskUsageValues));
            }
            else
            {
                // The other-files share is a fraction of the whole drive: 500 GB of 1000 GB gives
                // a weight of 0.5. All three slices use the drive total as their base, so their
                // weights add up to about 1.
                double dNon_SyriRenFiles = (double)m_s64ExistingNonEvrotecFiles_Bytes / ((double)m_diChosenDrive.TotalSize);

                //Clear any PieChart items that may be stuck in there.
                m_MyPieChart.Items.Clear();
                
                //Add a new PieChart item 'template' (we adjust the weighting later)
                m_MyPieChart.Items.Add(new PieChartItem(1, PieColor_NonEvrotec, FirstRunWizardResources.FRW_PieChart_NonEvrotec_Title, FirstRunWizardResources.FRW_PieChart_NonEvrotec_Msg, 0 ));
                // Item order matters. Index 0 is other files, 1 is this product's video and 2 is
                // free space, and UpdateDiskAllocationGui addresses the slices by these indexes.
                m_MyPieChart.Items.Add(new PieChartItem(1, PieColor_Evrotec_NoWarning, FirstRunWizardResources.FRW_PieChart_Evrotec_Title, FirstRunWizardResources.FRW_PieChart_Evrotec_Msg, 0 ));
                m_MyPieChart.Items.Add(new PieChartItem(1, PieColor_FreeSpace, FirstRunWizardResources.FRW_PieChart_Free_Title, FirstRunWizardResources.FRW_PieChart_Free_Msg, 0 ));

                //Update the Weight of the Non_SyriRen data 'slice'
                m_MyPieChart.Items[0].Weight = dNon_SyriRenFiles;

                // SetSliderMinMax runs before any position conversion, because the code below
                // reads the slider min, step and max byte fields.
                SetSliderMinMax();     //Calculates the trackbar steps.

                //If we don't have enough space on the drive, display a warning and set value.
                if (m_s64SliderMax_Bytes <= C.s64FreeSpaceLowerLimit)
                {
                    // When even the slider maximum does not clear the free-space lower limit, the
                    // user is warned and the path is reset to the recommended directory. That
                    // reset starts the path-change flow again.
                    DisplayWarningMessage(String.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_PieChart_NoEnoughSpace, m_diChosenDrive.Name));
                    m_Button_RestoreRecommendedSettings_Click(null, null);     //Force to Video directory.
                    return;
                }

                //Convert the amount of SyriRen video used on this disk to a slider position.
                int s32ExistingEvrotecFiles_SliderPos = Bytes2SliderPos(m_s64ExistingEvrotecFiles_Bytes);

                //If, for some reason, our new value is outside of the current range, 
                //update the range.
                if (SliderPos2Bytes(s32ExistingEvrotecFiles_SliderPos) < m_s64ExistingEvrotecFiles_Bytes)
                {
                    // Bytes2SliderPos truncates, so the position may map back to less than the
                    // video already stored. In that case it moves up one step, capped at Maximum.
                    // Example: min 1 GB, step 0.5 GB, 2.3 GB existing gives position 2, which maps
                    // to 2 GB; that is less than 2.3 GB, so the position becomes 3 (2.5 GB).
                    if (s32ExistingEvrotecFiles_SliderPos < m_TrackBar_MaxSpaceAdjust.Maximum)
                    {
                        s32ExistingEvrotecFiles_SliderPos++;
                    }
                }

                //Convert the amount of space the user selected (on the restore settings page) to a slider position.
                int s32QuotaFromRetore_SliderPos = Bytes2SliderPos(m_s64DiskQuotaFromRestore);
                
                //Compute the new 'recommended' allocation of disk space for our trackbar.
                int s32RecommendedSliderPosition = (int)(0.2 * (m_TrackBar_MaxSpaceAdjust.Maximum));

                //Choose the largest of the allocation of space.
                int s32ChosenSliderPostion = s32ExistingEvrotecFiles_SliderPos;

                // The starting position is the largest of three: existing video, the quota from
                // the restore page, and 20% of the range, which is (int)(0.2 × 199) = 39. For
                // example, positions 3, 0 and 39 give 39.
                if (s32QuotaFromRetore_SliderPos > s32ChosenSliderPostion)
                {
                    s32ChosenSliderPostion = s32QuotaFromRetore_SliderPos;
                }

                if (s32RecommendedSliderPosition > s32ChosenSliderPostion)
                {
                    s32ChosenSliderPostion = s32RecommendedSliderPosition;
                }

                // TrackBar.Value throws outside Minimum..Maximum. An out-of-range choice, such as
                // a restore quota beyond the slider maximum, is skipped and the trackbar keeps its
                // previous position.
                if ((s32ChosenSliderPostion <= m_TrackBar_MaxSpaceAdjust.Maximum) && (s32ChosenSliderPostion >= m_TrackBar_MaxSpaceAdjust.Minimum))
                {
                    m_TrackBar_MaxSpaceAdjust.Value  = s32ChosenSliderPostion;
                }

                //Done with the 'please hold' warning.    
                this.Cursor = Cursors.Default;
                
                
                //Force a pie chart/display update
                UpdateDiskAllocationGui();
            }            
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private bool ValidatePath()
        {
            // Checks run in a fixed order: directory rules, drive-name parsing, drive rules, then
            // free space. The first failure shows its warning and returns false, and
            // m_diChosenDrive is only replaced when every check passes.
            DriveInfo driveInfo = null;
            // The warning is cleared first so a path that passes leaves no stale message.
            DisplayWarningMessage(string.Empty);

            string strRuleViolation = string.Empty;

            // VideoFileManager decides which directories are allowed and supplies the reason that
            // is shown.
            if (VideoFileManager.IsDirectorySupportedForVideoDirectory(m_strChosenPath, out strRuleViolation) == false)
            {
                DisplayWarningMessage(strRuleViolation);

                return false;
            }

            try
            {
                // The DriveInfo constructor throws ArgumentException for a name it cannot turn
                // into a drive. The warning then names the path's root.
                driveInfo       = new DriveInfo(m_strChosenPath);
            }
            catch(ArgumentException)
            {
                string strWarnning  = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_InvalidPathWarnning, Path.GetPathRoot(m_strChosenPath));
                DisplayWarningMessage(strWarnning);
 
                return false;
            }
 
            // Drive-level rules come after directory rules; their reason text is followed by a
            // prompt to pick a different drive.
            if (VideoFileManager.IsDriveSupportedForVideoDirectory(driveInfo, out strRuleViolation) == false)
            {
                DisplayWarningMessage(strRuleViolation + FirstRunWizardResources.FRW_SelectADifferentDrive);
                
                return false;
            }

            //Find out how much free space is available.
            m_s64FreeSpace_Bytes    = driveInfo.AvailableFreeSpace;

            // m_s64FreeSpace_Bytes has already been updated, even when this check fails. If the
            // drive is too full, the path is switched to the recommended directory. That switch is
            // skipped when the recommended directory (case-insensitive) is already the chosen one,
            // which stops the restore call re-entering this check without end.
            if (m_s64FreeSpace_Bytes < C.s64FreeSpaceLowerLimit)
            {
                string strWarnning  = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_NoSpaceAndSelectDifferentDrive, strFormattedGBytes(m_s64FreeSpace_Bytes));
                DisplayWarningMessage(strWarnning);

                // Uses the same fallback as the restore button: the cached recommendation, or the
                // manager's value when the cache is empty.
                string strRecommended = string.IsNullOrEmpty(m_RecommendedVideoDirectory) ? G.VideoFileManager.RecommendedVideoDirectory : m_RecommendedVideoDirectory;

                if (string.Compare(m_strChosenPath, strRecommended, true, CultureInfo.InvariantCulture) != 0)
                {
                    m_Button_RestoreRecommendedSettings_Click(null, null);     //Force to Video directory.
                }
                return false;
            }

            // Only a fully validated drive becomes the chosen drive, which the chart maths divides
            // by.
            m_diChosenDrive         = driveInfo;
            
            return true;
        }       

        //-------------------------------------------------------------------------------------------------------------------------
        private long SliderPos2Bytes(int s32SliderPos)
        {
            // Bytes equal the minimum plus position times step, with a floor of 100 MB. For
            // example, min 1 GB, step 0.5 GB and position 4 give 3 GB; a result under 100 MB
            // becomes 100 MB. The int position is widened to long before multiplying.
            long s64SliderPos_Bytes = m_s64SliderMin_Bytes + (s32SliderPos * m_s64SliderStep_Bytes);

            if (s64SliderPos_Bytes < 100*C.s64OneMB)
            {
                s64SliderPos_Bytes = 100*C.s64OneMB;
            }

            return s64SliderPos_Bytes;
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private int Bytes2SliderPos(long s64Bytes)
        {
            // The long division truncates toward zero: 2.3 GB with min 1 GB and step 0.5 GB gives
            // position 2. Byte counts below the minimum give zero or a negative position.
            int s32SliderPos = (int) ((s64Bytes - m_s64SliderMin_Bytes)/m_s64SliderStep_Bytes);

           return s32SliderPos;
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void UpdateDiskAllocationGui()
        {
            if (m_diChosenDrive != null)
            {
                // The total allocation always comes from the trackbar position, so it is always a
                // slider step (or the 100 MB floor).
                m_s64TotalEvrotecAlloc_Bytes = SliderPos2Bytes(m_TrackBar_MaxSpaceAdjust.Value);

                // Free space remaining reduces to total - other files - total allocation. Example:
                // 1000 GB total, 500 GB other and 300 GB allocated gives 200 GB free, so weights
                // are 0.5, 0.3 and 0.2.
                long s64NewFilesEvrotecAlloc_Bytes        = m_s64TotalEvrotecAlloc_Bytes - m_s64ExistingEvrotecFiles_Bytes;
                long s64NewFilesFreeSpaceRemaining_Bytes = m_diChosenDrive.TotalSize - m_s64ExistingNonEvrotecFiles_Bytes - m_s64ExistingEvrotecFiles_Bytes - s64NewFilesEvrotecAlloc_Bytes;

                double dTotalEvrotecAlloc     = (double)m_s64TotalEvrotecAlloc_Bytes / (double)m_diChosenDrive.TotalSize;
                double dFreeSpaceRemaining  = (double)s64NewFilesFreeSpaceRemaining_Bytes / (double)m_diChosenDrive.TotalSize;

                // The message set here is replaced later in this method; the one left standing is
                // decided by the final allocation check.
                if (m_s64TotalEvrotecAlloc_Bytes < C.s64FreeSpaceLowerLimit)
                {
                    DisplayWarningMessage(FirstRunWizardResources.FRW_NeedMoreDiskSpace);
                }
                else
                {
                    DisplayWarningMessage(string.Empty);
                }

                // Negative fractions are drawn as empty slices instead of being passed to the
                // chart.
                if (dTotalEvrotecAlloc > 0)
                {
                    m_MyPieChart.Items[1].Weight = dTotalEvrotecAlloc;
                }
                else
                {
                    m_MyPieChart.Items[1].Weight = 0;
                }

                if (dFreeSpaceRemaining > 0)
                {
                    m_MyPieChart.Items[2].Weight = dFreeSpaceRemaining;
                }
                else
                {
                    m_MyPieChart.Items[2].Weight = 0;
                }                
                
                DisplayWarningMessage(string.Empty);

                // The allocation box is refreshed to match the slider, so any typed value is shown
                // as the snapped amount.
                m_TextBox_DvssAllocation.Text       = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));

                m_TextBox_DriveSize.Text            = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_diChosenDrive.TotalSize) );
                // Free space is read live from the drive here, not from the cached
                // m_s64FreeSpace_Bytes.
                m_TextBox_FreeSpace.Text            = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_diChosenDrive.AvailableFreeSpace) );
                
                m_TextBox_VideoPath.Text            = m_strChosenPath;

                // With no existing video, the localized "none" text is shown instead of a zero
                // size.
                if (m_s64ExistingEvrotecFiles_Bytes > 0)
                {
                    m_TextBox_ExistingEvrotecVideo.Text = strFormattedGBytes(m_s64ExistingEvrotecFiles_Bytes);
                }
                else
                {
                    m_TextBox_ExistingEvrotecVideo.Text = FirstRunWizardResources.FRW_None_Text;
                }

                // An allocation smaller than the video already stored is drawn in the warning
                // colour with a discard warning. Otherwise, a warning is shown only when the
                // allocation is below the recommended minimum.
                if (m_s64TotalEvrotecAlloc_Bytes < m_s64ExistingEvrotecFiles_Bytes)
                {
                    m_MyPieChart.Items[1].Color = PieColor_Evrotec_Warning;
                    DisplayWarningMessage(FirstRunWizardResources.FRW_DiscardFileWarnning);
                
                }
                else
                {
                    m_MyPieChart.Items[1].Color = PieColor_Evrotec_NoWarning;
                                        
                    if (m_s64TotalEvrotecAlloc_Bytes < C.s64DiskSpace_MinRecommended)
                    {
                        DisplayWarningMessage(FirstRunWizardResources.FRW_NeedMoreDiskSpace);                  
                    }
                    else
                    {
                        DisplayWarningMessage(string.Empty);
                    }                    
                }
            }
        }
        
        //-------------------------------------------------------------------------------------------------------------------------
        private void m_TextBox_DvssAllocation_Validating(object sender, CancelEventArgs e)
        {
            // Read-only means no valid path is chosen, so the text is not parsed.
            if (m_TextBox_DvssAllocation.ReadOnly)
            {
                return;
            }

            // This flag is cleared by the first check that fails. Each failing check puts the
            // current allocation back in the box, shows a problem tooltip and returns focus to the
            // box, and the later checks are then skipped.
            bool    bFileSizeNoMoreThanFreeSpace    = true;
            TextBox Tb                              =  (TextBox)sender;
            string  strInputText                    =  Tb.Text;
           
            // The first G, g, M or m marks the unit and everything before it is the number: "20GB"
            // gives index 2, number "20" and unit G.
            int     s32IndexOfSizeUnit              = strInputText.IndexOfAny(new char[4] {'G', 'g', 'M', 'm'});    //Ex: 20GB, 500MB.

            // Text with no unit letter is rejected.
            if (s32IndexOfSizeUnit < 0)
            {
                bFileSizeNoMoreThanFreeSpace    = false;
                m_TextBox_DvssAllocation.Text   = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));
                SetProblemTooltip(FirstRunWizardResources.FRW_DVSSAllocation_InvalidEntry, FirstRunWizardResources.FRW_DVSSAllocation_EnterPositiveNumber, m_TextBox_DvssAllocation );
                Tb.Focus();
            }

            long    s64Multiplier                   = 0;

            if (bFileSizeNoMoreThanFreeSpace)
            {
                // The unit letter is upper-cased so M and m share one multiplier, as do G and g.
                string  strUnit = strInputText.Substring(s32IndexOfSizeUnit, 1).ToUpper(CultureInfo.CurrentCulture);

                if (strUnit == "M")
                {
                    s64Multiplier = C.s64OneMB;
                }
                else if (strUnit == "G")
                {
                    s64Multiplier = C.s64OneGB;
                }
                else   // Illegal
                {
                    bFileSizeNoMoreThanFreeSpace    = false;
                    m_TextBox_DvssAllocation.Text   = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));
                    SetProblemTooltip(FirstRunWizardResources.FRW_DVSSAllocation_InvalidEntry, FirstRunWizardResources.FRW_DVSSAllocation_EnterPositiveNumber, m_TextBox_DvssAllocation );
                    Tb.Focus();
                }

            }

            long    s64TotalEvrotecAlloc_Bytes        = 0;
            double  dTotalEvrotecAlloc_Bytes          = 0;

            if (bFileSizeNoMoreThanFreeSpace)
            {
                // The number is parsed in the current culture, so the decimal separator follows
                // the user's settings. Any parse exception rejects the entry.
                string  strNumber               = strInputText.Substring(0, s32IndexOfSizeUnit);

                try
                {
                    dTotalEvrotecAlloc_Bytes      = Convert.ToDouble(strNumber, CultureInfo.CurrentCulture);
                }
                catch(Exception)
                {
                    bFileSizeNoMoreThanFreeSpace    = false;
                    m_TextBox_DvssAllocation.Text   = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));
                    SetProblemTooltip(FirstRunWizardResources.FRW_DVSSAllocation_InvalidEntry, FirstRunWizardResources.FRW_DVSSAllocation_EnterPositiveNumber,m_TextBox_DvssAllocation);
                    Tb.Focus();
                }
            }

            if (bFileSizeNoMoreThanFreeSpace)
            {
                // "1.5G" becomes 1.5 × s64OneGB, and the cast to long drops any fraction of a
                // byte.
                dTotalEvrotecAlloc_Bytes              = dTotalEvrotecAlloc_Bytes * s64Multiplier;
                s64TotalEvrotecAlloc_Bytes            = (long)dTotalEvrotecAlloc_Bytes;

                // Values below the slider minimum are rejected, and the tooltip states that
                // minimum.
                if (s64TotalEvrotecAlloc_Bytes < m_s64SliderMin_Bytes)
                {
                    bFileSizeNoMoreThanFreeSpace    = false;
                    m_TextBox_DvssAllocation.Text   = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));
                    string tipMsg;
                    tipMsg = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_DVSSAllocation_ValueGreaterThan, strFormattedGBytes(m_s64SliderMin_Bytes));
                    SetProblemTooltip(FirstRunWizardResources.FRW_DVSSAllocation_InvalidEntry, tipMsg, m_TextBox_DvssAllocation );
                    Tb.Focus();
                }
            }

            // Values above the slider maximum are rejected, and the tooltip states that maximum.
            if (bFileSizeNoMoreThanFreeSpace && s64TotalEvrotecAlloc_Bytes > m_s64SliderMax_Bytes)
            {
                bFileSizeNoMoreThanFreeSpace = false;
                m_TextBox_DvssAllocation.Text = string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_FormattedGBytes, strFormattedGBytes(m_s64TotalEvrotecAlloc_Bytes));
                SetProblemTooltip(FirstRunWizardResources.FRW_DVSSAllocation_InvalidEntry, string.Format(CultureInfo.CurrentCulture, FirstRunWizardResources.FRW_DVSSAllocation_ValueLessThan, strFormattedGBytes(m_s64SliderMax_Bytes)), m_TextBox_DvssAllocation);
                Tb.Focus();
            }


            if (bFileSizeNoMoreThanFreeSpace)
            {
                // The trackbar takes the truncated position, and UpdateDiskAllocationGui then
                // recomputes the allocation from it. A typed value therefore snaps down to a step:
                // with min 1 GB and step 0.5 GB, 2.3 GB becomes 2 GB.
                m_s64TotalEvrotecAlloc_Bytes          = s64TotalEvrotecAlloc_Bytes;
                int s32NewFilesEvrotecAlloc_SliderPos = Bytes2SliderPos(m_s64TotalEvrotecAlloc_Bytes);
                m_TrackBar_MaxSpaceAdjust.Value     = s32NewFilesEvrotecAlloc_SliderPos;
            
                UpdateDiskAllocationGui();
            }            
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_TextBox_DvssAllocation_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press hides the problem tooltip shown by the Validating checks.
            m_ToolTip_Problem.Hide((Control)sender);

        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void DisplayWarningMessage(string msg)
        {
            // Writes the label directly, with no UI-thread marshalling, unlike
            // SetText_Label_VideoSetupWarning_ThreadSafe.
            m_Label_VideoSetupWarning.Text      = msg;
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_TrackBar_MaxSpaceAdjust_Scroll(object sender, EventArgs e)
        {
            // Every scroll recomputes the slices and text from the new trackbar position.
            UpdateDiskAllocationGui();
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_Button_RestoreRecommendedSettings_Click(object sender, EventArgs e)
        {
            // The restore quota is cleared so it no longer raises the starting slider position.
            // Emptying the field makes the setter see a change and raise the event, even when the
            // recommended path equals the current one.
            m_s64DiskQuotaFromRestore = 0;
            m_strChosenPath           = string.Empty;

            // Make sure we have a place to start looking
            if (string.IsNullOrEmpty(m_RecommendedVideoDirectory))
            {
                //bad things happened.  Go pick an arbitrary directory.
                strChosenPath = G.VideoFileManager.RecommendedVideoDirectory;
            }
            else
            {
                strChosenPath = m_RecommendedVideoDirectory;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_Button_Browse_Click(object sender, EventArgs e)
        {
            // The watchdog timer is paused while the modal folder dialog is open and resumed after
            // it closes.
            G.MainForm.Enable_Timer_Watchdog(false);

            using (FolderBrowserDialog folderNameDialog = new FolderBrowserDialog())
            {
                folderNameDialog.ShowNewFolderButton = true;

                //Set up the "starting" folder for the dialog.
                if (Directory.Exists(m_TextBox_VideoPath.Text))
                {
                    folderNameDialog.SelectedPath = m_TextBox_VideoPath.Text;
                }

                DialogResult dlgResult = folderNameDialog.ShowDialog();
                
                if (dlgResult == DialogResult.OK)
                {
                    m_TextBox_VideoPath.Text = folderNameDialog.SelectedPath;
                    // Calling the Validating handler directly applies the chosen folder at once;
                    // that handler does not use its arguments, so nulls are passed.
                    m_TextBox_VideoPath_Validating(null, null);
                }
            }
            G.MainForm.Enable_Timer_Watchdog(true);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_TextBox_VideoPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The entry is trimmed and shorthand is completed. "d" becomes "d:\", "D:" becomes
            // "D:\", and a bare drive root then gets the default video folder name added. Longer
            // paths stay as typed.
            string newValue = m_TextBox_VideoPath.Text.Trim();

            //If we have a single character drive letter, complete it for them. ("D")
            if (newValue.Length == 1)   //'c' in D, drives...
            {
                newValue += @":\";
            }
            // If we have an X: drive, complete the path (the user endered "D:")
            else if ((newValue.Length == 2) && (newValue.EndsWith(":")))
            {
                newValue += @"\";
            }

            //If we have an X:\ path, complete it for them. ("D:\" on D drive)
            if (newValue.EndsWith(@":\"))
            {
                //Add the correct 'Video' folder name.
                newValue += G.VideoFileManager.DefaultVideoFolderName;
            }

            m_TextBox_VideoPath.Text = newValue;
            // Going through the setter means validation runs only when the path differs, ignoring
            // case, from the current one.
            strChosenPath            = newValue;
        }

        //-------------------------------------------------------------------------------------------------------------------------
        //Configure the page before it is shown.
        private void m_wpSetupEvrotecVideoStorage_ShowFromNext(object sender, EventArgs e)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "FRW, entering Setup SyriRen Video Storage page"), false);

            // Until the disk tally has produced valid values, both buttons stay disabled; the
            // path-change handler enables them when the tally finishes.
            if (m_bDiskSpaceValuesValid == false)
            {
                EnableBackButton_ThreadSafe(false);
                EnableNextButton_ThreadSafe(false);
                return;
            }           

            // Only Back is set here; Next keeps whatever state the path-change handler left it in.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
        }

        //-------------------------------------------------------------------------------------------------------------------------
        private void m_wpSetupEvrotecVideoStorage_ShowFromBack(object sender, EventArgs e)
        {
            // Entering from Back reuses the forward setup, including the check for valid disk
            // values.
            m_wpSetupEvrotecVideoStorage_ShowFromNext(sender, e);
        }

        #endregion
    }
}
