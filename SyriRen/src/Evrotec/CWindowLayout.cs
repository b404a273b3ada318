using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace SyriRen.Evrotec
{
	public class CWindowLayout
	{
		
		private sbyte						m_s8LayoutIndex;		// -1 for no grouping of windows
		private sbyte						m_s8NumWindows;
		private CImageWindow[]				m_Windows;

		private CImageWindow				m_FullViewWindow;
		private ImageLayoutStyle			m_ImageLayoutStyle;

		private Control						m_containerWindow;		// form, or panel

		private sbyte						m_s8MostRecentWinIndexRightClicked;

		public CWindowLayout(
			sbyte s8LayoutIndex, 
			ImageLayoutStyle style)
		{
			m_ImageLayoutStyle = style;

			m_s8LayoutIndex = s8LayoutIndex;

			switch (style)
			{
				case ImageLayoutStyle.OneImage:		m_s8NumWindows = 1;	break;
				case ImageLayoutStyle.FourImages:	m_s8NumWindows = 4;	break;
				case ImageLayoutStyle.SixImages:	m_s8NumWindows = 6;	break;
				case ImageLayoutStyle.NineImages:	m_s8NumWindows = 9;	break;
			}

			m_FullViewWindow = null;
			
			m_Windows       = new CImageWindow[s8NumWindows];

			m_s8MostRecentWinIndexRightClicked = (sbyte)(m_s8NumWindows+1);

			for (sbyte i = 0; i < s8NumWindows ; i++)
			{
				m_Windows[i] = new CImageWindow(this, i);

				CImageWindow pWin = m_Windows[i];

				if (pWin != null)
				{
					IntPtr hWnd = pWin.Handle;
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "CWindowLayout {0} created window {1}, handle 0x{2:x8}", this.ImageLayoutStyle, i, hWnd.ToInt32()), false);
				}
			}
		}
		
		public sbyte s8NumWindows
		{
			get { return m_s8NumWindows; }
		}

		public CImageWindow WindowIndex2Window(sbyte s8WindowIndex)
		{
			if (s8WindowIndex < m_s8NumWindows)
				return m_Windows[s8WindowIndex];
			
			return null;
		}

		public sbyte s8LayoutIndex
		{
			get { return m_s8LayoutIndex; }
		}

		public sbyte s8MostRecentWinIndexRightClicked
		{
			get { return m_s8MostRecentWinIndexRightClicked; }
			set { m_s8MostRecentWinIndexRightClicked = value; }
		}

		/// <summary>
		///  The containing window, typically the main form or a panel with a known area
		/// </summary>
		public Control ContainerWindow
		{
			get { return m_containerWindow; }
			set 
			{
				if (m_containerWindow != value)
				{
					if (value == null)
					{
						throw new ArgumentNullException("ContainerWindow");
					}

					m_containerWindow = value;

					if (m_containerWindow != null)
					{
						// the windows' handles exist since their creation: the container makes its own before it
						// takes them, or Mono leaves them outside it (it re-parents only into an existing handle)
						IntPtr hContainer = m_containerWindow.Handle;

						m_containerWindow.SuspendLayout();
						for (sbyte i = 0; i < s8NumWindows ; i++)
						{
							CImageWindow childWindow = WindowIndex2Window(i);

							if (childWindow != null)
							{
								m_containerWindow.Controls.Add(childWindow);
							}
						}
						m_containerWindow.ResumeLayout();
					}
				}
			}
		}

		/// <summary>
		/// Rectangle representing the content area within a video window (either display surface of a camera, or if no camera, "No camera attached" text)
		/// </summary>
		public Rectangle VideoWindowArea
		{
			get
			{
				if (m_containerWindow != null)
				{
					Rectangle winSize = m_containerWindow.ClientRectangle;

					float fAspectRatio = winSize.Width * 1.0f / winSize.Height;

					// six images without full view, window aspect ratio is 3:2 or wider
					if ((m_ImageLayoutStyle == ImageLayoutStyle.SixImages) && (this.FullViewWindow == null) && (fAspectRatio > 1.59))
					{
						// if window is narrower than 2:1, place height = 6/12 of window width
						if (fAspectRatio < 2)
						{
							int height = (winSize.Width * 6) / 12;
							int startY = winSize.Y + ((winSize.Height - height) / 2);

							winSize = new Rectangle(winSize.X, startY, winSize.Width, height);
						}
						// else window is wider, place width = 12/6 of window height
						else
						{
							int width = (winSize.Height * 12) / 6;
							int startX = winSize.X + ((winSize.Width - width) / 2);

							winSize = new Rectangle(startX, winSize.Y, width, winSize.Height);
						}
					}
					// if window wider than 4:3 place as 4:3 aspect
					else if (fAspectRatio > 1.339)
					{
						int iWidth = (winSize.Height * 4)/3;
						int startX = winSize.X + ((winSize.Width - iWidth) / 2);

						winSize = new Rectangle(startX, winSize.Y, iWidth, winSize.Height);
					}
					// if window narrower than 4:3 place as 4:3 aspect
					else if (fAspectRatio < 1.33)
					{
						int iHeight = (winSize.Width * 3)/4;
						int startY = winSize.Y + ((winSize.Height - iHeight) / 2);

						winSize = new Rectangle(winSize.X, startY, winSize.Width, iHeight);
					}
					
					return winSize;
				}
				else
				{
					return new Rectangle(0,0,0,0);
				}
			}
		}
				
		/// <summary>
		/// Sizes and locates all windows within the container window, which is either the mainform, or a child "container panel"
		/// </summary>
		public void SetSizeAndLocation_AllWindows()
		{
			for (byte index = 0; index < s8NumWindows ; index++)
			{			
				SetWindowSizeAndLocation(ref m_Windows[index]);
			}
		}
		
		/// <summary>
		/// Sizes and locates image window based on the x/sWindowIndex and the corresponding window area, within a specified container that has a Height
		/// </summary>
		/// <param name="videoWindow">CImageWindow: The window to size and locate</param>
		public void SetWindowSizeAndLocation(ref CImageWindow videoWindow)
		{
			if (m_containerWindow == null)
			{
				return;
			}

			Rectangle containerRect = VideoWindowArea;
			Point location = containerRect.Location;
			Size size = containerRect.Size;

			switch (m_ImageLayoutStyle)
			{
				case ImageLayoutStyle.OneImage:
				{
					videoWindow.TiledSize = size;	
					location.Offset(0, 0);

					break;
				}
				case ImageLayoutStyle.FourImages:
				{
					int wid = size.Width / 2;	
					int hgt = size.Height / 2;	
					videoWindow.TiledSize = new Size(wid, hgt);

					switch (videoWindow.s8WindowIndex)
					{	
						// row 0
						case 0:
							location.Offset(0,   0);
							break;
						case 1:
							location.Offset(wid, 0);
							break;
							
						// row 1
						case 2:
							location.Offset(0,   hgt);
							break;
						case 3:
							location.Offset(wid, hgt);
							break;
					}
					break;
				}
				case ImageLayoutStyle.SixImages:
				{
					float aspectRatio = size.Width * 1f / size.Height;
					
					// wide screens, size 1/3 by 1/2
					if (aspectRatio > 1.59)
					{
						int wid = size.Width / 3;	
						int hgt = size.Height / 2;	
						videoWindow.TiledSize = new Size(wid, hgt);
				
						switch (videoWindow.s8WindowIndex)
						{	
								// row 0
							case 0:
								location.Offset(0,   0);
								break;
							case 1:
								location.Offset(wid, 0);
								break;
							case 2:
								location.Offset(2*wid, 0);
								break;
								
								// row 1
							case 3:
								location.Offset(0, hgt);
								break;
							case 4:
								location.Offset(wid, hgt);
								break;
							case 5:
								location.Offset(2*wid, hgt);
								break;
						}
					}
					// not widescreen, one large window and five small ones
					else
					{
						int wid = size.Width/3;
						int hgt = size.Height/3;

						int wid2 = wid;
						int hgt2 = hgt;
						int wid3 = (size.Width *2)/ 3;
						int hgt3 = (size.Height*2)/ 3;

						// force #4 to abut #6 with no 1-pixel gap 
						if (hgt3+hgt < size.Height)
						{
							hgt3 ++;
							if (hgt3/2 > hgt)
								hgt = hgt3/2;
						}

						switch (videoWindow.s8WindowIndex)
						{	
							// row 0
							case 0:
								videoWindow.TiledSize = new Size(wid3, hgt3);	
								location.Offset(0, 0);
								break;
							case 1:
								videoWindow.TiledSize = new Size(wid, hgt);	
								location.Offset(wid3, 0);
								break;
							case 2:
								videoWindow.TiledSize = new Size(wid, hgt);	
								location.Offset(wid3, hgt);
								break;
							
							// row 1
							case 3:
								videoWindow.TiledSize = new Size(wid2, hgt2);	
								location.Offset(0, hgt3);
								break;
							case 4:
								videoWindow.TiledSize = new Size(wid2, hgt2);	
								location.Offset(wid2, hgt3);
								break;
							case 5:
								videoWindow.TiledSize = new Size(wid2, hgt2);	
								location.Offset(wid3, hgt3);
								break;
						}
					}
					break;
				}
				case ImageLayoutStyle.NineImages:
				{
					int wid = size.Width / 3;
					int hgt = size.Height / 3;

					videoWindow.TiledSize = new Size(wid, hgt);	

					switch (videoWindow.s8WindowIndex)
					{	
						// row 0
						case 0:
							location.Offset(0,   0);
							break;
						case 1:
							location.Offset(wid, 0);
							break;
						case 2:
							location.Offset(2*wid,0);
							break;
					
						// row 1
						case 3:
							location.Offset(0, hgt);
							break;
						case 4:
							location.Offset(wid, hgt);
							break;
						case 5:
							location.Offset(2*wid, hgt);
							break;

						// row 2
						case 6:
							location.Offset(0, 2*hgt);
							break;
						case 7:
							location.Offset(wid, 2*hgt);
							break;
						case 8:
							location.Offset(2*wid, 2*hgt);
							break;
					}
					break;
				}
			}
			videoWindow.TiledLocation = location;
		}
		
		/// <summary>
		/// Updates the external state of the window (Z-order, visibility) bringing the visibility and z-order into match with the internal state
		/// </summary>
		public void UpdateWindowState_AllWindows()
		{
			if ((G.MainForm != null) && G.MainForm.InvokeRequired)
			{
				G.MainForm.BeginInvoke( new MethodInvoker(UpdateWindowState_AllWindows), null);
				return;
			}

			CImageWindow videoWindow;
			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				videoWindow = m_Windows[(byte)i];
				if (videoWindow != null)
				{
					if (videoWindow.s8WindowIndex != i)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "UpdateWindowState_AllWindows, WinIndex should be {0}, but was {1}", i, videoWindow.s8WindowIndex), true);
					}
					videoWindow.UpdateWindowState();
				}
				else
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "UpdateWindowState_AllWindows, null windows for index {0}", i), true);
				}
			}
		}

		/// <summary>
		/// Turns off all attached cameras and resets each windows state to CAMERA_DISCONNECTED (in anticipation of closing all serial port connections)
		/// </summary>
		public void ClearWindowState_AllWindows()
		{
			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				m_Windows[(byte)i].ClearWindowState();
			}
		}

		/// <summary>
		/// Pointer to the window enabled for full view (null if none are enabled for full viewing)
		/// </summary>
		public CImageWindow FullViewWindow
		{
			get { return m_FullViewWindow; }
			set
			{
				
				if (m_s8NumWindows == 1)
				{
					return;
				}
				if (m_FullViewWindow == value)
				{
					return;
				}
				
				ClearFullViewMode();

				if (value == null)
				{
					return;
				}

				m_FullViewWindow = value;
				m_FullViewWindow.bIsFullViewWindow = true;

				// no window will be sized, sizing is done by changing the window's z-sort

				UpdateWindowState_AllWindows();
			}
		}

		/// <summary>
		/// Turns off full view mode, resizing all windows in layout back to a tiled appearance
		/// </summary>
		public void ClearFullViewMode()
		{
			if (m_FullViewWindow != null)
			{
				CImageWindow fullViewWindow = m_FullViewWindow;

				m_FullViewWindow = null;
				fullViewWindow.bIsFullViewWindow = false;

				SetWindowSizeAndLocation(ref fullViewWindow);

				UpdateWindowState_AllWindows(); 
			}
		}

		/// <summary>
		/// Returns the image layout style (one image, four images, six images, or nine images)
		/// </summary>
		public ImageLayoutStyle ImageLayoutStyle
		{
			get { return m_ImageLayoutStyle; }
		}

		/// <summary>
		/// Stores the state of each window (Mac addr of camera, brightness, contrast)
		/// </summary>
		public void SaveState(StreamWriter sw)
		{
			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				if (m_Windows[i] != null)
				{
					m_Windows[i].SaveState(sw);
				}
			}
		}
		
		/// <summary>
		/// Restores the state of each window that has been previously stored in SaveState() (see above)
		/// </summary>
		public void RestoreState(StreamReader sr)
		{
			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				if (m_Windows[i] != null)
				{
					m_Windows[i].RestoreState(sr);
				}
			}
		}

		/// <summary>
		/// Hides all windows
		/// </summary>
		public void HideAllWindows()
		{
			if ((G.MainForm != null) && G.MainForm.InvokeRequired)
			{
				G.MainForm.Invoke( new MethodInvoker(HideAllWindows), null);
				return;
			}

			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				m_Windows[i].Hide();
			}
		}

		/// <summary>
		/// For a given Mac Address, the video window associated with that camera will be returned (or null)
		/// </summary>
		public CImageWindow MacAddress2Window(string strMacAddress)
		{	
			CImageWindow thisWindow;

			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				thisWindow = WindowIndex2Window(i);
				if (thisWindow != null)
				{
					if (thisWindow.MyCamera != null)
					{
						if (thisWindow.MyCamera.strMacAddress_Camera == strMacAddress)
						{
							return thisWindow;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// For a given Mac Address, the index of the video window associated with that camera will be returned (or a negative number if not found)
		/// </summary>
		public sbyte MacAddress2WindowIndex(string strMacAddress)
		{
			CImageWindow thisWindow;

			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				thisWindow = WindowIndex2Window(i);
				if (thisWindow != null)
				{
					CCamera pCam = thisWindow.MyCamera;
					if (pCam != null)
					{
						if (pCam.strMacAddress_Camera == strMacAddress)
						{
							return i;
						}
					}
				}
			}
			return (-1);
		}

		/// <summary>
		/// Once a camera is de-activated (unplugged, turned off) the window is no longer needed, and the subsequent window index can be overwritten with a subsequent camera
		/// This function will return the lowest window index that can accept another camera
		/// </summary>
		public sbyte GetNextAvailableWindowIndex()
		{
			CImageWindow thisWindow;
			for(sbyte i=0; i < s8NumWindows; i++)
			{	
				thisWindow = WindowIndex2Window(i);
				if (thisWindow != null)
				{
					CCamera pCam = thisWindow.MyCamera;
					if (pCam == null)
					{
						return i;
					}
				}
			}
			
			return (-1);
		}
	}
}
