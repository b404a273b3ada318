/*
 * Sizes a control to a bitmap, removes its border or button text, shows the bitmap as its
 * background, and clips its Region to the bitmap's non-transparent pixels, optionally removing
 * that shape from another control's region. CalculateControlGraphicsPath builds the outline as
 * one-pixel-high rectangles, one for each run of non-zero alpha in a row, and CreateControlRegion
 * wraps that path in a Region.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace SyriRen.Evrotec
{
	public class CBitmapRegion
	{
		public CBitmapRegion()
		{
		}

		public static void CreateControlRegion(Control control, Bitmap bitmap)
		{
			CreateControlRegion(control, bitmap, null);
		}

		public static void CreateControlRegion(Control control, Bitmap bitmap, Control ControlToCutout)
		{
			if (control == null || bitmap == null) return;
			control.Width = bitmap.Width;
			control.Height = bitmap.Height;

			GraphicsPath graphicsPath = null;
			Region region = null;

			if (control is Form)
			{
				Form form = (Form)control;
				form.Width += 15;
				form.Height += 35;
				form.FormBorderStyle = FormBorderStyle.None;
			}
			else if (control is Button)
			{
				Button button = (Button)control;
				button.Text = String.Empty;
				button.Cursor = Cursors.Hand;
			}
			else if (control is Panel)
			{
				Panel panel = (Panel)control;
				panel.BorderStyle = BorderStyle.None;
			}
			else if (control is PictureBox)
			{
				PictureBox pictureBox = (PictureBox)control;
				pictureBox.BorderStyle = BorderStyle.None;
			}
			control.BackgroundImage = (Image)bitmap;
			graphicsPath = CalculateControlGraphicsPath(bitmap);
			if (graphicsPath != null)
			{
				region = new Region(graphicsPath);
				control.Region = region;
				if (ControlToCutout != null && ControlToCutout.Region != null)
				{
					// The clone is shifted by the control's Location, so the control's own region
					// stays in its local coordinates.
					Region r = region.Clone();
					r.Translate(control.Location.X, control.Location.Y);
					Region cutout = ControlToCutout.Region.Clone();
					cutout.Exclude(r);
					ControlToCutout.Region = cutout;
					r.Dispose();
				}
			}
		}

		private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
		{
			GraphicsPath graphicsPath = new GraphicsPath();

			
            int y = Image.GetPixelFormatSize(bitmap.PixelFormat);
			// Formats under 32 bits per pixel are treated as fully opaque.
			if (y < 32)
			{
				graphicsPath.AddRectangle(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
				return graphicsPath;
				
			}

			int width = bitmap.Width;
			int height = bitmap.Height;
			int ByteSize = 4;
			// Locking as 32bppArgb gives four bytes per pixel, with alpha at byte offset 3.
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			int x = 0;
			int alpha = 0;
			unsafe
			{
				for (int j = 0; j < height; j++)
				{
					x = 0;
					byte* dataRow = (byte*)bitmapData.Scan0 + j * bitmapData.Stride;
					for (int i = 0; i < width; i++)
					{
						alpha = Marshal.ReadByte((IntPtr)(dataRow + (i * ByteSize + 3)));
						if (alpha != 0)
						{
							x = i;
							for (i = x; i < width; i++)
							{
								alpha = Marshal.ReadByte((IntPtr)(dataRow + (i * ByteSize + 3)));
								if (alpha == 0)
									break;
							}

							// Example: row alphas 0,255,255,0 start a run at 1 that ends at 3,
							// giving rectangle (1, j, 2, 1), and i-- lets the outer loop resume at
							// 3.
							graphicsPath.AddRectangle(new Rectangle(x, j, i - x, 1));
							i--;
						}
					}
				}
			}
			bitmap.UnlockBits(bitmapData);
			return graphicsPath;
		}
	}
}
