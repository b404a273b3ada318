using System;

using System.Windows.Forms;

namespace SyriRen.Evrotec
{
   public class CMenu_RightClick_CamStatusIndicator
   {

      private ContextMenu m_PopUpMenu;
      private int m_s32CamNum;
      private int[] m_s32MenuItemEnumLookup = new int[50];

      private enum MyMenuItems
      {
         ChangeAlertSettings
      };

      public CMenu_RightClick_CamStatusIndicator(int s32CamNum)
      {
         // If no alerts, don't create menu
         if (G.Scheduler.ActiveEvents_Alerts.Count > 0)
         {

            m_s32CamNum = s32CamNum;

            CCamera c = G.CameraMgr.CameraNumber2Camera((SByte)s32CamNum);

            m_PopUpMenu = new ContextMenu();

            MenuItem mi = m_PopUpMenu.MenuItems.Add(Properties.Resources.Menu_RightClick_CameraStatusIndicator_ChangeAlertSettings,
               new EventHandler(PopUp_Clicked));
            m_s32MenuItemEnumLookup[mi.Index] = (int)MyMenuItems.ChangeAlertSettings;
         }
      }

      /// <summary>
      /// Call it to get Rightclick menu
      /// </summary>
      public ContextMenu RCMenu
      {
         get
         {
            return m_PopUpMenu;
         }
      }


      #region PopUp_Clicked Events

      /// <summary>
      /// Make it public to handle popUp menu click events
      /// </summary>
      /// <param name="sender">object</param>
      /// <param name="e">EventArgs</param>
      public void PopUp_Clicked(Object sender, EventArgs e)
      {
         // Sender will be a System.Windows.Forms.MenuItem
         if (!(sender is MenuItem))
            return;

         MenuItem miSender = (MenuItem)sender;

         CCamera c = G.CameraMgr.CameraNumber2Camera((SByte)m_s32CamNum);

         if (c == null)
            return;

         // Dispatch to appropriate handler routine
         switch (m_s32MenuItemEnumLookup[miSender.Index])
         {
            case (int)MyMenuItems.ChangeAlertSettings:

               G.Scheduler.ChangeAlertSettingsForActiveAlert(c);

               break;
         }
      }

      #endregion PopUp_Clicked Events

   }
}
