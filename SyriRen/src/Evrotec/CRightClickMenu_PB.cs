using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

using System.IO;
using Microsoft.Win32;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.XMPP;

using SyriRen.Controls;
using SyriRen.Logging;

namespace SyriRen.Evrotec
{
   public class CRightClickMenu_PB
   {

      private ContextMenu m_popUpMenu;
      private int m_s32CamNum;

      /// <summary>
      ///    This enumeration correlates the menu items on the right click menu with a value
      ///    that can be assigned to the tag for each menu item, since the title can't be
      ///    reliably used to identify which menu item should be acted upon.
      /// </summary>
      private enum MenuItem_PB
      {
         ProtectVideoSegment,
         ProtectAndUploadVideoSegment,
         UnprotectVideoSegment,
         DeleteVideoSegment,
         OnlineVideoStorageCheckOnlineStorage,
         OnlineVideoStorageLogin,
         OnlineVideoStorageSubscribeNow,
         OnlineVideoStorageRenew,
         PrintCurrentFrame,
         SaveCurrentFrame,
         SaveCurrentSegment,
         SendEmail,
         PlayUsingWmPlayer,
         OpenWithAsfView,
         VideoSegmentProperties
      };

      private VideoSegment m_segment;
      private VideoSegmentsIndex m_segmentsIndex;

      private string m_strAsfViewPathString;


      public CRightClickMenu_PB(int s32CamNum, bool bDisplayFullMenu)
         : this(s32CamNum, bDisplayFullMenu, null, null)
      { }

      /// <summary>
      /// CRightClickMenu constructor
      /// </summary>
      /// <param name="s32CamNum">The camera that the right click is over</param>
      /// <param name="bDisplayFullMenu">true to display all normal menu items, false to display abbreviated menu</param>
      /// <param name="segmentsIndex">The segments index that the video segment comes from, or null to look
      ///                             it up in the corresponding CCamera object</param>
      /// <param name="segment">The video segment to operate on, or null to look it up in the
      ///                       corresponding CCamera object</param>
      public CRightClickMenu_PB(int s32CamNum, bool bDisplayFullMenu, VideoSegmentsIndex segmentsIndex,
                                VideoSegment segment)
      {
         CCamera camera = G.CameraMgr.CameraNumber2Camera((SByte)s32CamNum);

         m_s32CamNum = s32CamNum;

         // Create popup menu initially with all items, and gray out non-applicable options below.
         m_popUpMenu = new ContextMenu();

         MenuItem mi = null;

         if (segmentsIndex != null)
         {
            m_segmentsIndex = segmentsIndex;
         }
         else if ((camera != null) && (camera.PlaybackSegment != null))
         {
            m_segmentsIndex = camera.VideoSegments;
         }

         if (segment != null)
         {
            m_segment = segment;
         }
         else if (m_segmentsIndex != null)
         {
            m_segment = camera.PlaybackSegment;
         }

         mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_ProtectVideoSegment,
                                        new EventHandler(PopUp_Clicked));
         mi.Tag = MenuItem_PB.ProtectVideoSegment;
         if (m_segment != null)
            mi.Enabled = !m_segment.IsProtected;

         mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_UnprotectVideoSegment,
                                        new EventHandler(PopUp_Clicked));
         mi.Tag = MenuItem_PB.UnprotectVideoSegment;
         if (m_segment != null)
            mi.Enabled = m_segment.IsProtected;

         mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_DeleteVideoSegment,
                                        new EventHandler(PopUp_Clicked));
         mi.Tag = MenuItem_PB.DeleteVideoSegment;

         m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

         // This works like the StorageMaster, i.e. Platinum members who cannot upload and
         // protect because they have not registered their camera will have the upload and protect
         // menu item enabled. They will get a dialog box with instructions when they click it.
         // Some features will be grayed out when the camera is not registered. This is by design.

         // This is a bit tricky:  The UploadAndProtect menu item for non SyriRen
         // users is enabled when logged in.  All on line stuff is enabled when a 
         // SyriRen user is connected and logged in.  

         bool bEnableMenuItem = false;
         bool bEnableQuery = false;

         if (G.RemoteViewing.LoginStatus != LoginStatus.LoggedIn)
         {
            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_SyriRenOnlineSetup,
                                  new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.OnlineVideoStorageLogin;
         }
         else
         {
            int s32RegisteredProductID;
            int s32NumberOfCamsRegistered;
            Int64 ldSubscriptionActiveTime;
            Int64 ldCamerasRegisteredTime;

            G.RemoteViewing.ExtractRegisteredProductInfo(out s32RegisteredProductID, out ldSubscriptionActiveTime,
                                                         out s32NumberOfCamsRegistered, out ldCamerasRegisteredTime);

            if ((s32RegisteredProductID > 0) && (ldSubscriptionActiveTime > 0))
            {
               //This film can be uploaded and protected since this system as the proper permissions.
               //This is a SyriRen user, all zeros and an empty list will be displayed if the camera
               //is not registered. 
               bEnableMenuItem = true;
               bEnableQuery = true;
            }
            else if ((s32NumberOfCamsRegistered > 0) && (ldCamerasRegisteredTime > 0))
            {
               mi = m_popUpMenu.MenuItems.Add(UrlManager.GetUrlDisplayValue(UrlManager.UrlName.SyriRenPlatinumRenew),
                                     new EventHandler(PopUp_Clicked));
               mi.Tag = MenuItem_PB.OnlineVideoStorageRenew;
            }
            else
            {
               // Normac user, don't re-register.
               mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_UploadVideoSegment,
                                     new EventHandler(PopUp_Clicked));
               mi.Tag = MenuItem_PB.OnlineVideoStorageSubscribeNow;
            }
         }

         MenuItem miUploadAndProtect;
 
         if ((m_segment != null) && m_segment.IsProtected)
         {
            // Make a separate menu item for upload and protect since that has a different prompt to the
            // user. Keeping that obtuse part of this code separate and readable was the objective.

            miUploadAndProtect =
               m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_UploadVideoSegment,
               new EventHandler(PopUp_Clicked));

            miUploadAndProtect.Tag = MenuItem_PB.ProtectAndUploadVideoSegment;
         }
         else
         {
            miUploadAndProtect =
               m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_ProtectAndUploadVideoSegment,
               new EventHandler(PopUp_Clicked));

            miUploadAndProtect.Tag = MenuItem_PB.ProtectAndUploadVideoSegment;
         }

         miUploadAndProtect.Enabled = bEnableMenuItem;

         mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_CheckOnlineStorage,
                                        new EventHandler(PopUp_Clicked));
         mi.Tag = MenuItem_PB.OnlineVideoStorageCheckOnlineStorage;
         mi.Enabled = bEnableQuery;

         // End of Platinum Input & Output menu handler

         if (bDisplayFullMenu)
         {
            // Show all menu items
            m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_PrintCurrentFrame,
                                           new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.PrintCurrentFrame;

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_SaveCurrentFrame,
                                           new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.SaveCurrentFrame;

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_SaveCurrentSegment,
                                           new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.SaveCurrentSegment;

            m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_SendEmail,
                                           new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.SendEmail;
         }
         else
         {
            // Show subset of menu items
            m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_SaveCurrentSegment,
                                           new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.SaveCurrentSegment;
         }

         if (Control.ModifierKeys == Keys.Control)
         {
            // Show optional menu items (selected by clicking while holding down Ctrl key)
            // which are probably temporary.
            m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

            mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_PlayUsingWmPlayer,
                                              new EventHandler(PopUp_Clicked));
            mi.Tag = MenuItem_PB.PlayUsingWmPlayer;

            const string asfViewPath = @"Applications\ASFView.exe\shell\open\command";
            RegistryKey asfViewRegistryKey = Registry.ClassesRoot.OpenSubKey(asfViewPath);

            if (asfViewRegistryKey != null)
            {
               string openCommand = (string)asfViewRegistryKey.GetValue(string.Empty);
               asfViewRegistryKey.Close();

               if (openCommand != null && (openCommand.Length > 0))
               {
                  int asfViewIndex = openCommand.IndexOf("asfview.exe", StringComparison.OrdinalIgnoreCase);

                  if (asfViewIndex >= 0)
                  {
                     m_strAsfViewPathString = openCommand.Substring(0, asfViewIndex + "asfview.exe".Length);

                     if (m_strAsfViewPathString != null)
                     {
                        m_strAsfViewPathString = m_strAsfViewPathString.TrimStart('\"');

                        if (File.Exists(m_strAsfViewPathString))
                        {
                           mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_OpenWithASFView,
                                                             new EventHandler(PopUp_Clicked));
                           mi.Tag = MenuItem_PB.OpenWithAsfView;
                        }
                     }
                  }
               }
            }
         }

         m_popUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

         mi = m_popUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_Properties,
                                        new EventHandler(PopUp_Clicked));
         mi.Tag = MenuItem_PB.VideoSegmentProperties;
      }


      /// <summary>
      /// Call it to get Rightclick menu
      /// </summary>
      public ContextMenu RCMenu
      {
         get
         {
            return m_popUpMenu;
         }
      }


      #region Events

      /// <summary>
      /// Nake it public to handle popUp menu click events
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      public void PopUp_Clicked(Object sender, EventArgs e)
      {
         //sender will be a System.Windows.Forms.MenuItem
         if (!(sender is MenuItem))
            return;

         MenuItem miSender = (MenuItem)sender;

         CCamera c = G.CameraMgr.CameraNumber2Camera((SByte)m_s32CamNum);

         bool bSegmentInfoSupplied = ((m_segment != null) && (m_segmentsIndex != null));

         switch ((MenuItem_PB)miSender.Tag)
         {
            case MenuItem_PB.ProtectVideoSegment:
               if (c != null)
               {
                  VideoSegment segmentToProtect = bSegmentInfoSupplied ? m_segment : c.PlaybackSegment;
                  c.VideoSegments.SetVideoSegmentIsProtected(segmentToProtect, true);
               }
               break;

            case MenuItem_PB.UnprotectVideoSegment:
               if (c != null)
               {
                  VideoSegment segmentToUnprotect = bSegmentInfoSupplied ? m_segment : c.PlaybackSegment;
                  c.VideoSegments.SetVideoSegmentIsProtected(segmentToUnprotect, false);
               }
               break;

            case MenuItem_PB.DeleteVideoSegment:
               if (c != null)
               {
                  VideoSegment segmentToDelete = bSegmentInfoSupplied ? m_segment : c.PlaybackSegment;
                  DeleteSegmentIfAllowed(c, segmentToDelete);
               }

               if (G.DiskUsageForm.Visible) 
               {              
                  G.DiskUsageForm.Invalidate();
               }
               break;

            case MenuItem_PB.OnlineVideoStorageLogin:
                   G.SetupControls.SelectedCamera = c;
                   G.SetupControls.ShowFormRequest();
                   G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Online);
               break;

            case MenuItem_PB.OnlineVideoStorageSubscribeNow:
               using (PlatinumNoticeForm frmPlatinum = new PlatinumNoticeForm(G.MainForm,
                                                                              PlatinumNoticeForm.PlatinumFeatures.UploadVideo))
               {
                  frmPlatinum.ShowDialog();
               }

               break;

            case MenuItem_PB.OnlineVideoStorageRenew:
               UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenPlatinumRenew);
               break;

            case MenuItem_PB.ProtectAndUploadVideoSegment:

               SyriRen.Evrotec.RecordedVideo.RemoteVideoUploadProgressForm uploadSelectedVideoSegmentForm = new SyriRen.Evrotec.RecordedVideo.RemoteVideoUploadProgressForm();

               uploadSelectedVideoSegmentForm.Camera = c;
               uploadSelectedVideoSegmentForm.Segment = bSegmentInfoSupplied ? m_segment : c.PlaybackSegment;
               uploadSelectedVideoSegmentForm.ProtectVideoOnSuccessfulUpload = true;

               uploadSelectedVideoSegmentForm.Show(G.MainForm);

               break;

            case MenuItem_PB.OnlineVideoStorageCheckOnlineStorage:

               SyriRen.Evrotec.RecordedVideo.RemoteVideoStorageStatusForm remoteVideoStorageStatusForm =
                  new SyriRen.Evrotec.RecordedVideo.RemoteVideoStorageStatusForm();

               remoteVideoStorageStatusForm.Show(G.MainForm);

               break;

            case MenuItem_PB.PrintCurrentFrame:

               if (c != null)
               {
                  c.PromptToPrintCurrentImage(G.MainForm);
               }
               break;

            case MenuItem_PB.SaveCurrentFrame:

               if (c != null)
               {
                  c.PromptToSaveCurrentImage(G.MainForm);
               }

               break;

            case MenuItem_PB.SaveCurrentSegment:

               if (c != null)
               {
                  c.PromptToSaveCurrentSegment(G.MainForm);
               }

               break;

            case MenuItem_PB.SendEmail:

               if (c != null)
               {
                  // If it passes (CMail.EmailSetupResult.NoErrors), show form
                  if ((G.Mail.ValidateEmailValues(CMail.RecipientsType.SendToRecipients, false)
                     == CMail.EmailSetupResult.NoErrors))
                  {
                     CSendVideoToRecipientForm frmSendVideoToRecipient =
                        new CSendVideoToRecipientForm(c);

                     frmSendVideoToRecipient.ShowDialog(G.MainForm);
                     frmSendVideoToRecipient.Dispose();
                  }
                  else
                  {
                     // Prompt the user and ask if they want to go to the Email tab
                     // on setup controls.  If OK, show setup controls and set the
                     // active tab page to the email page.
                     System.Windows.Forms.DialogResult dlgResult
                        = G.MainForm.ShowModalMessageBox(Properties.Resources.Menu_EMailSetupIncomplete_Msg, Properties.Resources.Menu_EMailSetupIncomplete_Title,
                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                     if (dlgResult == DialogResult.Yes)
                     {
                        G.SetupControls.ShowFormRequest();
                        G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
                     }
                  }
               }

               break;

            case MenuItem_PB.PlayUsingWmPlayer:

               {
                  string fullyQualifiedFilepath;

                  if ((m_segment != null) && (m_segmentsIndex != null))
                  {
                     fullyQualifiedFilepath = m_segmentsIndex.FullFilePathFromVideoSegment(m_segment);

                     try
                     {
                        Process.Start(fullyQualifiedFilepath);
                     }
                     catch (Exception exc)
                     {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                      "Exception in PlayUsingWmPlayer menu handler, Filename=\"{0}\",\r\nException={1}",
                                                      fullyQualifiedFilepath, exc), true);
                     }
                  }
               }

               break;

            case MenuItem_PB.OpenWithAsfView:

               {
                  string fullyQualifiedFilepath;

                  if ((m_segment != null) && (m_segmentsIndex != null))
                  {
                     fullyQualifiedFilepath = m_segmentsIndex.FullFilePathFromVideoSegment(m_segment);

                     if (fullyQualifiedFilepath != null)
                     {
                        fullyQualifiedFilepath = "\"" + fullyQualifiedFilepath + "\"";

                        try
                        {
                           Process.Start(m_strAsfViewPathString, fullyQualifiedFilepath);
                        }
                        catch (Exception exc)
                        {
                           G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                         "Exception in OpenWithAsfView menu handler, Filename=\"{0}\",\r\nException={1}",
                                                         fullyQualifiedFilepath, exc), true);
                        }
                     }
                  }
               }

               break;

            case MenuItem_PB.VideoSegmentProperties:

               // Find selected camera, create new Form, passing in the camera, and show the form.
               SyriRen.Evrotec.RecordedVideo.VideoSegmentPropertiesForm frmVideoSegmentProperties =
                  new SyriRen.Evrotec.RecordedVideo.VideoSegmentPropertiesForm();

               frmVideoSegmentProperties.Camera = c;
               frmVideoSegmentProperties.Segment = bSegmentInfoSupplied ? m_segment : c.PlaybackSegment;

               frmVideoSegmentProperties.Show(G.MainForm);

               break;
         }
      }


      #endregion Events


      public void DeleteSegmentIfAllowed(CCamera camera, VideoSegment segment)
      {
         if ((segment == null) || (camera == null))
            return;

         bool bConfirmDelete = true;

         // Check user crendentials if it's password protected
         if (G.Password != null && G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectFileDelete)
         {
            CPassword.PwdAuthenticateResult eResult =
               G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_DeleteTheSelectedVideoFiles, true);

            if (eResult != CPassword.PwdAuthenticateResult.CorrectPwd)
               bConfirmDelete = false;
         }

         // Prompt user
         if (bConfirmDelete)
         {
            System.Windows.Forms.DialogResult dlgRes = G.MainForm.ShowModalMessageBox(
               Properties.Resources.VideoFileManager_DeleteTheSelectedVideoFile,
               Properties.Resources.VideoFileManager_OKToDelete,
               MessageBoxButtons.YesNo,
               MessageBoxIcon.Question);

            if (dlgRes != DialogResult.Yes)
               bConfirmDelete = false;
         }

         // Delete file if permissions OK and user says it's OK
         if (bConfirmDelete)
         {
            try
            {
               // VideoSegmentsIndex handles its own errors (and passes common exceptions up);
               // any exceptions generally are errors.  CCamera.TransitTimer_Elapsed handles things like
               // removing 0-length segment files, so assume we have a valid video file.
               camera.VideoSegments.Delete(segment);

               G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                             "Cam {0}, segment {1:s} ({2}) deleted by user, /H{3}",
                                             camera.s8CameraNumber, segment.StartTime, segment.FileName, camera.s8Index),
                                                false);
            }
            catch (Exception exc)
            {
               if (!(exc is OperationCanceledException))
               {
                  // If the user tries to delete a protected segment, CCamera returns a NotSupportedException;
                  // show an applicable message to the user. Handle remaining exceptions separately.
                  if (exc is NotSupportedException)
                  {
                     G.MainForm.ShowModalMessageBox(Properties.Resources.VideoFileManager_MustUnprotectSegmentBeforeItCanBeDeleted);
                  }
                  else if (exc is KeyNotFoundException)
                  {
                     G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                   "Cam {0}, user attempted to delete file, not found in segments array, {1}, /H{2}",
                                                   camera.s8CameraNumber, segment.FileName, camera.s8Index), true);
                  }
                  else if (exc is InvalidOperationException)
                  {
                     // Means that segment is null; shouldn't happen
                     G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                   "Cam {0}, null parameter found in call to DeleteVideoSegment for file {1}, /H{2}",
                                                   camera.s8CameraNumber, segment.FileName, camera.s8Index), true);
                  }
                  else
                  {
                     G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                   "Cam {0}, unexpected exception when user attempted to delete file {1}, /H{2}, {3}",
                                                   camera.s8CameraNumber, segment.FileName, camera.s8Index, exc), true);
                  }
               }
            }
         }
      }
   }
}
