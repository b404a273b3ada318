/*
 * Shows one usage tip at a time from a Tips.xml file beside the executable, picking the tips whose
 * Culture node best matches the user interface culture. The constructor loads and filters the tips
 * and selects the starting one. ShowAfterDelay then arms a timer whose handler shows the form on
 * the UI thread, retrying every five seconds while the main form reports that another dialog is in
 * the way. SetTipNumber, the Next Tip button and the learn-more label all work from the shared tip
 * list and one-based current tip number. The startup checkbox reads and writes a flag kept on the
 * main form.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyriRen.Evrotec
{
  public class CTipOfTheDayForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Member names must match a HelpId text that starts with "OHID", ignoring case, because the
    /// click handler parses that text into this enum.
    /// </summary>
    public enum OTHER_HELP_IDS
    {
      OHID_SelneVikAccessories = 1,
      OHID_Gmail,
      OHID_SyriRenCameraTypes,
      OHID_SyriRenIrIlluminator,
    }

    /// <summary>
    /// Every XPath query uses the "t" prefix, so the constructor maps the prefix to this URI before
    /// any query runs.
    /// </summary>
    protected const string _namespaceUri = "urn:syriren-com:EvrotecTips";
    protected const string _namespacePrefix = "t";

    private System.Windows.Forms.Button m_Button_Close;
    private System.Windows.Forms.Button m_Button_NextTip;
    private System.Windows.Forms.Label m_Label_DidYouKnow;
    private System.Windows.Forms.Label m_Label_TipText;
    private System.Windows.Forms.Label m_Label_ClickHereToLearnMore;
    private System.Windows.Forms.Label m_Label_Headline;

      private XmlNamespaceManager m_nsmgr;
      private XmlDocument m_xmlDoc;
      private XmlNodeList m_xmlTipList;
      private XmlNode m_xmlCurrentTip;
      /// <summary>
      /// One-based number of the shown tip; it stays 0 until SetTipNumber accepts a number.
      /// </summary>
      private int m_s32CurrentTipNumber;
      /// <summary>
      /// Set while only Shift is held, so the button caption is swapped once per press rather than
      /// on every key message.
      /// </summary>
      private bool m_bShiftKeyDown;

      private Size m_TipNormalSize;
    private System.Windows.Forms.PictureBox m_PictureBox_TipGraphic;
    private System.Windows.Forms.PictureBox m_PictureBox_LeftGraphic;

    private System.ComponentModel.Container components;

      #region Constructor and destructor
      public CTipOfTheDayForm(int s32TipNum)
    {
      CMainForm MainForm = G.MainForm;

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Created before the file check, so the Close handler can stop the timer even when no tips
      // were loaded.
      m_Timer_FormShowDelay = new System.Timers.Timer();


      //
      // Construction code that's not added to the designer
      // should be added after the InitializeComponent call
      //
      m_TipNormalSize = m_Label_TipText.Size;
      // Starts hidden; SetTipNumber shows it only for a tip with a graphic that loads.
      m_PictureBox_TipGraphic.Hide();
      m_bShiftKeyDown = false;
      m_PictureBox_LeftGraphic.Image = MyBitmaps.TipOfTheDayLeftGraphic;

      //
      // Find and Load Tips.XML file.
      // Note: It must be in the same folder as the executable
      //
      string strExecutablePath = Application.ExecutablePath;
      string strTipsPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(strExecutablePath),
                                           "Tips.xml");

      // Without the file the tip list stays null, so bFoundTipData is false, GetTipCount returns 0
      // and ShowAfterDelay does nothing.
      if (!System.IO.File.Exists(strTipsPath))
        return;

      try
      {
        m_xmlDoc = new XmlDocument();
        m_xmlDoc.Load(strTipsPath);
        m_nsmgr = new XmlNamespaceManager(m_xmlDoc.NameTable);
        m_nsmgr.AddNamespace(_namespacePrefix, _namespaceUri);


        System.Globalization.CultureInfo UICi = SyriRenCultureManager.UICulture;

        //
        // Try to find tips for exact current culture
        //
        string xpath = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                     "/t:Tips/t:Culture[@xml:lang='{0}']/t:TipData", UICi.Name);
        // The lookups run from most to least specific, and each later step runs only if every
        // earlier one found no TipData.
        m_xmlTipList = m_xmlDoc.SelectNodes(xpath, m_nsmgr);


        //
        // Did we find a matching Culture node for the tips?
        //
        if ((!bFoundTipData)
          && (UICi.Parent != null)
          && (!String.IsNullOrEmpty(UICi.Parent.Name)) )
        {
          //
          // No, try to find a match using the sep-culture name
          //
          xpath = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "/t:Tips/t:Culture[@xml:lang='{0}']/t:TipData", UICi.Parent.Name);
          m_xmlTipList = m_xmlDoc.SelectNodes(xpath, m_nsmgr);
        }



        //
        // Did we find a matching Culture node for the sub-culture name?
        //
        if ((!bFoundTipData)
          && (UICi.Parent != null)
          && (!String.IsNullOrEmpty(UICi.Parent.Name)) )
        {
          //
          // No, try to find a Culture that starts witht the sub-culture name
          //
          xpath = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                   "/t:Tips/t:Culture[starts-with(@xml:lang,'{0}')]/t:TipData", UICi.Parent.Name, m_nsmgr);
          m_xmlTipList = m_xmlDoc.SelectNodes(xpath, m_nsmgr);
        }



        //
        // Did we find a matching Culture node for the sub-culture name?
        //
        if (!bFoundTipData)
        {
          //
          // No, try to find grab all the tips...
          //
          xpath = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                   "/t:Tips/t:Culture/t:TipData", m_nsmgr);
          m_xmlTipList = m_xmlDoc.SelectNodes(xpath, m_nsmgr);
        }


        // A starting number outside 1 to the tip count is ignored by SetTipNumber, so no tip is
        // selected and the labels keep their designer text.
        if (bFoundTipData)
        {
          //
          // Point to specified tip
          //
          SetTipNumber(s32TipNum);
        }
        else
        {
          String strErrMsg = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Unable to find any acceptable tooltip section for culture {0} in {1}",
                    UICi.Name, strTipsPath );
          G.MsgToEventLog(strErrMsg, true);
        }
      }
      catch (Exception Ex)
      {
        string strMsgToEventLog = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                "Exception in CTipOfTheDayForm: {0}", Ex);
        G.MsgToEventLog(strMsgToEventLog, true);
      }
    }
    #endregion

    #region Properties
    private bool bFoundTipData
    {
      get
      {
        if (m_xmlTipList == null)
          return false;
        if (m_xmlTipList.Count == 0)
          return false;
        return true;
      }
    }
    public int GetTipCount()
    {
      if (m_xmlTipList != null)
        return m_xmlTipList.Count;
      else
        return 0;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Stopping before starting restarts the countdown from the full delay. SynchronizingObject
    /// makes the Elapsed handler run on this form's thread.
    /// </summary>
    public void ShowAfterDelay(int s32DelayMsec, bool bCheckForCompetingDialogs)
    {
      if (!bFoundTipData)
        return;

      m_bCheckForCompetingDialogs = bCheckForCompetingDialogs;
      m_Timer_FormShowDelay.Interval = s32DelayMsec;
      m_Timer_FormShowDelay.Elapsed += new ElapsedEventHandler(m_Timer_FormShowDelay_Elapsed);
      m_Timer_FormShowDelay.SynchronizingObject = this;
      m_Timer_FormShowDelay.Stop();
      m_Timer_FormShowDelay.Start();
    }
    #endregion
    #region Timer handler
    /// <summary>
    /// The timer keeps ticking until it is stopped or the handler is detached; the Visible check
    /// skips ticks once the form is already on screen.
    /// </summary>
    void m_Timer_FormShowDelay_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      if (Visible)
      {
        // Form is already visible
        return;
      }

      if (m_Timer_FormShowDelay == null)
        return;

      if (m_bCheckForCompetingDialogs)
      {
        // While the main form reports that another dialog is showing, the timer is re-armed for
        // another check five seconds later.
        if (!G.MainForm.bIsOkToShowSpecialDialog)
        {
          // Can't show this dialog yet.
          // Wait and check later.
          m_Timer_FormShowDelay.Stop();
          m_Timer_FormShowDelay.Interval = 5000;
          m_Timer_FormShowDelay.Start();
          return;
        }
      }

      if (!Visible)
      {
        // Detaching the handler means later ticks do nothing after the form is shown, though the
        // timer itself keeps running until the Close button or Dispose stops it.
        m_Timer_FormShowDelay.Elapsed -= new ElapsedEventHandler(m_Timer_FormShowDelay_Elapsed);

        G.MsgToEventLog(String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                      "Showing Tips Of The Day form"),
                        false);

        Show_ThreadSafe(true);
      }
    }
    void Show_ThreadSafe(bool bShow)
    {
      // When called off the main form's thread, the call is queued back onto it through
      // BeginInvoke, so it returns before the form changes.
      if (G.MainForm.InvokeRequired)
      {
        G.MainForm.BeginInvoke(new Delegate_Bool(Show_ThreadSafe), bShow);
      }
      else
      {
        Visible = bShow;
      }
    }
    private delegate void Delegate_Bool(bool b);
    #endregion


    #region SetTipNumber
    /// <summary>
    /// Takes a one-based number: tip 3 reads node index 2. Numbers outside 1 to the tip count
    /// return without changing anything. Each tip needs Headline, Tip and HelpId children;
    /// TipGraphic is optional.
    /// </summary>
    private void SetTipNumber(int s32TipNum)
    {
      if (!bFoundTipData)
        return;

      System.Diagnostics.Debug.Assert(m_xmlTipList != null);

      int s32ZeroBasedTipNum = s32TipNum - 1;
      if ((s32ZeroBasedTipNum < 0) || (s32ZeroBasedTipNum >= m_xmlTipList.Count))
        return;

      System.Diagnostics.Debug.Assert(m_nsmgr != null);


      m_s32CurrentTipNumber = s32TipNum;
      m_xmlCurrentTip = m_xmlTipList[s32ZeroBasedTipNum];
      m_Label_Headline.Text = m_xmlCurrentTip.SelectSingleNode("t:Headline", m_nsmgr).InnerText;
      m_Label_TipText.Text = m_xmlCurrentTip.SelectSingleNode("t:Tip", m_nsmgr).InnerText;

      XmlNode TipGraphicNode = m_xmlCurrentTip.SelectSingleNode("t:TipGraphic", m_nsmgr);
      if (TipGraphicNode == null)
      {
        m_PictureBox_TipGraphic.Hide();
      }
      else
      {
        String strTipGraphicBasename = TipGraphicNode.InnerText;
        // For a TipGraphic of "Zoom", the resource is SyriRen.Evrotec.Skins.TipOfTheDay.Zoom.png.
        String strResourceName = "SyriRen.Evrotec.Skins.TipOfTheDay." + strTipGraphicBasename + ".png";

        // Try to load localized tip graphic
        System.Drawing.Bitmap TipGraphic = ResourceLoader.Current.TryLoadLocalizedBitmapResource(strResourceName);
        if (TipGraphic != null)
        {
          // The picture box is resized to the bitmap so the table layout leaves room for the full
          // graphic.
          m_PictureBox_TipGraphic.Size = TipGraphic.Size;
          m_PictureBox_TipGraphic.Image = TipGraphic;
          m_PictureBox_TipGraphic.Show();
        }
        else
        {
          m_PictureBox_TipGraphic.Hide();
        }
      }


      bool bShowClickLearnMore = false;
      XmlNode HelpIdNode = m_xmlCurrentTip.SelectSingleNode("t:HelpId", m_nsmgr);
      String strField = HelpIdNode.InnerText;
      // The label text is reset on every call, so the HID_MainHelp wording does not carry over to
      // the next tip.
      m_Label_ClickHereToLearnMore.Text = SyriRen.Evrotec.Properties.Resources.TipOfTheDayForm_ClickHereToLearnMore;
      if (strField.StartsWith("OHID"))
      {
        bShowClickLearnMore = true;
      }
      else if (strField.StartsWith("HID"))
      {
        // Any HID value other than HID_Undefined enables the link. HelpId values starting with
        // neither prefix leave the link hidden.
        if (strField != String.Format(System.Globalization.CultureInfo.InvariantCulture, "HID_Undefined"))
        {
          bShowClickLearnMore = true;
          if (strField == "HID_MainHelp")
            m_Label_ClickHereToLearnMore.Text = SyriRen.Evrotec.Properties.Resources.TipOfTheDayForm_ViewHelpSystemNow;
        }
      }


      // Only show the "click here to learn more" statement
      // if we have a useable Enum string (like "HID_ClickAndShootHelp")
      m_Label_ClickHereToLearnMore.Visible = bShowClickLearnMore;
    }
    #endregion

    #region Visual Studio generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
        if (m_Timer_FormShowDelay != null)
        {
          m_Timer_FormShowDelay.Stop();
          m_Timer_FormShowDelay.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CTipOfTheDayForm));
      this.m_Button_Close = new System.Windows.Forms.Button();
      this.m_Button_NextTip = new System.Windows.Forms.Button();
      this.m_PictureBox_LeftGraphic = new System.Windows.Forms.PictureBox();
      this.m_Label_DidYouKnow = new System.Windows.Forms.Label();
      this.m_Label_TipText = new System.Windows.Forms.Label();
      this.m_Label_ClickHereToLearnMore = new System.Windows.Forms.Label();
      this.m_Label_Headline = new System.Windows.Forms.Label();
      this.m_PictureBox_TipGraphic = new System.Windows.Forms.PictureBox();
      this.m_CheckBox_ShowAtStartup = new System.Windows.Forms.CheckBox();
      this.m_tableLayoutPanel_BottomControls = new System.Windows.Forms.TableLayoutPanel();
      this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_LeftGraphic)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_TipGraphic)).BeginInit();
      this.m_tableLayoutPanel_BottomControls.SuspendLayout();
      this.m_tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_Button_Close
      // 
      resources.ApplyResources(this.m_Button_Close, "m_Button_Close");
      this.m_Button_Close.Name = "m_Button_Close";
      this.m_Button_Close.Click += new System.EventHandler(this.m_Button_Close_Click);
      // 
      // m_Button_NextTip
      // 
      resources.ApplyResources(this.m_Button_NextTip, "m_Button_NextTip");
      this.m_Button_NextTip.Name = "m_Button_NextTip";
      this.m_Button_NextTip.Click += new System.EventHandler(this.m_Button_NextTip_Click);
      // 
      // m_PictureBox_LeftGraphic
      // 
      resources.ApplyResources(this.m_PictureBox_LeftGraphic, "m_PictureBox_LeftGraphic");
      this.m_PictureBox_LeftGraphic.Name = "m_PictureBox_LeftGraphic";
      this.m_PictureBox_LeftGraphic.TabStop = false;
      // 
      // m_Label_DidYouKnow
      // 
      resources.ApplyResources(this.m_Label_DidYouKnow, "m_Label_DidYouKnow");
      this.m_Label_DidYouKnow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
      this.m_Label_DidYouKnow.Name = "m_Label_DidYouKnow";
      // 
      // m_Label_TipText
      // 
      resources.ApplyResources(this.m_Label_TipText, "m_Label_TipText");
      this.m_Label_TipText.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_Label_TipText.Name = "m_Label_TipText";
      // 
      // m_Label_ClickHereToLearnMore
      // 
      resources.ApplyResources(this.m_Label_ClickHereToLearnMore, "m_Label_ClickHereToLearnMore");
      this.m_tableLayoutPanel.SetColumnSpan(this.m_Label_ClickHereToLearnMore, 2);
      this.m_Label_ClickHereToLearnMore.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_Label_ClickHereToLearnMore.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
      this.m_Label_ClickHereToLearnMore.Name = "m_Label_ClickHereToLearnMore";
      this.m_Label_ClickHereToLearnMore.Click += new System.EventHandler(this.m_Label_ClickHereToLearnMore_Click);
      // 
      // m_Label_Headline
      // 
      resources.ApplyResources(this.m_Label_Headline, "m_Label_Headline");
      this.m_tableLayoutPanel.SetColumnSpan(this.m_Label_Headline, 2);
      this.m_Label_Headline.ForeColor = System.Drawing.Color.Green;
      this.m_Label_Headline.Name = "m_Label_Headline";
      // 
      // m_PictureBox_TipGraphic
      // 
      resources.ApplyResources(this.m_PictureBox_TipGraphic, "m_PictureBox_TipGraphic");
      this.m_PictureBox_TipGraphic.Name = "m_PictureBox_TipGraphic";
      this.m_PictureBox_TipGraphic.TabStop = false;
      // 
      // m_CheckBox_ShowAtStartup
      // 
      resources.ApplyResources(this.m_CheckBox_ShowAtStartup, "m_CheckBox_ShowAtStartup");
      this.m_CheckBox_ShowAtStartup.Name = "m_CheckBox_ShowAtStartup";
      this.m_CheckBox_ShowAtStartup.VisibleChanged += new System.EventHandler(this.m_CheckBox_ShowAtStartup_VisibleChanged);
      this.m_CheckBox_ShowAtStartup.CheckedChanged += new System.EventHandler(this.m_CheckBox_ShowAtStartup_CheckedChanged);
      // 
      // m_tableLayoutPanel_BottomControls
      // 
      resources.ApplyResources(this.m_tableLayoutPanel_BottomControls, "m_tableLayoutPanel_BottomControls");
      this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_Button_NextTip, 2, 0);
      this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_CheckBox_ShowAtStartup, 0, 0);
      this.m_tableLayoutPanel_BottomControls.Controls.Add(this.m_Button_Close, 3, 0);
      this.m_tableLayoutPanel_BottomControls.Name = "m_tableLayoutPanel_BottomControls";
      // 
      // m_tableLayoutPanel
      // 
      resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
      this.m_tableLayoutPanel.Controls.Add(this.m_Label_Headline, 0, 0);
      this.m_tableLayoutPanel.Controls.Add(this.m_Label_TipText, 0, 1);
      this.m_tableLayoutPanel.Controls.Add(this.m_Label_ClickHereToLearnMore, 0, 2);
      this.m_tableLayoutPanel.Controls.Add(this.m_PictureBox_TipGraphic, 1, 1);
      this.m_tableLayoutPanel.MaximumSize = new System.Drawing.Size(320, 0);
      this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
      // 
      // CTipOfTheDayForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.m_tableLayoutPanel);
      this.Controls.Add(this.m_tableLayoutPanel_BottomControls);
      this.Controls.Add(this.m_Label_DidYouKnow);
      this.Controls.Add(this.m_PictureBox_LeftGraphic);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CTipOfTheDayForm";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Load += new System.EventHandler(this.CTipOfTheDayForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_LeftGraphic)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_TipGraphic)).EndInit();
      this.m_tableLayoutPanel_BottomControls.ResumeLayout(false);
      this.m_tableLayoutPanel_BottomControls.PerformLayout();
      this.m_tableLayoutPanel.ResumeLayout(false);
      this.m_tableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
    #endregion

    #region Button & label handlers
    /// <summary>
    /// Returns -1 when there are no tips, and otherwise wraps from the last tip to the first: with
    /// 10 tips and tip 10 shown, 11 exceeds 10, so the result is 1.
    /// </summary>
    public int s32NextTipToView
    {
      get
      {
        if (!bFoundTipData)
          return -1;

        System.Diagnostics.Debug.Assert(m_xmlTipList != null);
        int s32NextTip = m_s32CurrentTipNumber + 1;
        if (s32NextTip > m_xmlTipList.Count)
          s32NextTip = 1;  // Wrap around

        return s32NextTip;
      }
    }
    /// <summary>
    /// Stopping the timer here keeps a pending delayed show from making the form appear again after
    /// it has been closed.
    /// </summary>
    private void m_Button_Close_Click(object sender, System.EventArgs e)
    {
      m_Timer_FormShowDelay.Stop();
      this.Close();
    }
    private void m_Button_NextTip_Click(object sender, System.EventArgs e)
    {
      // The Shift test is exact, so Shift+Ctrl counts as a plain Next Tip click. Going back from
      // tip 1 gives 0, which wraps to the last tip.
      if (Control.ModifierKeys == Keys.Shift)
      {
        --m_s32CurrentTipNumber;
        if (m_s32CurrentTipNumber < 1)
        {
          m_s32CurrentTipNumber = m_xmlTipList.Count;
        }
      }
      else // Go to next tip
      {
        m_s32CurrentTipNumber = s32NextTipToView;
      }

      SetTipNumber(m_s32CurrentTipNumber);
    }
    private void m_Label_ClickHereToLearnMore_Click(object sender, System.EventArgs e)
    {
      // The HelpId text must name a member of OTHER_HELP_IDS or CMainForm.HelpIds, ignoring case,
      // because Enum.Parse throws on an unknown name.
      XmlNode HelpIdNode = m_xmlCurrentTip.SelectSingleNode("t:HelpId", m_nsmgr);
      if (HelpIdNode != null)
      {
        if (HelpIdNode.InnerText.StartsWith("OHID"))
        {
          //
          // Handle non-enum help references
          // For example: OHID_SyriRenCameraTypes
          //
          OTHER_HELP_IDS OherHelpEnum;
          OherHelpEnum = (OTHER_HELP_IDS) Enum.Parse(typeof(OTHER_HELP_IDS), HelpIdNode.InnerText, true);
          switch (OherHelpEnum)
          {
            // Each of these values opens its matching web page through UrlManager rather than a
            // help topic.
            case CTipOfTheDayForm.OTHER_HELP_IDS.OHID_SelneVikAccessories:
              UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenAccessories);
              break;

            case CTipOfTheDayForm.OTHER_HELP_IDS.OHID_Gmail:
              UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.Gmail);
              break;

            case CTipOfTheDayForm.OTHER_HELP_IDS.OHID_SyriRenCameraTypes:
              UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenCameraTypes);
              break;

            case CTipOfTheDayForm.OTHER_HELP_IDS.OHID_SyriRenIrIlluminator:
              UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenIrIlluminator);
              break;

            default:
              break;
          }
        }
        else
        {
          //
          // Handle normal help references
          // For example: HID_MakingVideoSummaryHelp
          //
          CMainForm.HelpIds HelpIdEnum;
          // Any value without the OHID prefix is treated as a help topic id and opened through the
          // main form.
          HelpIdEnum = (CMainForm.HelpIds)Enum.Parse(typeof(CMainForm.HelpIds), HelpIdNode.InnerText, true);
          G.MainForm.ShowHelp_TopicId(HelpIdEnum);
        }
      }
    }

    // This handling of the shift key lets the user
    // glance at the previous tip by holding the shift key down
        #region Handle shift key press while buttons are not focused
        protected override bool ProcessKeyPreview(ref Message m)
        {
          // ModifierKeys is read at the moment each key message arrives, so the caption reads
          // Previous only while Shift alone is held, and it goes back to Next Tip on the next key
          // message without it.
          if (Control.ModifierKeys == Keys.Shift)
          {
            if (!m_bShiftKeyDown)
            {
              m_bShiftKeyDown = true;
              m_Button_NextTip.Text = SyriRen.Evrotec.Properties.Resources.TipOfTheDayForm_PrevTip;
            }
          }
          else
          {
            // The user's pressing another modifier key.
            // Restore next tip "Next Tip" text
            if (m_bShiftKeyDown)
            {
              m_bShiftKeyDown = false;
              m_Button_NextTip.Text = SyriRen.Evrotec.Properties.Resources.TipOfTheDayForm_NextTip;
            }
          }

          // The base call always runs, so the swapped caption never stops keys from reaching their
          // controls.
          return base.ProcessKeyPreview (ref m);
        }
        #endregion
    #endregion

    private System.Windows.Forms.CheckBox m_CheckBox_ShowAtStartup;
    private void m_CheckBox_ShowAtStartup_CheckedChanged(object sender, System.EventArgs e)
    {
      // Writes the box state straight to the main form's setting, with no cancel step.
      G.MainForm.bShowTipOfTheDayAtStartup = m_CheckBox_ShowAtStartup.Checked;
    }

    private void m_CheckBox_ShowAtStartup_VisibleChanged(object sender, System.EventArgs e)
    {
      // Reloads the setting whenever the box is shown. Setting Checked here can raise
      // CheckedChanged, which writes the same value back.
      m_CheckBox_ShowAtStartup.Checked = G.MainForm.bShowTipOfTheDayAtStartup;
    }
    private void CTipOfTheDayForm_Load(object sender, System.EventArgs e)
    {
      this.Icon = MyBitmaps.CommandCenterIcon;
    }

    System.Timers.Timer m_Timer_FormShowDelay;
    /// <summary>
    /// Set by ShowAfterDelay and read by each timer tick to decide whether to ask the main form
    /// before showing.
    /// </summary>
    bool m_bCheckForCompetingDialogs;
    private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_BottomControls;
    private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
  }
}
