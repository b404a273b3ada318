using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// One video tile of a window layout. The video engine renders a camera's live or playback video into the
	/// tile's window handle; the tile itself sizes and places itself (tiled, or filling the layout in full view),
	/// paints the empty panel when no camera is assigned, and shows the camera's name and mode in its tool tip.
	/// Left click toggles full view; right click opens the camera's menu.
	/// </summary>
	public class CImageWindow : UserControl
	{
		public enum WhatToShow
		{
			WTS_NoCamera,
			WTS_Video
		}

		/// <summary>What the tile shows at present.</summary>
		public class CWindowState
		{
			public WhatToShow MyWhatToShow = WhatToShow.WTS_NoCamera;
		}

		private readonly CWindowLayout m_WindowLayout;
		private readonly sbyte m_s8WindowIndex;
		private readonly CWindowState m_WindowState = new CWindowState();
		private readonly IntPtr m_hWnd;
		private readonly ToolTip m_ToolTip = new ToolTip();
		private CCamera m_MyCamera;
		private Size m_TiledSize;
		private Point m_TiledLocation;
		private bool m_bIsFullViewWindow;
		private string m_strOverlayText = String.Empty;
		private Bitmap m_PanelBitmap;

		public CImageWindow(CWindowLayout windowLayout, sbyte s8WindowIndex)
		{
			m_WindowLayout = windowLayout;
			m_s8WindowIndex = s8WindowIndex;
			BackColor = Color.Black;
			ForeColor = Color.White;
			Visible = false;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			m_ToolTip.SetToolTip(this, Resources.Window_Tooltip_ToggleFullView);
			m_hWnd = Handle;
		}

		public CWindowLayout WindowLayout { get { return m_WindowLayout; } }

		public sbyte s8WindowIndex { get { return m_s8WindowIndex; } }

		public CWindowState MyWindowState { get { return m_WindowState; } }

		/// <summary>The window handle, readable from threads other than the one that created the tile.</summary>
		public IntPtr Handle_FromAnyThread { get { return m_hWnd; } }

		public CCamera MyCamera
		{
			get { return m_MyCamera; }
			set { m_MyCamera = value; }
		}

		public Size TiledSize
		{
			get { return m_TiledSize; }
			set { m_TiledSize = value; }
		}

		public Point TiledLocation
		{
			get { return m_TiledLocation; }
			set { m_TiledLocation = value; }
		}

		public Size WindowSize { get { return Size; } }

		public bool bIsFullViewWindow
		{
			get { return m_bIsFullViewWindow; }
			set { m_bIsFullViewWindow = value; }
		}

		/// <summary>Brings size, place, z-order, visibility and overlay text in line with the tile's state.</summary>
		public void UpdateWindowState()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateWindowState));
				return;
			}
			if (G.WindowMgr != null && G.WindowMgr.ActiveWindowLayout != m_WindowLayout)
			{
				// queued before a layout change: the windows of a layout no longer shown stay hidden
				return;
			}

			m_WindowState.MyWhatToShow = (m_MyCamera == null) ? WhatToShow.WTS_NoCamera : WhatToShow.WTS_Video;

			CImageWindow fullViewWindow = m_WindowLayout.FullViewWindow;
			if (m_bIsFullViewWindow)
			{
				Bounds = m_WindowLayout.VideoWindowArea;
				Visible = true;
				BringToFront();
			}
			else
			{
				Bounds = new Rectangle(m_TiledLocation, m_TiledSize);
				Visible = (fullViewWindow == null);
			}
			UpdateOverlayInfo(true);
		}

		/// <summary>Resets what the tile shows; the camera assigned to it stays (the next UpdateWindowState shows it again).</summary>
		public void ClearWindowState()
		{
			m_WindowState.MyWhatToShow = WhatToShow.WTS_NoCamera;
			UpdateOverlayInfo(true);
		}

		/// <summary>Recomputes the camera name and mode shown for the tile; repaints when redraw is set.</summary>
		public void UpdateOverlayInfo(bool redraw)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<bool>(UpdateOverlayInfo), redraw);
				return;
			}

			CCamera camera = m_MyCamera;
			string text = String.Empty;
			if (camera != null)
			{
				string mode;
				if (G.MainForm != null && G.MainForm.DvssMode == DvssModes.Search)
				{
					mode = Resources.Window_CameraMode_Playback;
				}
				else
				{
					mode = camera.bRecordingActive ? Resources.Window_CameraMode_LiveRec : Resources.Window_CameraMode_Live;
				}
				string name = String.IsNullOrEmpty(camera.strAssignedName) ? camera.strGenericName : camera.strAssignedName;
				text = String.Format(CultureInfo.CurrentCulture, Resources.Window_CamNumAndName_C01_Format, camera.s8CameraNumber, name) + " - " + mode;
			}

			if (text != m_strOverlayText)
			{
				m_strOverlayText = text;
				m_ToolTip.SetToolTip(this, text.Length == 0 ? Resources.Window_Tooltip_ToggleFullView : text + Environment.NewLine + Resources.Window_Tooltip_ToggleFullView);
			}
			if (redraw && IsHandleCreated)
			{
				Invalidate();
			}
		}

		/// <summary>Called by the main timer once a tick.</summary>
		public void Timer_Update(DateTime dtNow, byte u8TicksThisMinute)
		{
			UpdateOverlayInfo(false);
		}

		/// <summary>
		/// The tiles keep nothing in the settings file: which camera a tile shows is computed again from the
		/// camera order at each start (CWindowMgr.ComputeWindowAssignmentsForActiveLayout).
		/// </summary>
		public void SaveState(StreamWriter sw)
		{
		}

		public void RestoreState(StreamReader sr)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_WindowState.MyWhatToShow == WhatToShow.WTS_NoCamera)
			{
				if (m_PanelBitmap == null)
				{
					m_PanelBitmap = (m_WindowLayout.ImageLayoutStyle == ImageLayoutStyle.OneImage) ? MyBitmaps.VideoPanel_1 : MyBitmaps.VideoPanel_4;
				}
				if (m_PanelBitmap != null)
				{
					e.Graphics.DrawImage(m_PanelBitmap, ClientRectangle);
				}
				else
				{
					e.Graphics.Clear(BackColor);
				}
			}
			else if (m_MyCamera != null && G.MainForm != null)
			{
				// the video engine draws the picture (with its overlay) into this window: ask it to redraw now
				Interop.CDxCam.OnPaint(m_MyCamera.s8Index, G.MainForm.DvssMode);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right || (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				m_WindowLayout.s8MostRecentWinIndexRightClicked = m_s8WindowIndex;
				if (m_MyCamera != null)
				{
					ContextMenu menu = (G.MainForm != null && G.MainForm.DvssMode == DvssModes.Search)
						? new CRightClickMenu_PB(m_MyCamera.s8CameraNumber, true).RCMenu
						: new CRightClickMenu(m_MyCamera.s8CameraNumber).RCMenu;
					menu.Show(this, e.Location);
				}
			}
			else if (e.Button == MouseButtons.Left && m_MyCamera != null)
			{
				m_WindowLayout.FullViewWindow = m_bIsFullViewWindow ? null : this;
			}
		}
	}
}
