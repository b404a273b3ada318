using System;
using System.Drawing;
using System.Xml;
using System.Threading;
using Microsoft.Win32;
using SyriRen.Interop;
using SyriRen.Controls;
using System.Net.Sockets;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace SyriRen.Evrotec.Diagnostics
{
	/// <summary>
	/// Summary description for DiagnosticsSummaryForm
	/// </summary>
	public class DiagnosticsSummaryForm : System.Windows.Forms.Form
	{

        /// <summary>
        /// Delegate for thread safe operation for Send Button
        /// </summary>
        /// <param name="bEnable"></param>
        private delegate void EnableSendButton_Delegate (bool bEnable);

        #region Windows.h definitions

        protected const int WM_NOTIFY    = 0x4e;

        #region NMHDR

        private struct NMHDR
		{
			public IntPtr hwndFrom;
			public UIntPtr idFrom;
			public UInt32 code;
        }

        #endregion

        #endregion
        
        #region Enum ImageIndex

        protected enum ImageIndex
		{
			NoneItem	=	-2,
			NoneSubItem	=	-1,
			Blank		=	0,
			Success		=	1,
            Warning     =   2,
            Error       =   3
		}

        #endregion

        #region Instance Variables

        private DiagnosticsSummary			m_summary					= null;
		private Hashtable					m_xmlNodeToListViewItem		= new Hashtable();

		protected bool						m_isXpOrLater				= false;
		#endregion

        #region Windows Forms UI

        #region Windows Designer Generated Code

        private System.Windows.Forms.ListView		m_ListView_Summary;
		private System.Windows.Forms.ColumnHeader	m_ColumnHeader_Name;
		private System.Windows.Forms.ColumnHeader	m_ColumnHeader_Value;
		private System.Windows.Forms.Button			m_Button_Send;
		private System.Windows.Forms.Button			m_Button_Close;
		private System.Windows.Forms.ImageList		m_ImageList;
		private System.Windows.Forms.Button			m_Button_Save;
		private System.Windows.Forms.Button			m_Button_Refresh;
		private System.Windows.Forms.Timer			m_Timer_ClearStatus;
		private System.Windows.Forms.StatusBar		m_StatusBar;
		private System.Windows.Forms.StatusBarPanel	m_StatusBarPanel_Main;
        private TableLayoutPanel m_TableLayout_Buttons;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

        private Font						m_FontBold					= null;

        #region private Threading constructs

        //Fires once, after the bandwidth test should be done, to enable the Send button.
        private System.Threading.Timer m_EnableSendButtonTimer = null;
        #endregion

        #endregion

        /// <summary>
        /// Summary description for DiagnosticsSummaryForm.
        /// </summary>
        public DiagnosticsSummaryForm()
		{
			// Initialize the MainForm if it doesn't exist
			// because we use it to display where the 
			// computer is connected.
			CMainForm notused = G.MainForm;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_isXpOrLater = (Environment.OSVersion.Platform == PlatformID.Win32NT) && 
				((Environment.OSVersion.Version.Major > 5) ||
				((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor >= 1)));

            Icon = MyBitmaps.CommandCenterIcon;

			//
			// Images for all of the list view items
			//
			Bitmap statusImageListBitmap = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.DiagnosticsSummaryImageList.bmp");

			m_ImageList.Images.AddStrip(statusImageListBitmap);
			m_ImageList.TransparentColor = statusImageListBitmap.GetPixel(0, 0);

            #region Sub item images
            // Allow images to be shown in the sub items of the list view.
            User32.SendMessage(
                m_ListView_Summary.Handle,
                (uint)ListViewMessages.LVM_SETEXTENDEDLISTVIEWSTYLE,
                (IntPtr)ListViewExtendedStyles.LVS_EX_SUBITEMIMAGES,
                (IntPtr)ListViewExtendedStyles.LVS_EX_SUBITEMIMAGES);
                #endregion

            //
			// Fonts
			//
			m_FontBold = new Font(m_ListView_Summary.Font, FontStyle.Bold);

            G.CameraMgr.UpdatePlDataFile(string.Format(CultureInfo.InvariantCulture, "PL File Update Because of User Showing Diagnostic Form, {0}", DateTime.Now.ToLongTimeString()), false);
        }

        /// <summary>
        /// Updates the UI to be in sync with the current
        /// state of the XmlDocument.
        /// </summary>
        protected void UpdateValues()
		{
			XmlDocument	doc	= m_summary.SummaryDocument(System.Threading.Thread.CurrentThread.CurrentUICulture);

			m_ListView_Summary.BeginUpdate();
			AddChildCategories(doc.DocumentElement, 0);
			m_ListView_Summary.EndUpdate();
		}

		/// <summary>
		/// Adds the child categories of parentNode to the UI
		/// at the specified indent.
		/// </summary>
		/// <param name="parentNode">
		/// All of the child nodes of this node will be added to the UI.
		/// </param>
		/// <param name="indent">
		/// The indent to use when adding the new child categories to the UI.
		/// Note that the children will be added to the UI at the specified indent,
		/// not the indent of the parent.
		/// </param>
		protected void AddChildCategories(XmlNode parentNode, int indent)
		{
			if (parentNode != null)
			{
				foreach (XmlNode node in parentNode.ChildNodes)
				{
					if (node.NodeType == XmlNodeType.Element)
					{
						AddCategory(node, indent);
					}
				}
			}
		}

		/// <summary>
		/// Adds the specified category (node) to the first level of items
		/// in the list view.
		/// </summary>
		/// <param name="newNode">
		/// Creates a new entry in the UI for this node and sets the state
		/// of the UI based on the XmlAttributes of the XmlNode.
		/// </param>
		/// <param name="indent">
		/// The indent of the new item.
		/// </param>
		/// <returns>The newly created item in the list view (null if no item was created).</returns>
		protected ListViewItem AddCategory(XmlNode newNode, int indent)
		{
			return InsertCategory(m_ListView_Summary.Items.Count, newNode, indent);
		}

        /// <summary>
        /// Adds the specified category (node) to the list view as a sub-category
        /// of the specified parent list view item.
        /// </summary>
        /// <param name="parentItem">
        /// The item that will be the parent of the new node. This item should
        /// have already been created. In other words, this method is only meant to
        /// add new items as sub-categories of the currently displayed categories,
        /// not in response to changes in the underlying XmlDocument.
        /// </param>
        /// <param name="newNode">
        /// Creates a new entry in the UI for this node and sets the state
        /// of the UI based on the XmlAttributes of the XmlNode.
        /// </param>
        /// <returns>The newly created item in the list view (null if no item was created).</returns>
        protected ListViewItem AddCategory(ListViewItem parentItem, XmlNode newNode)
		{
			if ((parentItem == null) || (newNode == null))
			{
				return null;
            }
			int indentParent	= GetListViewItemIndent(parentItem.Index);

			int indexNewItem	= parentItem.Index + 1;
			int indentCurrent	= GetListViewItemIndent(indexNewItem);

			while ((indentCurrent >= 0) && (indentCurrent > indentParent))
			{
				indexNewItem++;
				indentCurrent = GetListViewItemIndent(indexNewItem);
            }

            return InsertCategory(indexNewItem, newNode, indentParent + 1);
        }

        /// <summary>
        /// Adds the child categories of parentNode to the UI
        /// as child items of the parentItem.
        /// </summary>
        /// <param name="parentItem">
        /// All child nodes of the parentNode will be added to the UI
        /// as child items of this item.
        /// </param>
        /// <param name="parentNode">
        /// The node that is associated with parentItem.
        /// All of the child nodes of this node will be added to the UI.
        /// </param>
        protected void InsertChildCategories (ListViewItem parentItem, XmlNode parentNode)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    AddCategory(parentItem, node);
                }
            }
        }

		/// <summary>
		/// Inserts the specified category (node) to the UI at the specified index. 
		/// </summary>
		/// <param name="newItemIndex">
		/// The index at which the new item is inserted.
		/// </param>
		/// <param name="newNode">
		/// Creates a new entry in the UI for this node and sets the state
		/// of the UI based on the XmlAttributes of the XmlNode.
		/// </param>
		/// <param name="indent">The indent of the new item.</param>
		/// <returns>The newly created item in the list view (null if no item was created).</returns>
		protected ListViewItem InsertCategory(int newItemIndex, XmlNode newNode, int indent)
		{
			if (newNode == null)
			{
				return null;
			}

			ListViewItem		result	= null;
			XmlAttributeCollection	attributes	= newNode.Attributes;

			XmlAttribute			attribute		= attributes["name"];
			if (attribute != null)
			{
				ListViewItem	newItem	=	new ListViewItem(attribute.Value);

				newItem.UseItemStyleForSubItems = false;
				if (indent == 0)
				{
					newItem.SubItems[0].Font = m_FontBold;
				}

				newItem.Tag							= newNode;
				m_xmlNodeToListViewItem[newNode]	= newItem;

				// Add a sub item for the value.
				newItem.SubItems.Add(string.Empty);

				result	= m_ListView_Summary.Items.Insert(newItemIndex, newItem);
				SetListViewItemIndent(result.Index, indent);

				//
				// Clear the image of the item itself. The specific image
				// of the value will be set by UpdateValue.
				//
				SetListViewItemImage(result.Index, 0, (int)DiagnosticsSummaryForm.ImageIndex.NoneItem);

				UpdateValue(newItem);
			}

			if (result != null)
			{
				InsertChildCategories(result, newNode);
			}

			return result;
		}

		/// <summary>
		/// Removes the specified category (node) to the list view.
		/// </summary>
		/// <param name="category">
		/// The item to remove from the list view.
		/// All of the categories that are at a higher indent value
		/// and immediately follow this item will also be removed.
		/// </param>
		protected void RemoveCategory(ListViewItem category)
		{
			XmlNode	xml	= (XmlNode)category.Tag;
			if (xml == null)
			{
				return;
			}

			int	indent		= GetListViewItemIndent(category.Index);
			int	itemIndex	= category.Index;

			// Remove the category
			m_ListView_Summary.Items.RemoveAt(itemIndex);
			m_xmlNodeToListViewItem.Remove(xml);

			// 
			// Remove all of the child categories.
			// That is remove all of the categories
			// (starting at the specified category) 
			// that have a greater indent.
			//
			int		currentIndent	= GetListViewItemIndent(itemIndex);
			while ((itemIndex >= 0) && (itemIndex < m_ListView_Summary.Items.Count) && (currentIndent != -1) && (currentIndent > indent))
			{
				ListViewItem	item	= m_ListView_Summary.Items[itemIndex];
				if (item != null)
				{
					XmlNode			itemXml			= (XmlNode)item.Tag;
					m_ListView_Summary.Items.RemoveAt(itemIndex);
					if (itemXml != null)
					{
						m_xmlNodeToListViewItem.Remove(itemXml);
					}
				}

				currentIndent = GetListViewItemIndent(itemIndex);
			}
		}

		/// <summary>
		/// Updates the value of the specified category
		/// to reflect any changes to the underlying XmlDocument.
		/// </summary>
		/// <param name="category">The category to update.</param>
		protected void UpdateValue(ListViewItem category)
		{
			XmlNode	xml	= (XmlNode)category.Tag;
			if (xml == null)
			{
				return;
			}

			XmlAttributeCollection	attributes	= xml.Attributes;

			//
			// Reset the image to none so that it can be
			// set based on the value and the result.
			//
			SetListViewItemImage(category.Index, 1, (int)DiagnosticsSummaryForm.ImageIndex.NoneSubItem);

			ListViewItem.ListViewSubItem	subCategory	= (ListViewItem.ListViewSubItem)category.SubItems[1];

			XmlAttribute	attribute		= attributes["value"];
			if (attribute != null)
			{
				subCategory.Text	= attribute.Value;
			}

			//
			// Update the text color based on the result.
			//
			XmlAttribute	resultAttribute	= attributes["result"];

			if (resultAttribute == null)
			{
				subCategory.ForeColor					= SystemColors.ControlText;
			}
			else
			{
				DiagnosticsSummary.ResultType	result	= DiagnosticsSummary.ResultType.Information;

				//
				// Try to parse the value, it may not be a valid result string
				//
				try
				{
					result = (DiagnosticsSummary.ResultType)Enum.Parse(typeof(DiagnosticsSummary.ResultType), resultAttribute.Value, /*ignoreCase*/true);
				}
				catch (Exception)
				{

				}
                switch (result)
                {
                    case DiagnosticsSummary.ResultType.Success:
                        subCategory.ForeColor = Color.DarkGreen;
                        SetListViewItemImage(category.Index, 1, (int)DiagnosticsSummaryForm.ImageIndex.Success);
                        break;

                    case DiagnosticsSummary.ResultType.Error:
                        subCategory.ForeColor = Color.DarkRed;
                        SetListViewItemImage(category.Index, 1, (int)DiagnosticsSummaryForm.ImageIndex.Error);
                        break;

                    case DiagnosticsSummary.ResultType.Warning:
                        subCategory.ForeColor = Color.DarkOrange;
                        SetListViewItemImage(category.Index, 1, (int)DiagnosticsSummaryForm.ImageIndex.Warning);
                        break;

                    case DiagnosticsSummary.ResultType.Pending:
                        // If we don't have an explicit value yet, then tell the user we're updating.
                        // This would be the case if it was a pending item that doesn't already have a description...
                        if ((subCategory.Text == null) || (subCategory.Text.Length < 1))
                        {
                            subCategory.Text = DiagnosticsResources.DiagnosticsSummary_ItemResultPending_Updating;
                        }

                        subCategory.ForeColor = SystemColors.GrayText;
                        break;

                    case DiagnosticsSummary.ResultType.Disabled:
                        subCategory.ForeColor = SystemColors.GrayText;
                        break;

                    default:
                        subCategory.ForeColor = SystemColors.ControlText;
                        break;
                }
            }
		}

		#region Public Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (m_summary != null)
				{
					m_summary.CategoryChanged	-= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryChanged);
                    m_summary.CategoryAdded		-= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryAdded);
					m_summary.CategoryRemoved	-= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryRemoved);
					m_summary.StatusChanged		-= new EventHandler<StatusChangedEventArgs>(SummaryDocument_StatusChanged);

					m_summary					= null;
				}

				if (components != null)
				{
					components.Dispose();
				}

				if (m_FontBold != null)
				{
					m_FontBold.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Misc Protected Functions

		#region ListView Helpers

		/// <summary>
		/// Formats and sends a ListView_GetItem message to the device
		/// in order to get the indent value for a specific item.
		/// </summary>
		/// <param name="index">The zero based index of the item.</param>
		/// <returns>The indent value of the specified item (or -1 if the index is invalid, or an error occurs).</returns>
		private int GetListViewItemIndent(int index)
		{
			if ((index < 0) || (index >= m_ListView_Summary.Items.Count))
			{
				return -1;
			}

			var	item	= new User32.LVITEM();

			item.iItem	= index;
			item.mask	= (uint)ListViewItemMask.LVIF_INDENT;

			bool	status	= User32.SendListViewItemMessage(m_ListView_Summary.Handle, (uint)ListViewMessages.LVM_GETITEM, IntPtr.Zero, ref item);
			if (!status)
			{
				return -1;
			}

			return item.iIndent;
		}

		/// <summary>
		/// Formats and sends a ListView_SetItem message to the device
		/// in order to set the indent value for a specific item.
		/// </summary>
		/// <param name="index">The zero based index of the item.</param>
		/// <param name="indent">The new indent value.</param>
		/// <returns>True on success, false on failure.</returns>
		private bool SetListViewItemIndent(int index, int indent)
		{
			if ((index < 0) || (index >= m_ListView_Summary.Items.Count))
			{
				return false;
			}

			var	item	= new User32.LVITEM();

			item.iItem	= index;
			item.iIndent = indent;
			item.mask	= (uint)ListViewItemMask.LVIF_INDENT;

			return User32.SendListViewItemMessage(m_ListView_Summary.Handle, (uint)ListViewMessages.LVM_SETITEM, IntPtr.Zero, ref item);
		}

		/// <summary>
		/// Sets the image for a specific sub item.
		/// </summary>
		/// <param name="itemIndex">The index of the item.</param>
		/// <param name="subItemIndex">The index of the sub item.</param>
		/// <param name="imageIndex">The new image index for the sub item.</param>
		/// <returns>True on success, false on failure.</returns>
		private bool SetListViewItemImage(int itemIndex, int subItemIndex, int imageIndex)
		{
			User32.LVITEM			item		= new User32.LVITEM();

			item.iItem						= itemIndex;
			item.iSubItem					= subItemIndex;
			item.mask						= (uint)ListViewItemMask.LVIF_IMAGE;
			item.iImage						= imageIndex;

			return User32.SendListViewItemMessage(m_ListView_Summary.Handle, (uint)ListViewMessages.LVM_SETITEM, IntPtr.Zero, ref item);
		}

		#endregion

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticsSummaryForm));
            this.m_ListView_Summary = new System.Windows.Forms.ListView();
            this.m_ColumnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Value = new System.Windows.Forms.ColumnHeader();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_Button_Send = new System.Windows.Forms.Button();
            this.m_Button_Close = new System.Windows.Forms.Button();
            this.m_Button_Save = new System.Windows.Forms.Button();
            this.m_Button_Refresh = new System.Windows.Forms.Button();
            this.m_Timer_ClearStatus = new System.Windows.Forms.Timer(this.components);
            this.m_StatusBar = new System.Windows.Forms.StatusBar();
            this.m_StatusBarPanel_Main = new System.Windows.Forms.StatusBarPanel();
            this.m_TableLayout_Buttons = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_StatusBarPanel_Main)).BeginInit();
            this.m_TableLayout_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ListView_Summary
            // 
            resources.ApplyResources(this.m_ListView_Summary, "m_ListView_Summary");
            this.m_ListView_Summary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnHeader_Name,
            this.m_ColumnHeader_Value});
            this.m_ListView_Summary.FullRowSelect = true;
            this.m_ListView_Summary.GridLines = true;
            this.m_ListView_Summary.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView_Summary.HideSelection = false;
            this.m_ListView_Summary.Name = "m_ListView_Summary";
            this.m_ListView_Summary.ShowItemToolTips = true;
            this.m_ListView_Summary.SmallImageList = this.m_ImageList;
            this.m_ListView_Summary.UseCompatibleStateImageBehavior = false;
            this.m_ListView_Summary.View = System.Windows.Forms.View.Details;
            // 
            // m_ColumnHeader_Name
            // 
            resources.ApplyResources(this.m_ColumnHeader_Name, "m_ColumnHeader_Name");
            // 
            // m_ColumnHeader_Value
            // 
            resources.ApplyResources(this.m_ColumnHeader_Value, "m_ColumnHeader_Value");
            // 
            // m_ImageList
            // 
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.m_ImageList, "m_ImageList");
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_Button_Send
            // 
            resources.ApplyResources(this.m_Button_Send, "m_Button_Send");
            this.m_Button_Send.Name = "m_Button_Send";
            this.m_Button_Send.Click += new System.EventHandler(this.m_Button_Send_Click);
            // 
            // m_Button_Close
            // 
            resources.ApplyResources(this.m_Button_Close, "m_Button_Close");
            this.m_Button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Close.Name = "m_Button_Close";
            this.m_Button_Close.Click += new System.EventHandler(this.m_Button_Close_Click);
            // 
            // m_Button_Save
            // 
            resources.ApplyResources(this.m_Button_Save, "m_Button_Save");
            this.m_Button_Save.Name = "m_Button_Save";
            this.m_Button_Save.Click += new System.EventHandler(this.m_Button_Save_Click);
            // 
            // m_Button_Refresh
            // 
            resources.ApplyResources(this.m_Button_Refresh, "m_Button_Refresh");
            this.m_Button_Refresh.Name = "m_Button_Refresh";
            this.m_Button_Refresh.Click += new System.EventHandler(this.m_Button_Refresh_Click);
            // 
            // m_Timer_ClearStatus
            // 
            this.m_Timer_ClearStatus.Tick += new System.EventHandler(this.m_Timer_ClearStatus_Tick);
            // 
            // m_StatusBar
            // 
            resources.ApplyResources(this.m_StatusBar, "m_StatusBar");
            this.m_StatusBar.Name = "m_StatusBar";
            this.m_StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.m_StatusBarPanel_Main});
            this.m_StatusBar.ShowPanels = true;
            // 
            // m_StatusBarPanel_Main
            // 
            this.m_StatusBarPanel_Main.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.m_StatusBarPanel_Main, "m_StatusBarPanel_Main");
            // 
            // m_TableLayout_Buttons
            // 
            resources.ApplyResources(this.m_TableLayout_Buttons, "m_TableLayout_Buttons");
            this.m_TableLayout_Buttons.Controls.Add(this.m_Button_Send, 0, 0);
            this.m_TableLayout_Buttons.Controls.Add(this.m_Button_Refresh, 2, 0);
            this.m_TableLayout_Buttons.Controls.Add(this.m_Button_Save, 1, 0);
            this.m_TableLayout_Buttons.Controls.Add(this.m_Button_Close, 3, 0);
            this.m_TableLayout_Buttons.Name = "m_TableLayout_Buttons";
            // 
            // DiagnosticsSummaryForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Button_Close;
            this.Controls.Add(this.m_StatusBar);
            this.Controls.Add(this.m_ListView_Summary);
            this.Controls.Add(this.m_TableLayout_Buttons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticsSummaryForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DiagnosticsSummaryForm_Closing);
            this.Load += new System.EventHandler(this.DiagnosticsSummaryForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_StatusBarPanel_Main)).EndInit();
            this.m_TableLayout_Buttons.ResumeLayout(false);
            this.m_TableLayout_Buttons.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion

		#region Overrides

		/// <summary>
		/// Message handler for this window.
		/// </summary>
		/// <param name="message"></param>
		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message message)
		{
			bool	wasHandled	= false;

			switch (message.Msg)
			{
				case WM_NOTIFY:
					IntPtr				hwndFrom	= (IntPtr)message.WParam;
					NMHDR	notifyHeader = (NMHDR)message.GetLParam(typeof(NMHDR));
					break;
			}

			//
			// Default processing
			//
			if (!wasHandled)
			{
				base.WndProc(ref message);
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Initialize the summary document
		/// and then update the UI with its contents.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DiagnosticsSummaryForm_Load(object sender, System.EventArgs e)
		{
			using (new WaitCursor())
			{
                m_Button_Send.Enabled = false;
                m_EnableSendButtonTimer = new System.Threading.Timer(new TimerCallback(TimerCallback_EnableSendButton), null, (G.CameraMgr.u8NumCameras_Detected * DiagnosticsSummary.DiagBandwidthtestTimeSeconds + 5) * C.s32_1MS_Per_Second, -1);

                m_StatusBarPanel_Main.Text	= DiagnosticsResources.DiagnosticsSummaryForm_Status_Initializing;

                G.bIntellonStatsRunning = true;

                G.FirmwareUpdateCheck.PauseFirmwareUpdateCheck(true);

                if (m_summary == null)
				{
                    List<CultureInfo> cultures = new List<CultureInfo>();

					cultures.Add(System.Threading.Thread.CurrentThread.CurrentUICulture);

                    if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name != "en-US")
                    {
                        cultures.Add(new System.Globalization.CultureInfo("en-US"));
                    }

                    m_summary = DiagnosticsSummary.Connect(this, cultures);
				}

				if (m_summary != null)
				{
					m_summary.CategoryChanged	+= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryChanged);
					m_summary.CategoryAdded		+= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryAdded);
					m_summary.CategoryRemoved	+= new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryRemoved);
					m_summary.StatusChanged		+= new EventHandler<StatusChangedEventArgs>(SummaryDocument_StatusChanged);

                    m_summary.UpdateValues();
                    UpdateValues();

                    m_summary.UpdateLongRunningValues();

                    if ((G.MainForm != null) && (G.MainForm.bShowDiagnosticsTestWarning))
                    {
                        BeginInvoke(new MethodInvoker(ShowDiagnosticsTestWarning));
                    }
				}
			}
		}

        /// <summary>
        /// Displays the video disabled don't show again warning
        /// </summary>
        private void ShowDiagnosticsTestWarning()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowDiagnosticsTestWarning));
                return;
            }

            bool checkboxState = false;

            CDoNotShowAgainDialog.CreateAndShowDialog(this, System.Drawing.SystemIcons.Information, DiagnosticsResources.DiagnosticsSummaryForm_MessageBoxTitle, DiagnosticsResources.DiagnosticsSummaryForm_VideoDisabledTemporarilyWarning, true, ref checkboxState, true, 20, true, null);

            if (checkboxState)
            {
                G.MainForm.bShowDiagnosticsTestWarning = false;
            }      

          Activate();
         }

		/// <summary>
		/// Handles Closing by clearing the summary document.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DiagnosticsSummaryForm_Closing(object sender, CancelEventArgs e)
		{
			using (new WaitCursor())
			{
				m_StatusBarPanel_Main.Text	=	DiagnosticsResources.DiagnosticsSummaryForm_Status_Closing;

				if (m_summary != null)
				{
					m_summary.CategoryChanged	-=	new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryChanged);
                    m_summary.CategoryAdded		-=	new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryAdded);
					m_summary.CategoryRemoved	-=	new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryRemoved);
					m_summary.StatusChanged		-=	new EventHandler<StatusChangedEventArgs>(SummaryDocument_StatusChanged);
					m_summary					=	null;

                    DiagnosticsSummary.Disconnect(this);

                    G.FirmwareUpdateCheck.PauseFirmwareUpdateCheck(false);

                    G.bIntellonStatsRunning = false;
				}

				if (m_EnableSendButtonTimer != null)
				{
					m_EnableSendButtonTimer.Dispose();
				}

				if (m_Timer_ClearStatus.Enabled)
				{
					m_Timer_ClearStatus.Stop();
				}
			}
		}

		/// <summary>
		/// Updates the specified category (node) to reflect
		/// any changes to the underlying XmlDocument.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SummaryDocument_CategoryChanged(object sender, CategoryChangedEventArgs e)
		{
			if (InvokeRequired) 
			{
				BeginInvoke(new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryChanged), new object[] {sender, e});
				return;
			}

			if ((e.Category != null) && (e.Culture == SyriRenCultureManager.UICulture))
			{
				ListViewItem	newItem	= m_xmlNodeToListViewItem[e.Category] as ListViewItem;
				if (newItem != null)
				{
					UpdateValue(newItem);
				}
			}
		}

		/// <summary>
		/// Adds the specified category (node) to the UI
		/// as a child of its parent node.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">
		/// Creates a new entry in the UI for the category node and sets the state
		/// of the UI based on the XmlAttributes of the XmlNode.
		/// </param>
		private void SummaryDocument_CategoryAdded(object sender, CategoryChangedEventArgs e)
		{
			if (InvokeRequired) 
			{
				BeginInvoke(new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryAdded), new object[] {sender, e});
				return;
			}

            //
            // Category is new node...
            // Parent is the node for which this new node is a child of.
            // So, INSERT new node after parent element...
            //

			if ((e.Category != null) && (e.Parent != null) && (m_summary != null))
			{
				ListViewItem	newItem	= m_xmlNodeToListViewItem[e.Parent] as ListViewItem;
				XmlDocument	doc	= m_summary.SummaryDocument(System.Threading.Thread.CurrentThread.CurrentUICulture);
				if ((newItem != null) || (e.Parent == doc.DocumentElement))
				{
					m_ListView_Summary.BeginUpdate();

					if (e.Parent == doc.DocumentElement)
					{
						AddCategory(e.Category, 0);
					}
					else
					{
						AddCategory(newItem, e.Category);
					}

					m_ListView_Summary.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Removes the specified item (node).
		/// The item will only actually be removed
		/// if it is showing in the list view.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">
		/// Removes the entry in the UI for the category node.
		/// </param>
		private void SummaryDocument_CategoryRemoved(object sender, CategoryChangedEventArgs e)
		{
			if (InvokeRequired) 
			{
				BeginInvoke(new EventHandler<CategoryChangedEventArgs>(SummaryDocument_CategoryRemoved), new object[] {sender, e});
				return;
			}

			if (e.Category != null)
			{
				ListViewItem	oldItem	= m_xmlNodeToListViewItem[e.Category] as ListViewItem;
				if (oldItem != null)
				{
					RemoveCategory(oldItem);
				}
			}
		}

		/// <summary>
		/// Updates the UI with the new status.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SummaryDocument_StatusChanged(object sender, StatusChangedEventArgs e)
		{
			m_StatusBarPanel_Main.Text	= e.Status;

            if( e.Status == DiagnosticsResources.DiagnosticsSummary_BandwidthTest_Status_Complete )
            {
                m_Button_Send.Enabled = true;

                m_EnableSendButtonTimer.Dispose();
            }

			if (e.StatusTimeoutMilliseconds != -1)
			{
				if (m_Timer_ClearStatus.Enabled)
				{
					m_Timer_ClearStatus.Stop();
				}

				m_Timer_ClearStatus.Interval	= e.StatusTimeoutMilliseconds;
				m_Timer_ClearStatus.Start();
			}
		}


		/// <summary>
		/// Button click event handlers (forwarders). Just call the forwarders
		/// so the user can use the menu or the buttons to work with the summary data.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_Button_Send_Click(object sender, System.EventArgs e)
		{
            using (SendDiagnosticsWizard diagPageViewer = new SendDiagnosticsWizard())
            {
                diagPageViewer.ShowDialog();
            }
		}

		private void m_Button_Save_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog	saveDialog	= new SaveFileDialog();

			if (saveDialog != null)
			{
				// Set the file name to whatever it was last set to via the Save As command.
				saveDialog.FileName			= DiagnosticsSummary.DefaultFileName;

				//
				// Set the initial directory
				//
				saveDialog.InitialDirectory = Environment.GetFolderPath (Environment.SpecialFolder.Desktop);

				saveDialog.AddExtension		= true;
				saveDialog.DefaultExt		= ".xml";
				saveDialog.Filter			= string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|*.xml", DiagnosticsResources.DiagnosticSummary_FileFilterDescription_XMLFiles);
				saveDialog.FilterIndex		= 0;

				// Make sure we can specify a file that already exist.
				saveDialog.CheckFileExists	= false;

				// Warn us if the file already exists.
				saveDialog.OverwritePrompt	= true;

				DialogResult result			= saveDialog.ShowDialog(this);

				if ((result == DialogResult.OK) && (m_summary != null))
				{
					m_summary.SaveToFile(saveDialog.FileName, System.Threading.Thread.CurrentThread.CurrentUICulture);
				}
			}
		}

		private void m_Button_Close_Click(object sender, System.EventArgs e)
		{
		}

		private void m_Button_Refresh_Click(object sender, System.EventArgs e)
		{
		}

		private void m_Timer_ClearStatus_Tick(object sender, System.EventArgs e)
		{
			m_Timer_ClearStatus.Stop();
			m_StatusBarPanel_Main.Text	= string.Empty;
		}

        #region Enable Send button
        
        private void EnableSendButton_ThreadSafe_Async(bool bEnable)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EnableSendButton_Delegate(EnableSendButton_ThreadSafe_Async), bEnable); 
                return; 
            }

            m_Button_Send.Enabled = bEnable;
        }

        private void TimerCallback_EnableSendButton(object state)
        {
            SyriRenCultureManager.SetThreadCulture();

            EnableSendButton_ThreadSafe_Async( true );

            m_EnableSendButtonTimer.Dispose();
        }
        #endregion
        #endregion
    }
}
