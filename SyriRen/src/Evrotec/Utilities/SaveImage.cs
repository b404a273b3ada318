/*
 * Remembers the user's last save-as choices in static fields, writes them to and reads them from
 * the settings stream, and runs a save dialog that then writes a bitmap as JPEG, BMP, PNG or TIFF.
 * PromptToSaveImage builds a four-entry format table, loads the remembered folder, filter index,
 * JPEG quality and TIFF compression into a CustomSaveImageFileDialog, and calls ShowDialog. On
 * Windows that dialog calls comdlg32 GetSaveFileName with a hook that adds a quality slider and a
 * compression combo and shows the set that matches the selected file type. When the user confirms,
 * the static fields are updated from the dialog first, and then the chosen format's delegate calls
 * one of the SaveImageAs* writers. SaveState and RestoreState work on five lines in one fixed
 * order, so that order must match in both methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using SyriRen.Evrotec.Utilities;
using SyriRen.Interop;
using Imaging = System.Drawing.Imaging;

namespace SyriRen.Evrotec.Utilities {
	/// <summary>
	/// Every member is static, and the private constructor below stops anyone from creating an
	/// instance.
	/// </summary>
	internal class SaveImage {

		#region Private Fields

		/// <summary>
		/// Starts as My Pictures. After each confirmed prompt it takes the directory of the chosen
		/// file, and it becomes the dialog's InitialDirectory the next time.
		/// </summary>
		static string g_lastSaveImageDirectory;
		/// <summary>
		/// A 1-based index into the format table and the dialog filter: 1 JPEG, 2 BMP, 3 PNG, 4
		/// TIFF. PromptToSaveImage reads formats[index-1], so the value must stay between 1 and 4.
		/// </summary>
		static int g_lastSaveImageFilterIndex;
		/// <summary>
		/// Limited to 1..100 by the quality slider's range; the default is 85.
		/// </summary>
		static uint g_lastSaveImageJpegQuality;
		/// <summary>
		/// The dialog's TiffCompression getter only ever gives CompressionLZW or CompressionNone,
		/// so after a prompt the field holds one of those two values.
		/// </summary>
		static Imaging.EncoderValue g_lastSaveImageTiffCompression;

		/// <summary>
		/// Set only by the static constructor and by RestoreState. SaveState writes it back out.
		/// </summary>
		static uint g_lastEmailImageJpegQuality;

		#endregion

		#region Initialization

		private SaveImage() {
		}

		/// <summary>
		/// Sets the defaults before any member is used. RestoreState may overwrite them later with
		/// values from the settings file.
		/// </summary>
		static SaveImage() {
                        g_lastSaveImageDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			g_lastSaveImageFilterIndex = 1;
			g_lastSaveImageJpegQuality = 85;
			g_lastSaveImageTiffCompression = Imaging.EncoderValue.CompressionLZW;

			g_lastEmailImageJpegQuality = 85;
		}

		#endregion

		#region Public Static Properties

		public static string LastSaveImageDirectory {
			get { return g_lastSaveImageDirectory; }
                        set { g_lastSaveImageDirectory = value; }
		}

		public static int LastSaveImageFilterIndex {
			get { return g_lastSaveImageFilterIndex; }
		}

		public static uint LastSaveImageJpegQuality {
			get { return g_lastSaveImageJpegQuality; }
		}

		public static Imaging.EncoderValue LastSaveImageTiffCompression {
			get { return g_lastSaveImageTiffCompression; }
		}

		public static uint LastEmailImageJpegQuality {
			get { return g_lastEmailImageJpegQuality; }
		}

		#endregion

		#region Save/Restore State

		/// <summary>
		/// Writes five lines of the form object:1:sub-item:value and then a line holding only "/".
		/// The sub-item is the PersSubObj enum name, so the quality line reads
		/// SaveImageOptions:1:LastSaveImageJpegQuality:85 if PersObj.SaveImageOptions also formats
		/// to its name. The invariant culture keeps numbers independent of the user's locale.
		/// RestoreState reads these lines by position, so their order here is part of the file
		/// format.
		/// </summary>
		public static void SaveState(System.IO.StreamWriter sw) {
			string sLine;
			sLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				PersObj.SaveImageOptions, 1, PersSubObj.LastSaveImageDirectory, LastSaveImageDirectory);
			sw.WriteLine(sLine);

			sLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				PersObj.SaveImageOptions, 1, PersSubObj.LastSaveImageFilterIndex, LastSaveImageFilterIndex);
			sw.WriteLine(sLine);

			sLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				PersObj.SaveImageOptions, 1, PersSubObj.LastSaveImageJpegQuality, LastSaveImageJpegQuality);
			sw.WriteLine(sLine);

			// The compression is written by its EncoderValue name, for example CompressionLZW, and
			// RestoreState turns it back into a value with Enum.Parse.
			sLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				PersObj.SaveImageOptions, 1, PersSubObj.LastSaveImageTiffCompression, LastSaveImageTiffCompression);
			sw.WriteLine(sLine);

			sLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
				PersObj.SaveImageOptions, 1, PersSubObj.LastEmailImageJpegQuality, LastEmailImageJpegQuality);
			sw.WriteLine(sLine);

			sw.WriteLine("/");
		}

		/// <summary>
		/// Does something only when CompareFileVersionToVersion(2, 0, 5) returns zero or more. For
		/// older files it reads nothing and the defaults stay. It reads five lines in SaveState's
		/// order and uses only the value part of each. A field changes only when the line is read
		/// and its value converts; otherwise the previous value is kept.
		/// </summary>
		public static void RestoreState(System.IO.StreamReader sr) {
			if (CPers.CompareFileVersionToVersion(2, 0, 5) >= 0) {
				string sObjType, sItem, sState, sValue;
				if (CPers.GetParamsFromNextLine(sr, out sObjType, out sItem, out sState, out sValue)) {
					// The directory is taken as written, with no check that it still exists.
					g_lastSaveImageDirectory = sValue;
				}

				if (CPers.GetParamsFromNextLine(sr, out sObjType, out sItem, out sState, out sValue)) {
					try {
						// A value that doesn't parse, such as "abc", throws FormatException. The
						// catch swallows it, so the filter index stays as it was.
						g_lastSaveImageFilterIndex = Convert.ToInt32(sValue, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception) {
					}
				}

				if (CPers.GetParamsFromNextLine(sr, out sObjType, out sItem, out sState, out sValue)) {
					try {
						g_lastSaveImageJpegQuality = Convert.ToUInt32(sValue, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception) {
					}
				}

				if (CPers.GetParamsFromNextLine(sr, out sObjType, out sItem, out sState, out sValue)) {
					try {
						// Enum.Parse here is case-sensitive. It takes names such as
						// CompressionLZW, as SaveState writes them, and it also takes a numeric
						// string.
						g_lastSaveImageTiffCompression = (Imaging.EncoderValue)Enum.Parse(typeof(Imaging.EncoderValue), sValue);
					}
					catch (Exception) {
					}
				}

				if (CPers.GetParamsFromNextLine(sr, out sObjType, out sItem, out sState, out sValue)) {
					try {
						g_lastEmailImageJpegQuality = Convert.ToUInt32(sValue, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception) {
					}
				}
			}
		}

		#endregion

		#region Public Save Image Helpers

		/// <summary>
		/// Walks the installed GDI+ encoders and returns the first one whose MimeType matches
		/// exactly, for example "image/jpeg". If none matches it throws ArgumentException with the
		/// resource message.
		/// </summary>
		public static Imaging.ImageCodecInfo FindEncoder(string mimeType) {
			Imaging.ImageCodecInfo[] encoders = Imaging.ImageCodecInfo.GetImageEncoders();
			foreach (Imaging.ImageCodecInfo encoder in encoders) {
				if (encoder.MimeType == mimeType) {
					return encoder;
				}
			}
			throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.SaveImage_FindEncoder_CouldntFindEncoder, mimeType));
		}

		/// <summary>
		/// Matches the encoder by format GUID rather than MIME type. The JPEG and TIFF writers use
		/// this overload to get the codec they pass to Save.
		/// </summary>
		public static Imaging.ImageCodecInfo FindEncoder(Imaging.ImageFormat format) {
			Imaging.ImageCodecInfo[] encoders = Imaging.ImageCodecInfo.GetImageEncoders();
			foreach (Imaging.ImageCodecInfo encoder in encoders) {
				if (encoder.FormatID == format.Guid) {
					return encoder;
				}
			}
			throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.SaveImage_FindEncoder_CouldntFindEncoder, format));
		}

		/// <summary>
		/// PixelFormat.Undefined means keep the bitmap's own format. Any other value makes a
		/// converted clone, but only when the format actually differs. The prompt path passes
		/// Undefined, so JPEG files are saved from the bitmap as it is.
		/// </summary>
		public static void SaveImageAsJpeg(string fileName, Bitmap bitmap, Imaging.PixelFormat pixelFormat, uint quality) {
			Imaging.ImageCodecInfo encoder = FindEncoder(Imaging.ImageFormat.Jpeg);

			Imaging.EncoderParameters parms = new Imaging.EncoderParameters(1);
			// The quality goes in as a single Encoder.Quality parameter, for example 85 from the
			// default.
			parms.Param[0] = new Imaging.EncoderParameter(Imaging.Encoder.Quality, (long)quality);

			// Points at the caller's bitmap until a conversion is needed, so in the common case
			// nothing is copied.
			Bitmap bitmapCopy = bitmap;

			if (pixelFormat != Imaging.PixelFormat.Undefined) {
				if (bitmap.PixelFormat != pixelFormat) {
					bitmapCopy = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), pixelFormat);
				}
			}

			bitmapCopy.Save(fileName, encoder, parms);
		}

		/// <summary>
		/// Converts the bitmap to the requested pixel format when it differs, saves it as BMP, and
		/// then disposes only the clone it made.
		/// </summary>
		public static void SaveImageAsBmp(string fileName, Bitmap bitmap, Imaging.PixelFormat pixelFormat) {
			Bitmap bitmapCopy = bitmap;

			if (pixelFormat != Imaging.PixelFormat.Undefined) {
				if (bitmap.PixelFormat != pixelFormat) {
					bitmapCopy = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), pixelFormat);
				}
			}

			bitmapCopy.Save(fileName, Imaging.ImageFormat.Bmp);
			// This is a reference comparison. It is true only when Clone produced a new Bitmap, so
			// the caller's bitmap is never disposed here.
			if (bitmapCopy != bitmap) {
				bitmapCopy.Dispose();
			}
		}

		/// <summary>
		/// Same steps as the BMP writer, but saved through the PNG format.
		/// </summary>
		public static void SaveImageAsPng(string fileName, Bitmap bitmap, Imaging.PixelFormat pixelFormat) {
			Bitmap bitmapCopy = bitmap;

			if (pixelFormat != Imaging.PixelFormat.Undefined) {
				if (bitmap.PixelFormat != pixelFormat) {
					bitmapCopy = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), pixelFormat);
				}
			}

			bitmapCopy.Save(fileName, Imaging.ImageFormat.Png);
			if (bitmapCopy != bitmap) {
				bitmapCopy.Dispose();
			}
		}

		/// <summary>
		/// Saves through the TIFF encoder with two parameters, compression and colour depth.
		/// colorDepth should agree with pixelFormat, as the prompt path does with 24 and
		/// Format24bppRgb.
		/// </summary>
		public static void SaveImageAsTiff(string fileName, Bitmap bitmap, Imaging.PixelFormat pixelFormat, Imaging.EncoderValue compression, int colorDepth) {
			Imaging.ImageCodecInfo encoder = FindEncoder(Imaging.ImageFormat.Tiff);

			Imaging.EncoderParameters parms = new Imaging.EncoderParameters(2);
			// The EncoderValue is cast through int to get its numeric value for the long overload
			// of EncoderParameter.
			parms.Param[0] = new Imaging.EncoderParameter(Imaging.Encoder.Compression, (long)(int)compression);
			parms.Param[1] = new Imaging.EncoderParameter(Imaging.Encoder.ColorDepth, (long)colorDepth);

			Bitmap bitmapCopy = bitmap;

			if (pixelFormat != Imaging.PixelFormat.Undefined) {
				if (bitmap.PixelFormat != pixelFormat) {
					bitmapCopy = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), pixelFormat);
				}
			}

			bitmapCopy.Save(fileName, encoder, parms);
			if (bitmapCopy != bitmap) {
				bitmapCopy.Dispose();
			}
		}

		#endregion

		#region Public Prompt to Save Image Helpers

		/// <summary>
		/// The file dialog has already collected the options, so no further prompt is shown. It
		/// saves at the stored quality and keeps the bitmap's pixel format.
		/// </summary>
		public static void SaveImageAsJpegWithPromptForOptions(Control optionsDialogOwner, string fileName, Bitmap bitmap) {
			SaveImageAsJpeg(fileName, bitmap, Imaging.PixelFormat.Undefined, g_lastSaveImageJpegQuality);
		}

		/// <summary>
		/// Forces 24bpp RGB, so a 32bpp ARGB bitmap is cloned without its alpha channel before it
		/// is saved.
		/// </summary>
		public static void SaveImageAsBmpWithPromptForOptions(Control optionsDialogOwner, string fileName, Bitmap bitmap) {
			SaveImageAsBmp(fileName, bitmap, Imaging.PixelFormat.Format24bppRgb);
		}

		public static void SaveImageAsPngWithPromptForOptions(Control optionsDialogOwner, string fileName, Bitmap bitmap) {
			SaveImageAsPng(fileName, bitmap, Imaging.PixelFormat.Format24bppRgb);
		}

		/// <summary>
		/// Uses the compression picked in the dialog and a colour depth of 24, which matches the
		/// Format24bppRgb conversion.
		/// </summary>
		public static void SaveImageAsTiffWithPromptForOptions(Control optionsDialogOwner, string fileName, Bitmap bitmap) {
			SaveImageAsTiff(fileName, bitmap, Imaging.PixelFormat.Format24bppRgb, g_lastSaveImageTiffCompression, 24);
		}

		/// <summary>
		/// Returns the chosen full path, or null when the user cancels. The order of the table
		/// fixes the filter indices 1 to 4, and those numbers must match the cases in the dialog's
		/// hook: 1 shows the JPEG quality controls and 4 shows the TIFF compression controls.
		/// </summary>
		public static string PromptToSaveImage(Control dialogOwner, string defaultFileName, Bitmap bitmap) {
			SaveImageFormatInfo[] formats = new SaveImageFormatInfo[] {
				new SaveImageFormatInfo(Properties.Resources.SaveImage_FileType_JPEG,
										"*.jpg", "jpg",
										Imaging.ImageFormat.Jpeg,
										new SaveImageWithPromptForOptions_Delegate(SaveImageAsJpegWithPromptForOptions)),
				new SaveImageFormatInfo(Properties.Resources.SaveImage_FileType_WindowsBitmap,
										"*.bmp", "bmp",
										Imaging.ImageFormat.Bmp,
										new SaveImageWithPromptForOptions_Delegate(SaveImageAsBmpWithPromptForOptions)),
				new SaveImageFormatInfo(Properties.Resources.SaveImage_FileType_PNG,
										"*.png", "png",
										Imaging.ImageFormat.Png,
										new SaveImageWithPromptForOptions_Delegate(SaveImageAsPngWithPromptForOptions)),
				new SaveImageFormatInfo(Properties.Resources.SaveImage_FileType_TIFF,
										"*.tiff;*.tif", "tiff",
										Imaging.ImageFormat.Tiff,
										new SaveImageWithPromptForOptions_Delegate(SaveImageAsTiffWithPromptForOptions)),
			};

			string fileNamePromptedFor = null;

			// The default name is cleaned for use as a file name and given no extension; the
			// dialog's DefaultExt supplies one.
			string fileNameWithoutExtension = FileSystemHelpers.SanitizeStringForUseInFileName(defaultFileName);
			CustomSaveImageFileDialog fileDialog = new CustomSaveImageFileDialog();
			fileDialog.FileName = fileNameWithoutExtension;
			fileDialog.InitialDirectory = g_lastSaveImageDirectory;
			// The default extension follows the last format used; for example, an index of 4 gives
			// "tiff".
			fileDialog.DefaultExt = formats[g_lastSaveImageFilterIndex-1].DefaultExtension;
			fileDialog.Filter = SaveImageFormatInfo.FormatSaveFileFilter(formats);
			fileDialog.FilterIndex = g_lastSaveImageFilterIndex;
			fileDialog.JpegQuality = g_lastSaveImageJpegQuality;
			fileDialog.TiffCompression = g_lastSaveImageTiffCompression;

			// The static fields are updated before the save runs, so the user's choices are
			// remembered even if the save throws.
			if (fileDialog.ShowDialog(dialogOwner) == DialogResult.OK) {
				fileNamePromptedFor = fileDialog.FileName;
				g_lastSaveImageFilterIndex = fileDialog.FilterIndex;
				// Takes only the folder of the chosen path; that folder becomes the dialog's
				// starting folder on the next prompt.
				g_lastSaveImageDirectory = System.IO.Path.GetDirectoryName(fileNamePromptedFor);
				g_lastSaveImageJpegQuality = fileDialog.JpegQuality;
				g_lastSaveImageTiffCompression = fileDialog.TiffCompression;

				// Calls the writer for the format the user ended on, which may differ from the one
				// the dialog opened with.
				formats[g_lastSaveImageFilterIndex-1].SaveImageWithPromptForOptions(dialogOwner, fileNamePromptedFor, bitmap);
			}

			return fileNamePromptedFor;
		}

		/// <summary>
		/// An unchanging row of the format table: the dialog filter text, the default extension,
		/// the GDI+ format, and the writer to call.
		/// </summary>
		private class SaveImageFormatInfo {
			private string m_description;
			private string m_extensionFilter;
			private string m_defaultExtension;
			private Imaging.ImageFormat m_format;
			private SaveImageWithPromptForOptions_Delegate m_saveImageWithPromptForOptions;

			public SaveImageFormatInfo(string description,
										string extensionFilter,
										string defaultExtension,
										Imaging.ImageFormat format,
										SaveImageWithPromptForOptions_Delegate saveImageWithPromptForOptions) {
				m_description = description;
				m_extensionFilter = extensionFilter;
				m_defaultExtension = defaultExtension;
				m_format = format;
				m_saveImageWithPromptForOptions = saveImageWithPromptForOptions;
			}

			public string Description {
				get { return m_description; }
			}

			public string ExtensionFilter {
				get { return m_extensionFilter; }
			}

			public string DefaultExtension {
				get { return m_defaultExtension; }
			}

			public Imaging.ImageFormat Format {
				get { return m_format; }
			}

			public SaveImageWithPromptForOptions_Delegate SaveImageWithPromptForOptions {
				get { return m_saveImageWithPromptForOptions; }
			}

			/// <summary>
			/// Joins each description and its pattern with '|' and removes the final '|'. Two rows
			/// A,*.a and B,*.b give "A|*.a|B|*.b". An empty array gives an empty string.
			/// </summary>
			public static string FormatSaveFileFilter(SaveImageFormatInfo[] formats) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
				foreach (SaveImageFormatInfo format in formats) {
					sb.Append(format.Description);
					sb.Append("|");
					sb.Append(format.ExtensionFilter);
					sb.Append("|");
				}

				if (sb.Length > 0) {
					sb.Remove(sb.Length-1, 1);
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Wraps comdlg32 GetSaveFileName with a hook procedure that adds JPEG quality and TIFF
		/// compression controls under the file-type combo. Callers set the properties, call
		/// ShowDialog, and read the properties back after an OK.
		/// </summary>
		private class CustomSaveImageFileDialog {
			#region System pinvoke definitions

			/// <summary>
			/// This class emulates the Win32 OPENFILENAME structure.  It is used in conjunction with the COMDLG32.DLL
			/// API in order to provide a file save dialog box.
			/// 
			/// Refer to MSDN documentation of the GetSaveFileName function for details on the fields of this structure.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
			private struct OPENFILENAME {
				public Int32 lStructSize;
				public IntPtr hwndOwner;
				public Int32 hInstance;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrFilter;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrCustomFilter;
				public Int32 nMaxCustFilter;
				public Int32 nFilterIndex;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrFile;
				public Int32 nMaxFile;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrFileTitle;
				public Int32 nMaxFileTitle;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrInitialDir;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrTitle;
				public Int32 Flags;
				public Int16 nFileOffset;
				public Int16 nFileExtension;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpstrDefExt;
				public Int32 lCustData;
				/// <summary>
				/// Marshaled as a function pointer to HookProc. The delegate stays referenced by
				/// the local ofn while GetSaveFileName blocks.
				/// </summary>
				public HookProcDelegate lpfnHook;
				[MarshalAs(UnmanagedType.LPTStr)]
				public String lpTemplateName;
				/// <summary>
				/// pvReserved, dwReserved and FlagsEx are three Int32 fields, 12 bytes in all. On
				/// non-NT platforms ShowDialog removes them from lStructSize.
				/// </summary>
				public Int32 pvReserved;
				public Int32 dwReserved;
				public Int32 FlagsEx;
			}

			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
			internal struct NMHDR {
				public IntPtr hwndFrom;
				public UIntPtr idFrom;
				public Int32 code;
			}

			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
			internal struct OFNOTIFY {
				/// <summary>
				/// The notification starts with the NMHDR header, so HookProc can read lParam as an
				/// NMHDR first and then as the larger OFNOTIFY.
				/// </summary>
				public NMHDR hwndFrom;
				public IntPtr lpOFN;
				public IntPtr pszFile;
			}

			/// <summary>
			/// Returns false both when the user cancels and on error. ShowDialog tells the two
			/// apart with CommDlgExtendedError, which gives 0 for a plain cancel.
			/// </summary>
			[DllImport("Comdlg32.dll", SetLastError=true, CharSet=CharSet.Auto)]
			private static extern bool GetSaveFileName([In, Out] ref OPENFILENAME lpofn);

			[DllImport("Comdlg32.dll", CharSet=CharSet.Auto)]
			private static extern int CommDlgExtendedError();

			private const int OFN_OVERWRITEPROMPT       = 0x00000002;
			private const int OFN_HIDEREADONLY          = 0x00000004;
			private const int OFN_NOCHANGEDIR           = 0x00000008;
			private const int OFN_ENABLEHOOK            = 0x00000020;
			private const int OFN_PATHMUSTEXIST         = 0x00000800;
			private const int OFN_FILEMUSTEXIST         = 0x00001000;
			private const int OFN_CREATEPROMPT          = 0x00002000;
			private const int OFN_NOTESTFILECREATE      = 0x00010000;
			private const int OFN_EXPLORER              = 0x00080000;
			private const int OFN_ENABLESIZING          = 0x00800000;
			private const int OFN_DONTADDTORECENT       = 0x02000000;

			// SetWindowPos Flags
			private const int SWP_NOSIZE                = 0x0001;
			private const int SWP_NOMOVE                = 0x0002;
			private const int SWP_NOZORDER              = 0x0004;

			// Windows Messages
			private const UInt32 WM_INITDIALOG          = 0x0110;
			private const UInt32 WM_DESTROY             = 0x0002;
			private const UInt32 WM_SETFONT             = 0x0030;
			private const UInt32 WM_GETFONT             = 0x0031;
			private const UInt32 WM_NOTIFY              = 0x004E;
			private const UInt32 WM_USER                = 0x0400;

			// Trackbar Messages
			private const UInt32 TBM_GETPOS             = WM_USER;
			private const UInt32 TBM_GETRANGEMIN        = WM_USER + 1;
			private const UInt32 TBM_GETRANGEMAX        = WM_USER + 2;
			private const UInt32 TBM_SETPOS             = WM_USER + 5;
			private const UInt32 TBM_SETRANGE           = WM_USER + 6;
			private const UInt32 TBM_SETLINESIZE        = WM_USER + 23;

			// Edit Control Messages
			private const UInt32 EM_GETSEL              = 0x00B0;
			private const UInt32 EM_SETSEL              = 0x00B1;

			// ComboBox Styles
			private const Int32 CBS_DROPDOWNLIST        = 0x0003;
			private const Int32 CBS_HASSTRINGS          = 0x0200;

			// ComboBox Messages
			private const Int32 CB_ADDSTRING            = 0x0143;
			private const Int32 CB_SETCURSEL            = 0x014E;
			private const Int32 CB_GETCURSEL            = 0x0147;

			// Window Styles
			private const UInt32 WS_VISIBLE             = 0x10000000;
			private const UInt32 WS_CHILD               = 0x40000000;
			private const UInt32 WS_TABSTOP             = 0x00010000;

			// Edit Styles
			private const UInt32 ES_LEFT                = 0x0000;
			private const UInt32 ES_AUTOHSCROLL         = 0x0080;
			private const UInt32 ES_NUMBER              = 0x2000;

			// TrackBar Styles
			private const UInt32 TBS_HORZ               = 0x0000;
			private const UInt32 TBS_AUTOTICKS          = 0x0001;
			private const UInt32 TBS_TOP                = 0x0004;
			private const UInt32 TBS_NOTICKS            = 0x0010;

			// Static Styles
			private const UInt32 SS_LEFT                = 0x00000000;
			private const UInt32 SS_CENTER              = 0x00000001;
			private const UInt32 SS_RIGHT               = 0x00000002;

			// Extended Window Styles
			private const UInt32 WS_EX_TRANSPARENT      = 0x00000020;
			private const UInt32 WS_EX_CLIENTEDGE       = 0x00000200;

			/// <summary>
			/// Dialog notification codes are negative and count downward. The range check is code
			/// &lt;= -601 and code &gt;= -699, so CDN_TYPECHANGE (-607) passes it.
			/// </summary>
			private const Int32 CDN_FIRST               = -601;
			private const Int32 CDN_LAST                = -699;
			private const Int32 CDN_HELP                = -605;
			private const Int32 CDN_FILEOK              = -606;
			private const Int32 CDN_TYPECHANGE          = -607;

			// Common Dialog Errors
			private const Int32 FNERR_SUBCLASSFAILURE   = 12289;
			private const Int32 FNERR_INVALIDFILENAME   = 12290;
			private const Int32 FNERR_BUFFERTOOSMALL    = 12291;

			// Controls Ids
			private const Int32 IDC_ComboBoxFileTypeFilter = 0x0470;
			private const Int32 IDC_LabelFileTypeFilter    = 0x0451;

			#endregion
			#region Private Fields

			/// <summary>
			/// The dialog's top-level window, which is the parent of the hook's child dialog. It is
			/// set in OnInitDialog and cleared once ShowDialog returns.
			/// </summary>
			private IntPtr m_hWndDialog = IntPtr.Zero;
			private IntPtr m_hWndQualityLabel = IntPtr.Zero;

			private IntPtr m_hWndCompressionLabel = IntPtr.Zero;
			/// <summary>
			/// The TIFF compression combo. Its selection is read at CDN_FILEOK.
			/// </summary>
			private IntPtr m_hWndCompresssionCombo = IntPtr.Zero;

                        private string m_initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			private string m_fileName = "";
			private string m_filter = "";
			/// <summary>
			/// 1-based and matching the filter order; it is copied into ofn.nFilterIndex and back
			/// out after OK.
			/// </summary>
			private int m_filterIndex = 1;
			private string m_defaultExt = "";
			private uint m_jpegQuality = 85;
			/// <summary>
			/// Kept as a combo row index: None is 0 and LZW is 1, the same order in which the rows
			/// are added.
			/// </summary>
			private TiffCompressionIndex m_tiffCompressionIndex = TiffCompressionIndex.LZW;

			private JpegOptionQualityControlsContainer m_jpegOptionsContainer = null;

			/// <summary>
			/// 8 + 24 = 32 pixels are added to the dialog's height in OnInitDialog to make room for
			/// the option row.
			/// </summary>
			private int m_cyAdjustJpegOptions = 8 + 24;
			/// <summary>
			/// Tracks which format's options are visible, so that a type change can hide the old
			/// set before showing the new one.
			/// </summary>
			private int m_filterIndexCurrent = 1;

			/// <summary>
			/// Taken from the owner in ShowDialog before the dialog opens, so that OnInitDialog can
			/// centre the dialog on that screen.
			/// </summary>
			private System.Windows.Forms.Screen m_activeScreen;


			#endregion

			#region NativeWindow - JpegOptionQualityControlsContainer

			/// <summary>
			/// A native child window holding a quality edit box and a 1..100 trackbar. As a
			/// NativeWindow it receives the WM_COMMAND and WM_HSCROLL messages those children send
			/// to their parent, and it keeps m_jpegQuality, the edit box and the slider showing the
			/// same value.
			/// </summary>
			private class JpegOptionQualityControlsContainer : NativeWindow {

				#region Constants

				private const Int32 IDC_EDIT_QUALITY        = 1001;
				private const Int32 IDC_SLIDER_QUALITY      = 1002;

				private const Int32 WM_COMMAND              = 0x0111;
				private const Int32 WM_HSCROLL              = 0x0114;

				private const Int32 EN_SETFOCUS             = 0x0100;
				private const Int32 EN_KILLFOCUS            = 0x0200;
				private const Int32 EN_CHANGE               = 0x0300;

				private const UInt16 TB_LINEUP				= 0;
				private const UInt16 TB_LINEDOWN			= 1;
				private const UInt16 TB_PAGEUP				= 2;
				private const UInt16 TB_PAGEDOWN			= 3;
				private const UInt16 TB_THUMBPOSITION		= 4;
				private const UInt16 TB_THUMBTRACK			= 5;
				private const UInt16 TB_TOP					= 6;
				private const UInt16 TB_BOTTOM				= 7;
				private const UInt16 TB_ENDTRACK			= 8;

				private const Int32 CS_VREDRAW              = 0x0001;
				private const Int32 CS_HREDRAW              = 0x0002;
				private const Int32 CS_PARENTDC             = 0x0080;

				#endregion

				#region Private Fields

				private bool m_disposed = false;

				/// <summary>
				/// Starts from the dialog's JpegQuality and is read back at CDN_FILEOK.
				/// </summary>
				private UInt32 m_jpegQuality;

				private IntPtr m_hWnd = IntPtr.Zero;
				private IntPtr m_hWndQualityEdit = IntPtr.Zero;
				private IntPtr m_hWndQualitySlider = IntPtr.Zero;
				private IntPtr m_hWndQualityLabelSmallFile = IntPtr.Zero;
				private IntPtr m_hWndQualityLabelLargeFile = IntPtr.Zero;
				private IntPtr m_hFontSmallSliderLabel = IntPtr.Zero;

				#endregion

				#region NativeWindow Methods

				/// <summary>
				/// Creates the container at the given rectangle inside the dialog, then creates its
				/// controls. If CreateHandle throws Win32Exception, the exception is caught, no
				/// controls are built and m_hWnd stays zero.
				/// </summary>
				public JpegOptionQualityControlsContainer(IntPtr hWndDialog,
															User32.RECT rcJpegQualityControls,
															UInt32 jpegQuality)
				{
					m_jpegQuality = jpegQuality;

					System.Windows.Forms.CreateParams cp = new System.Windows.Forms.CreateParams();

					cp.Caption = string.Format(System.Globalization.CultureInfo.InvariantCulture,
												"");
					
					cp.ClassStyle = CS_VREDRAW | CS_HREDRAW | CS_PARENTDC;

					cp.ClassName = null;
					cp.ExStyle = OFN_ENABLEHOOK;
					// WS_VISIBLE is left out, so the container starts hidden until
					// AdjustForJpegOptions(true) calls Show.
					cp.Style = (int)(WS_CHILD | WS_TABSTOP);
					cp.Parent = hWndDialog;
					cp.X = rcJpegQualityControls.left;
					cp.Y = rcJpegQualityControls.top;
					cp.Width = rcJpegQualityControls.Width();
					cp.Height = rcJpegQualityControls.Height();

					try {
						this.CreateHandle(cp);

						m_hWnd = this.Handle;

						CreateControls();
					}
					catch (System.ComponentModel.Win32Exception e) {
						string descriptionForException = string.Format(System.Globalization.CultureInfo.InvariantCulture,
										  "Unable to create JpegOptionQualityControlsContainer window. Code: {0}, Message: {1}",
										  e.NativeErrorCode,
										  e.Message);
					}
				}

				/// <summary>
				/// Releases the native windows and the font if Dispose was never called.
				/// </summary>
				~JpegOptionQualityControlsContainer()
				{
					if (!this.m_disposed)
						this.Dispose();
				}

				/// <summary>
				/// Destroys the child controls and the label font, then the container's own handle.
				/// It then marks the object disposed and cancels finalization, so a second call
				/// destroys nothing.
				/// </summary>
				public void Dispose()
				{
					if (!this.m_disposed) {
						if (this.Handle != IntPtr.Zero) {
							if (m_hWndQualityEdit != IntPtr.Zero) {
								User32.DestroyWindow(m_hWndQualityEdit);
							}
							if (m_hWndQualitySlider != IntPtr.Zero) {
								User32.DestroyWindow(m_hWndQualitySlider);
							}
							if (m_hWndQualityLabelSmallFile != IntPtr.Zero) {
								User32.DestroyWindow(m_hWndQualityLabelSmallFile);
							}
							if (m_hWndQualityLabelLargeFile != IntPtr.Zero) {
								User32.DestroyWindow(m_hWndQualityLabelLargeFile);
							}
							if (m_hFontSmallSliderLabel != IntPtr.Zero) {
								Gdi32.DeleteObject(m_hFontSmallSliderLabel);
							}
							this.DestroyHandle();
						}
					}
					this.m_disposed = true;
					GC.SuppressFinalize(this);
				}

				public UInt32 JpegQuality {
					get { return m_jpegQuality; }
				}

				public void Show() {
					User32.ShowWindow(m_hWnd, User32.ShowWindowFlags.SW_SHOW);
				}
				public void Hide() {
					User32.ShowWindow(m_hWnd, User32.ShowWindowFlags.SW_HIDE);
				}

				/// <summary>
				/// Lays out the client area: a 32x20 edit at the left, and a trackbar 20 high
				/// starting 40 pixels in and reaching the right edge. Two 51x13 labels sit under
				/// the ends of the trackbar. With a client width of 200, the slider runs from 40 to
				/// 200 and the right label starts at 149.
				/// </summary>
				private void CreateControls() {
					User32.RECT rc = new User32.RECT();
					User32.GetClientRect(m_hWnd, ref rc);

					// Uses the parent dialog's font so the edit box and trackbar match the
					// standard controls.
					IntPtr hFont = User32.SendMessage(User32.GetParent(m_hWnd), WM_GETFONT, IntPtr.Zero, IntPtr.Zero);

					m_hWndQualityEdit = User32.CreateWindowEx(WS_EX_CLIENTEDGE,
						"Edit", "QualityValue", WS_CHILD | WS_VISIBLE | WS_TABSTOP | ES_LEFT | ES_AUTOHSCROLL | ES_NUMBER,
						rc.left, rc.top, 32, 20, m_hWnd, (IntPtr)IDC_EDIT_QUALITY, IntPtr.Zero, IntPtr.Zero);
					User32.SendMessage(m_hWndQualityEdit, WM_SETFONT, hFont, IntPtr.Zero);

					User32.RECT rcQualitySlider = new User32.RECT(new User32.POINT(rc.left + 40, rc.top),
																	new User32.SIZE(rc.right - (rc.left + 40), 20));

					m_hWndQualitySlider = User32.CreateWindowEx(WS_EX_TRANSPARENT,
																"msctls_trackbar32", "QualitySlider",
																WS_CHILD | WS_VISIBLE | WS_TABSTOP | TBS_AUTOTICKS | TBS_TOP | TBS_NOTICKS,
																rcQualitySlider.left, rcQualitySlider.top,
																rcQualitySlider.Width(), rcQualitySlider.Height(),
																m_hWnd, (IntPtr)IDC_SLIDER_QUALITY,
																IntPtr.Zero, IntPtr.Zero);
					User32.SendMessage(m_hWndQualitySlider, WM_SETFONT, hFont, IntPtr.Zero);
					// MAKELPARAM puts the minimum of 1 in the low word and the maximum of 100 in
					// the high word.
					User32.SendMessage(m_hWndQualitySlider, TBM_SETRANGE, IntPtr.Zero, User32.MAKELPARAM(1, 100));
					// The wParam of 1 asks the trackbar to redraw at the new position.
					User32.SendMessage(m_hWndQualitySlider, TBM_SETPOS, new IntPtr(1), new IntPtr(m_jpegQuality));
					// Arrow keys move the slider by 5.
					User32.SendMessage(m_hWndQualitySlider, TBM_SETLINESIZE, IntPtr.Zero, new IntPtr(5));

					User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);

					m_hFontSmallSliderLabel = Gdi32.CreateFont("MS Sans Seriff", -9);

					User32.SIZE sizeSliderLabel = new User32.SIZE(51, 13);

					IntPtr hWndQualitySliderLabel = User32.CreateWindowEx(0, "STATIC", "QualitySliderLabel",
												WS_CHILD | WS_VISIBLE | WS_TABSTOP | SS_LEFT,
												rcQualitySlider.left, rcQualitySlider.bottom-2,
												sizeSliderLabel.cx, sizeSliderLabel.cy,
												m_hWnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
					User32.SendMessage(hWndQualitySliderLabel, WM_SETFONT, m_hFontSmallSliderLabel, IntPtr.Zero);
					User32.SetWindowText(hWndQualitySliderLabel, "Small File");

					m_hWndQualityLabelLargeFile = User32.CreateWindowEx(0, "STATIC", "QualitySliderLabel",
												WS_CHILD | WS_VISIBLE | WS_TABSTOP | SS_RIGHT,
												rcQualitySlider.right-sizeSliderLabel.cx, rcQualitySlider.bottom-2,
												sizeSliderLabel.cx, sizeSliderLabel.cy,
												m_hWnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
					User32.SendMessage(m_hWndQualityLabelLargeFile, WM_SETFONT, m_hFontSmallSliderLabel, IntPtr.Zero);
					User32.SetWindowText(m_hWndQualityLabelLargeFile, "Large File");
				}

				[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
				protected override void WndProc(ref System.Windows.Forms.Message message)
				{
					UInt32 uiMessage = (UInt32)message.Msg;

					bool request_no_further_processing = false;

					switch(uiMessage) {
					case WM_COMMAND:
						if (IDC_EDIT_QUALITY == User32.LOWORD(message.WParam)) {
							UInt16 wNotify = User32.HIWORD(message.WParam);

							if ((wNotify == EN_SETFOCUS) || (wNotify == EN_KILLFOCUS)) {
								User32.InvalidateRect(m_hWnd, IntPtr.Zero, true);
								request_no_further_processing = false;
							}
							else if (wNotify == EN_CHANGE) {
								OnEditQualityChange();
								request_no_further_processing = true;
							}
						}
						break;
					case WM_HSCROLL:
						IntPtr lParam = message.LParam;
						if (lParam == m_hWndQualitySlider) {
							OnQualitySliderScroll(User32.LOWORD(message.WParam), User32.HIWORD(message.WParam));
							request_no_further_processing = true;
						}
						break;
					}

					if (!request_no_further_processing) {
						base.WndProc(ref message);
					}
				}

				/// <summary>
				/// For every code except TB_THUMBPOSITION it reads the slider's position and writes
				/// it into the edit box. During a drag, TB_THUMBTRACK takes the position from the
				/// high word of wParam instead. Each write into the edit box raises EN_CHANGE, and
				/// OnEditQualityChange then sets the slider to the value it already has.
				/// </summary>
				private void OnQualitySliderScroll(UInt16 loWord, UInt16 hiWord) {
					switch(loWord) {
						case TB_LINEUP:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_LINEDOWN:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_PAGEUP:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_PAGEDOWN:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_THUMBPOSITION:
							// Ignore - thumb always follows
							break;
						case TB_THUMBTRACK:
							m_jpegQuality = hiWord;
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_TOP:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_BOTTOM:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
						case TB_ENDTRACK:
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							break;
					}
				}

				/// <summary>
				/// GetDlgItemInt with false reads an unsigned value and returns 0 for an empty or
				/// non-numeric box; 0 is ignored, so the stored quality stays the same. The slider
				/// is moved first and clamps to its 1..100 range. Typing 150 sets the slider to
				/// 100, stores 100 and rewrites the box as 100.
				/// </summary>
				private void OnEditQualityChange() {
					// 
					// Only allow values from 1 to 100
					//

					UInt32 currentQuality = User32.GetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, false);

					if (currentQuality > 0) {
						User32.SendMessage(m_hWndQualitySlider, TBM_SETPOS, new IntPtr(1), new IntPtr(currentQuality));
						if ((currentQuality >= 1) && (currentQuality <= 100)) {
							m_jpegQuality = currentQuality;
						}
						else {
							// The caret selection is saved before the box is rewritten and
							// restored afterwards. EM_GETSEL gives the start in the low word and
							// the end in the high word.
							IntPtr dwSel = User32.SendMessage(m_hWndQualityEdit, EM_GETSEL, IntPtr.Zero, IntPtr.Zero);
							m_jpegQuality = (uint)(int)User32.SendMessage(m_hWndQualitySlider, TBM_GETPOS, IntPtr.Zero, IntPtr.Zero);
							User32.SetDlgItemInt(m_hWnd, IDC_EDIT_QUALITY, m_jpegQuality, false);
							User32.SendMessage(m_hWndQualityEdit, EM_SETSEL, new IntPtr(User32.LOWORD(dwSel)), new IntPtr(User32.HIWORD(dwSel)));
						}
					}
				}

				#endregion
			}

			#endregion

			#region Private Methods

			/// <summary>
			/// Routes the dialog's messages to the handlers. Every handler returns zero, and this
			/// method returns zero for every other message.
			/// </summary>
			private IntPtr HookProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam) {
				IntPtr hookReturnVal = IntPtr.Zero;

				switch(msg) {
				case WM_INITDIALOG:
					hookReturnVal = OnInitDialog(hWnd, msg, wParam, lParam);
					break;
				case WM_DESTROY:
					hookReturnVal = OnDestroy(hWnd, msg, wParam, lParam);
					break;
				case WM_NOTIFY:
					// Only codes in the dialog-notification range are read as OFNOTIFY. The
					// OPENFILENAME is then copied out of lpOFN, which gives the current
					// nFilterIndex.
					NMHDR nmhdr = (NMHDR)Marshal.PtrToStructure(lParam, typeof(NMHDR));
					if ((nmhdr.code <= CDN_FIRST) && (nmhdr.code >= CDN_LAST)) {
						OFNOTIFY ofNotify = (OFNOTIFY)Marshal.PtrToStructure(lParam, typeof(OFNOTIFY));
						OPENFILENAME ofn = (OPENFILENAME)Marshal.PtrToStructure(ofNotify.lpOFN, typeof(OPENFILENAME));
						switch(nmhdr.code) {
						case CDN_FILEOK:
							hookReturnVal = OnCommonDialogNotify_FileOK(ofn);
							break;
						case CDN_TYPECHANGE:
							hookReturnVal = OnCommonDialogNotify_TypeChange(ofn);
							break;
						case CDN_HELP:
							hookReturnVal = OnCommonDialogNotify_Help(ofn);
							break;
						default:
							break;
						}
					}
					break;
				}

				return hookReturnVal;
			}

			/// <summary>
			/// hWnd is the hook's child dialog, so its parent is the real dialog window. The dialog
			/// is centred on the owner's screen bounds: on a screen from 0 to 1920, an 800-wide
			/// dialog gets x = (1920 + 0 - 800) / 2 = 560.
			/// </summary>
			private IntPtr OnInitDialog(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam) {
				m_hWndDialog = User32.GetParent(hWnd);

				//
				// Center on active screen
				//
				Rectangle rcWorkArea = m_activeScreen.Bounds;                  
				User32.RECT rcDialogWnd = new User32.RECT();
				User32.GetWindowRect(m_hWndDialog, ref rcDialogWnd);
                                int x = (int)(rcWorkArea.Right + rcWorkArea.Left - rcDialogWnd.Width() ) / 2;
                                int y = (int)(rcWorkArea.Bottom + rcWorkArea.Top - rcDialogWnd.Height() ) / 2;

				User32.SetWindowPos(m_hWndDialog, IntPtr.Zero, x, y, 0, 0, User32.SetWindowPosFlags.SWP_NOSIZE | User32.SetWindowPosFlags.SWP_NOZORDER);

				//
				// Find the standard controls and translate their rectangles
				//
				IntPtr hWndTypeLabel = User32.GetDlgItem(m_hWndDialog, IDC_LabelFileTypeFilter);
				IntPtr hWndTypeCombo = User32.GetDlgItem(m_hWndDialog, IDC_ComboBoxFileTypeFilter);

				User32.RECT rcTypeLabel = new User32.RECT();
				User32.GetWindowRect(hWndTypeLabel, ref rcTypeLabel);
				// The standard controls' rectangles are turned from screen positions into
				// positions relative to the dialog, so the new child windows can be placed next to
				// them.
				User32.MapWindowRect(m_hWndDialog, ref rcTypeLabel);

				User32.RECT rcTypeCombo = new User32.RECT();
				User32.GetWindowRect(hWndTypeCombo, ref rcTypeCombo);
				User32.MapWindowRect(m_hWndDialog, ref rcTypeCombo);

				//
				// Get the font used by the standard controls
				//

				IntPtr hFont = User32.SendMessage(hWndTypeLabel, WM_GETFONT, IntPtr.Zero, IntPtr.Zero);

				//
				// Resize the dialog to accomodate our new controls
				//
				User32.SetWindowPos(m_hWndDialog, IntPtr.Zero, 0, 0,
									rcDialogWnd.Width(), rcDialogWnd.Height() + m_cyAdjustJpegOptions,
									User32.SetWindowPosFlags.SWP_NOMOVE | User32.SetWindowPosFlags.SWP_NOZORDER);

				//
				// Create Jpeg Options Controls
				//
				CreateJpegOptionControls(rcTypeLabel, rcTypeCombo, hFont);

				//
				// Create Bmp Options Controls
				//
				CreateBmpOptionControls(rcTypeLabel, rcTypeCombo, hFont);

				//
				// Create Png Options Controls
				//
				CreatePngOptionControls(rcTypeLabel, rcTypeCombo, hFont);

				//
				// Create Tiff Options Controls
				//
				CreateTiffOptionControls(rcTypeLabel, rcTypeCombo, hFont);

				// Shows the option set for the filter the dialog opened with.
				switch(m_filterIndexCurrent) {
				case 1:
					AdjustForJpegOptions(true);
					break;
				case 2:
					AdjustForBmpOptions(true);
					break;
				case 3:
					AdjustForPngOptions(true);
					break;
				case 4:
					AdjustForTiffOptions(true);
					break;
				default:
					break;
				}

                                return IntPtr.Zero;
			}

			/// <summary>
			/// Runs on WM_DESTROY of the hook dialog and releases the added controls before the
			/// dialog's windows go away.
			/// </summary>
			private IntPtr OnDestroy(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam) {
				DestroyJpegOptionControls();
				DestroyBmpOptionControls();
				DestroyPngOptionControls();
				DestroyTiffOptionControls();

				return IntPtr.Zero;
			}

			/// <summary>
			/// Reads the option values while their controls still exist; WM_DESTROY comes later.
			/// Index 1 is JPEG and index 4 is TIFF, matching the format table. CB_GETCURSEL returns
			/// row 0 or 1, which maps onto TiffCompressionIndex.
			/// </summary>
			private IntPtr OnCommonDialogNotify_FileOK(OPENFILENAME ofn) {
				if (ofn.nFilterIndex == 1) {
					m_jpegQuality = m_jpegOptionsContainer.JpegQuality;
				}
				else if (ofn.nFilterIndex == 4)	{
					m_tiffCompressionIndex = (TiffCompressionIndex)(int)User32.SendMessage(m_hWndCompresssionCombo, CB_GETCURSEL, IntPtr.Zero, IntPtr.Zero);
				}

				return IntPtr.Zero;
			}

			/// <summary>
			/// When the selected type really changes, it hides the previous format's controls and
			/// shows the new one's. Choosing the same type again does nothing.
			/// </summary>
			private IntPtr OnCommonDialogNotify_TypeChange(OPENFILENAME ofn) {
				if (m_filterIndexCurrent != ofn.nFilterIndex) {
					switch(m_filterIndexCurrent) {
					case 1:
						AdjustForJpegOptions(false);
						break;
					case 2:
						AdjustForBmpOptions(false);
						break;
					case 3:
						AdjustForPngOptions(false);
						break;
					case 4:
						AdjustForTiffOptions(false);
						break;
					default:
						break;
					}
					m_filterIndexCurrent = ofn.nFilterIndex;
					switch(ofn.nFilterIndex) {
					case 1:
						AdjustForJpegOptions(true);
						break;
					case 2:
						AdjustForBmpOptions(true);
						break;
					case 3:
						AdjustForPngOptions(true);
						break;
					case 4:
						AdjustForTiffOptions(true);
						break;
					default:
						break;
					}
				}

				return IntPtr.Zero;
			}

			private IntPtr OnCommonDialogNotify_Help(OPENFILENAME ofn) {
				return IntPtr.Zero;
			}

			/// <summary>
			/// The label goes 14 pixels below the type label and is as wide as the gap up to the
			/// combo. The quality container goes 6 pixels below the combo, is as wide as the combo
			/// and is 33 pixels high. The label has no WS_VISIBLE, so it starts hidden.
			/// </summary>
			private void CreateJpegOptionControls(User32.RECT rcTypeLabel, User32.RECT rcTypeCombo, IntPtr hFont) {
				//
				// Create the Quality Controls
				//
				m_hWndQualityLabel = User32.CreateWindowEx(0, "STATIC", "QualityLabel",
											WS_CHILD | WS_TABSTOP | SS_LEFT,
											rcTypeLabel.left, rcTypeLabel.bottom + 14,
											rcTypeCombo.left - rcTypeLabel.left, 16,
											m_hWndDialog, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				User32.SendMessage(m_hWndQualityLabel, WM_SETFONT, hFont, IntPtr.Zero);
				User32.SetWindowText(m_hWndQualityLabel, "&Quality:");

				User32.RECT rcJpegQualityControls = new User32.RECT(rcTypeCombo.left, rcTypeCombo.bottom + 6,
															rcTypeCombo.right, rcTypeCombo.bottom + 39);
				m_jpegOptionsContainer = new JpegOptionQualityControlsContainer(m_hWndDialog,
																				rcJpegQualityControls,
																				m_jpegQuality);
			}

			private void DestroyJpegOptionControls() {
				if (m_hWndQualityLabel != IntPtr.Zero) {
					User32.DestroyWindow(m_hWndQualityLabel);
				}

                                // The null check covers a dialog that is destroyed before
                                // CreateJpegOptionControls has built the container.
                                if (m_jpegOptionsContainer != null)
                                {
				m_jpegOptionsContainer.Dispose();
                                }
			}

			/// <summary>
			/// BMP and PNG have no extra options, so these create, destroy and adjust methods have
			/// nothing to do.
			/// </summary>
			private void CreateBmpOptionControls(User32.RECT rcTypeLabel, User32.RECT rcTypeCombo, IntPtr hFont) {
			}

			private void DestroyBmpOptionControls() {
			}

			private void CreatePngOptionControls(User32.RECT rcTypeLabel, User32.RECT rcTypeCombo, IntPtr hFont) {
			}

			private void DestroyPngOptionControls() {
			}

			/// <summary>
			/// Uses the same positions as the JPEG controls, since only one set is visible at a
			/// time. The combo's height of 100 includes its drop-down list. The rows are added in
			/// TiffCompressionIndex order, and the selection starts at m_tiffCompressionIndex.
			/// </summary>
			private void CreateTiffOptionControls(User32.RECT rcTypeLabel, User32.RECT rcTypeCombo, IntPtr hFont) {
				m_hWndCompressionLabel = User32.CreateWindowEx(0, "STATIC", "CompressionLabel",
											WS_CHILD | WS_TABSTOP | SS_LEFT,
											rcTypeLabel.left, rcTypeLabel.bottom + 14,
											rcTypeCombo.left - rcTypeLabel.left, 16,
											m_hWndDialog, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				User32.SendMessage(m_hWndCompressionLabel, WM_SETFONT, hFont, IntPtr.Zero);
				User32.SetWindowText(m_hWndCompressionLabel, "&Compression:");

				m_hWndCompresssionCombo = User32.CreateWindowEx(0, "ComboBox", "CompressionCombo",
											WS_CHILD | WS_TABSTOP | CBS_DROPDOWNLIST | CBS_HASSTRINGS,
											rcTypeCombo.left, rcTypeCombo.bottom + 6,
											rcTypeCombo.Width(), 100,
											m_hWndDialog, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				User32.SendMessage(m_hWndCompresssionCombo, WM_SETFONT, hFont, IntPtr.Zero);
				User32.SendMessage(m_hWndCompresssionCombo, CB_ADDSTRING, IntPtr.Zero, "None");
				User32.SendMessage(m_hWndCompresssionCombo, CB_ADDSTRING, IntPtr.Zero, "LZW (Lossless)");
				User32.SendMessage(m_hWndCompresssionCombo, CB_SETCURSEL, new IntPtr((int)m_tiffCompressionIndex), IntPtr.Zero);
			}

			private void DestroyTiffOptionControls() {
				if (m_hWndCompresssionCombo != IntPtr.Zero) {
					User32.DestroyWindow(m_hWndCompresssionCombo);
				}
				if (m_hWndCompressionLabel != IntPtr.Zero) {
					User32.DestroyWindow(m_hWndCompressionLabel);
				}
			}

			/// <summary>
			/// Switches the visibility of the quality label and the container together.
			/// </summary>
			private void AdjustForJpegOptions(bool show) {
				User32.RECT rcDialogWnd = new User32.RECT();
				User32.GetWindowRect(m_hWndDialog, ref rcDialogWnd);

				if (show) {
					User32.ShowWindow(m_hWndQualityLabel, User32.ShowWindowFlags.SW_SHOW);
					m_jpegOptionsContainer.Show();
				}
				else {
					User32.ShowWindow(m_hWndQualityLabel, User32.ShowWindowFlags.SW_HIDE);
					m_jpegOptionsContainer.Hide();
				}
			}

			private void AdjustForBmpOptions(bool show) {
				if (show) {
				}
			}

			private void AdjustForPngOptions(bool show) {
				if (show) {
				}
			}

			/// <summary>
			/// Switches the visibility of the compression label and the combo together.
			/// </summary>
			private void AdjustForTiffOptions(bool show) {
				User32.RECT rcDialogWnd = new User32.RECT();
				User32.GetWindowRect(m_hWndDialog, ref rcDialogWnd);

				if (show) {
					User32.ShowWindow(m_hWndCompressionLabel, User32.ShowWindowFlags.SW_SHOW);
					User32.ShowWindow(m_hWndCompresssionCombo, User32.ShowWindowFlags.SW_SHOW);
				}
				else {
					User32.ShowWindow(m_hWndCompressionLabel, User32.ShowWindowFlags.SW_HIDE);
					User32.ShowWindow(m_hWndCompresssionCombo, User32.ShowWindowFlags.SW_HIDE);
				}
			}

			#endregion

			#region Public Properties

			public string FileName {
				get { return m_fileName; }
				set { m_fileName = value; }
			}

                        public string InitialDirectory {
                            get { return m_initialDirectory; }
                            set { m_initialDirectory = value; }
                        }

			public string Filter {
				get { return m_filter; }
				set { m_filter = value; }
			}

			public int FilterIndex {
				get { return m_filterIndex; }
				set { m_filterIndex = value; }
			}

			public string DefaultExt {
				get { return m_defaultExt; }
				set { m_defaultExt = value; }
			}

			public UInt32 JpegQuality {
				get { return m_jpegQuality; }
				set { m_jpegQuality = value; }
			}

			/// <summary>
			/// Maps the combo row to a GDI+ value. Any value other than CompressionLZW is stored as
			/// None, so setting CompressionCCITT4 reads back as CompressionNone.
			/// </summary>
			public Imaging.EncoderValue TiffCompression {
				get {
					if (m_tiffCompressionIndex == TiffCompressionIndex.LZW)
						return Imaging.EncoderValue.CompressionLZW;
					else
						return Imaging.EncoderValue.CompressionNone;
				}
				set {
					if (value == Imaging.EncoderValue.CompressionLZW) {
						m_tiffCompressionIndex = TiffCompressionIndex.LZW;
					}
					else {
						m_tiffCompressionIndex = TiffCompressionIndex.None;
					}
				}
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// On Unix or macOS it uses the WinForms SaveFileDialog. That path leaves JpegQuality
			/// and TiffCompression as they were set, so the caller saves with those values. On
			/// other platforms it fills an OPENFILENAME and calls GetSaveFileName with the hook.
			/// </summary>
			public DialogResult ShowDialog(Control dialogOwner) {
				if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX) {
					// No comdlg32 here: the plain save dialog, without the hooked-in quality and compression options.
					using (SaveFileDialog sfd = new SaveFileDialog()) {
						sfd.FileName = m_fileName;
						sfd.InitialDirectory = m_initialDirectory;
						sfd.Filter = m_filter;
						sfd.FilterIndex = m_filterIndex;
						sfd.DefaultExt = m_defaultExt;
						sfd.OverwritePrompt = true;
						if (sfd.ShowDialog(dialogOwner) != DialogResult.OK) {
							return DialogResult.Cancel;
						}
						m_fileName = sfd.FileName;
						m_filterIndex = sfd.FilterIndex;
						return DialogResult.OK;
					}
				}

				// Setup the struct that is used to pass in information to Win32 GetSaveFileName.
				// Refer to Platform SDK for more information on this struct
				OPENFILENAME ofn = new OPENFILENAME();
				ofn.lStructSize = Marshal.SizeOf(ofn);

				// The '|' separators become NULs and one more NUL is added. With the string's own
				// terminator, the list ends in a double NUL: "A|*.a" becomes "A\0*.a\0".
				ofn.lpstrFilter = m_filter.Replace('|', '\0') + '\0';
				ofn.nFilterIndex = m_filterIndex;
				m_filterIndexCurrent = ofn.nFilterIndex;

				// Adding 512 spaces gives GetSaveFileName room to write a longer path, and
				// nMaxFile gives it that size in characters. A name of "photo" becomes a
				// 517-character buffer.
				ofn.lpstrFile = m_fileName + new string(' ', 512);
				ofn.nMaxFile = ofn.lpstrFile.Length;

				ofn.lpstrFileTitle = System.IO.Path.GetFileName(m_fileName) + new string(' ', 512);
				ofn.nMaxFileTitle = ofn.lpstrFileTitle.Length;

				ofn.lpstrTitle = "Save file as";
				ofn.lpstrDefExt = m_defaultExt;
				// Owning the dialog with the caller's window makes the dialog modal to that
				// window.
				ofn.hwndOwner = dialogOwner.Handle;

				m_activeScreen = Screen.FromControl(dialogOwner);

				// The dialog asks before overwriting, hides the read-only box, leaves the current
				// directory alone, calls the hook, requires an existing folder, uses the Explorer
				// style, can be resized and adds nothing to the recent-files list.
				ofn.Flags = OFN_OVERWRITEPROMPT | OFN_HIDEREADONLY | OFN_NOCHANGEDIR | OFN_ENABLEHOOK | OFN_PATHMUSTEXIST | OFN_EXPLORER | OFN_ENABLESIZING | OFN_DONTADDTORECENT;
				ofn.lpfnHook = new HookProcDelegate(HookProc);

				// On non-NT platforms, leave out the three trailing fields of the structure
				if (Environment.OSVersion.Platform != PlatformID.Win32NT)
					ofn.lStructSize = ofn.lStructSize - 12;

				// A nonzero extended error throws ApplicationException, with known codes turned
				// into resource text and other codes shown as a number. A zero error means the
				// user cancelled.
				if (GetSaveFileName(ref ofn) == false) {
					Int32 commDlgError = CommDlgExtendedError();
					if (commDlgError != 0) {
						string errString = String.Empty;
						if (commDlgError == FNERR_INVALIDFILENAME) {
							errString = Properties.Resources.SaveImage_ShowDialog_InvalidFileName;
						}
						else if (commDlgError == FNERR_SUBCLASSFAILURE) {
							errString = Properties.Resources.SaveImage_ShowDialog_SubclassFailure;
						}
						else if (commDlgError == FNERR_BUFFERTOOSMALL) {
							errString = Properties.Resources.SaveImage_ShowDialog_BufferTooSmall;
						}
						else {
							errString = commDlgError.ToString(System.Globalization.CultureInfo.CurrentCulture);
						}

						throw new ApplicationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.SaveImage_ShowDialog_CantShowFileOpenDialog, errString));
					}

					return DialogResult.Cancel;
				}
				// The chosen path and the final filter index are returned through the properties;
				// PromptToSaveImage uses the index to pick the writer.
				m_fileName = ofn.lpstrFile;
				m_filterIndex = ofn.nFilterIndex;

				// The dialog window no longer exists, so its handle is cleared.
				m_hWndDialog = IntPtr.Zero;

				return DialogResult.OK;
			}

			#endregion
			#region Private Types

			/// <summary>
			/// The values equal the rows of the compression combo.
			/// </summary>
			private enum TiffCompressionIndex
			{
				None = 0,
				LZW
			}

			/// <summary>
			/// The signature GetSaveFileName expects for its hook procedure.
			/// </summary>
			private delegate IntPtr HookProcDelegate(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

			#endregion
		}

		#endregion

		/// <summary>
		/// Each value's name is written as the sub-item in SaveState. RestoreState does not check
		/// these names and relies only on line order.
		/// </summary>
		private enum PersSubObj {
			LastSaveImageDirectory				= 0,
			LastSaveImageFilterIndex			= 1,
			LastSaveImageJpegQuality			= 2,
			LastSaveImageTiffCompression		= 3,
			LastEmailImageJpegQuality			= 4
		}

		/// <summary>
		/// The signature each format-table row uses to write the chosen file.
		/// </summary>
		private delegate void SaveImageWithPromptForOptions_Delegate(Control optionsDialogOwner, string fileName, Bitmap bitmap);
	}
}
