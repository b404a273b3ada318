/*
 * Builds a WinForms context menu for one camera number and turns clicks on it into camera, setup,
 * schedule and removal actions. The constructor adds the items and records, for each clickable
 * item, which action it means by storing an enum value at the item's position in a lookup array.
 * PopUp_Clicked reads the clicked item's index back through that array to pick the action. The
 * camera number is kept and looked up again on every click.
 */
using System;
using System.Globalization;

using System.Windows.Forms;

using SyriRen.Controls;
using SyriRen.Logging;

namespace SyriRen.Evrotec
{
   public class CRightClickMenu
   {

      private ContextMenu m_PopUpMenu;
      private int m_s32CamNum;
      /// <summary>
      /// Maps a menu item's Index to its CamButtonMenuItem value. Separators get no entry and have
      /// no click handler. The menu uses positions 0 to 10 of the 50 slots.
      /// </summary>
      private int[] m_s32MenuItemEnumLookup = new int[50];

      private enum CamButtonMenuItem
      {
         SetupCamera,
         SetupMotionDetection,
         SetupEmail,
         ViewRecordingSchedule,
         PrintCurrentFrame,
         SaveCurrentFrame,
         RemoveCamera,
         ChangeCameraOrder
      };

      /// <summary>
      /// Always creates the menu, so RCMenu is never null after construction. If the camera number
      /// resolves to no camera, the menu is left empty.
      /// </summary>
      public CRightClickMenu(int s32CamNum)
      {
         m_s32CamNum = s32CamNum;

         // Create popup menu initially with all items, and gray out non-applicable options below.
         m_PopUpMenu = new ContextMenu();

         CCamera c = G.CameraMgr.CameraNumber2Camera((SByte)s32CamNum);

         if (c == null)
            return;

         // Feed will be available if UPnP is ready
         bool bFeedIsAvailable = (c.UPnPState == CCamera._UPnPState.DetectedAndReady);

         // Each Add returns the new item, and its Index is its position in the menu. For example,
         // Remove Camera lands at index 9 after three items, a separator, the schedule item, a
         // separator, two frame items and another separator. So lookup[9] holds RemoveCamera,
         // which is 6.
         MenuItem mi = null;

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_CameraSettings,
                                      new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.SetupCamera;

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_MotionDetectionSetup,
                                      new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.SetupMotionDetection;

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_EmailSetup,
                                      new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.SetupEmail;

         // The "-" text makes WinForms draw a separator line. It takes up an index, which is why
         // the lookup is keyed by Index and not by counting items.
         m_PopUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_ViewRecordingSchedule,
                                        new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.ViewRecordingSchedule;

         m_PopUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

         mi = m_PopUpMenu.MenuItems.Add(string.Format("{0}...", Properties.Resources.Menu_RightClick_CameraImage_PrintCurrentFrame),
                                        new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.PrintCurrentFrame;
         // Print and save act on the live image, so they are grayed out unless UPnP reports
         // DetectedAndReady.
         mi.Enabled = bFeedIsAvailable;

         mi = m_PopUpMenu.MenuItems.Add(string.Format("{0}...", Properties.Resources.Menu_RightClick_CameraImage_SaveCurrentFrame),
                                        new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.SaveCurrentFrame;
         mi.Enabled = bFeedIsAvailable;

         m_PopUpMenu.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraImage_RemoveCamera,
                                        new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.RemoveCamera;

         mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightCilck_CameraImage_ChangeCameraOrder,
                                        new EventHandler(PopUp_Clicked));
         m_s32MenuItemEnumLookup[mi.Index] = (int)CamButtonMenuItem.ChangeCameraOrder;
      }


      /// <summary>
      /// Call it to get Rightclick menu
      /// </summary>
      public ContextMenu RCMenu
      {
         // Returns the menu built by the constructor. It is empty when the camera was not found.
         get
         {
            return m_PopUpMenu;
         }
      }


      #region PopUp_Clicked Events

      /// <summary>
      /// Nake it public to handle popUp menu click events
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      public void PopUp_Clicked(Object sender, EventArgs e)
      {
         // Sender will be a System.Windows.Forms.MenuItem
         if (!(sender is MenuItem))
            return;

         MenuItem miSender = (MenuItem)sender;

         // The camera is resolved again from the stored number at click time, so it may be null
         // here if it has gone away since the menu was built.
         CCamera c = G.CameraMgr.CameraNumber2Camera((SByte)m_s32CamNum);
         G.CameraMgr.CameraNumber2MacAddress((SByte)m_s32CamNum);
         string strMsg;
         DialogResult dlg;

         // A separator's slot stays 0, but separators have no handler and never reach this switch.
         switch (m_s32MenuItemEnumLookup[miSender.Index])
         {
            case (int)CamButtonMenuItem.SetupCamera:

               // The setup form is shown first, then its tab and selected camera are set. The
               // motion-detection case sets the same two things in the opposite order.
               G.SetupControls.ShowFormRequest();
               G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Camera);
               G.SetupControls.SelectedCamera = c;

               break;

            case (int)CamButtonMenuItem.SetupMotionDetection:

               G.SetupControls.ShowFormRequest();
               G.SetupControls.SelectedCamera = c;
               G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Recording);

               break;

            case (int)CamButtonMenuItem.SetupEmail:

               // Opens the email configuration form only if one is not already showing. The using
               // block disposes the form once ShowFormRequest returns.
               if (!(G.Mail.EmailSettingsFormAlreadyUp()))
               {
                  using (EmailConfigurationForm frm_EmailConfiguration = new EmailConfigurationForm())
                  {
                     if (frm_EmailConfiguration != null)
                        frm_EmailConfiguration.ShowFormRequest(G.SetupControls);
                  }
               }
               break;

            case (int)CamButtonMenuItem.ViewRecordingSchedule:
                if (G.Scheduler != null)
                {
                    G.Scheduler.EditSchedule();
                }
                break;

            case (int)CamButtonMenuItem.ChangeCameraOrder:

                // Passes the resolved camera and 0 to the camera manager.
                G.CameraMgr.ChangeCameraNumber(c, 0);
                break;

            case (int)CamButtonMenuItem.RemoveCamera:

               // The confirmation text is filled with the camera's display name and MAC address.
               strMsg = string.Format(CultureInfo.CurrentCulture,
                                      Properties.Resources.Menu_RightClick_ConfirmRemoveCamera,
                                      c.strCamNameNotNullOrEmpty, c.strMacAddress_Camera);

               dlg = G.MainForm.ShowModalMessageBox(strMsg,
                                                    Properties.Resources.Menu_RightClick_CameraImage_RemoveCamera,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
               // The camera is removed only when the user answers Yes. While removal runs, a wait
               // cursor is shown, and the using block restores the cursor afterwards.
               if (dlg == DialogResult.Yes)
               {
                  using (new WaitCursor())
                  {
                     // Logs the name, MAC, camera number and index before removal, while the
                     // camera's fields can still be read.
                     G.EvrotecEventLog.Write(LogLevel.Info, string.Format(CultureInfo.InvariantCulture,
                                                                        "User requested removal of {0} ({1}) #{2}, /H{3}",
                                                                        c.strCamNameNotNullOrEmpty,
                                                                        c.strMacAddress_Camera, c.s8CameraNumber,
                                                                        c.s8Index));

                     // The camera is removed by its s8Index, not by the camera number held in this
                     // class.
                     G.CameraMgr.RemoveCamera(c.s8Index);
                  }
               }

               break;

            case (int)CamButtonMenuItem.PrintCurrentFrame:

               // Guards against the camera having disappeared since the menu was built.
               if (c != null)
               {
                  c.PromptToPrintCurrentImage(G.MainForm);
               }
               break;

            case (int)CamButtonMenuItem.SaveCurrentFrame:

               if (c != null)
               {
                  c.PromptToSaveCurrentImage(G.MainForm);
               }

               break;

         }
      }

      #endregion PopUp_Clicked Events
   }
}
