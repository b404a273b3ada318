#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

#endregion

namespace SyriRen.Interop
{
	/// <summary>
	/// Contains declarations to interact with the Shell32 Win32 library.
	/// </summary>
	public class Shell32
	{
		/// <summary>
		/// Performs an operation on a file.
		/// </summary>
		/// <param name="FileOp">see <see cref="SHFILEOPSTRUCT"/>.</param>
		/// <returns>non-zero if an error is encountered; 0 otherwise.</returns>
		[DllImportAttribute("shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int SHFileOperation_Native(ref SHFILEOPSTRUCT FileOp);

		/// <summary>
		/// Calls the shell on Windows; elsewhere moves or deletes the listed entries itself (a move
		/// puts every source into the one target folder, merging folders that already exist there).
		/// A delete asks first, as the shell does, unless FOF_NOCONFIRMATION is set; No aborts it.
		/// </summary>
		public static int SHFileOperation(ref SHFILEOPSTRUCT FileOp)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				return SHFileOperation_Native(ref FileOp);
			}
			if (FileOp.wFunc == FileOpFunction.FO_DELETE && (FileOp.fFlags & FileOpFlags.FOF_NOCONFIRMATION) == 0
				&& MessageBox.Show(Control.FromHandle(FileOp.hwnd), "Are you sure you want to permanently delete these items?",
					"Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				FileOp.fAnyOperationsAborted = true;
				return 0;
			}
			try
			{
				string target = FileOp.pTo == null ? null : FileOp.pTo.TrimEnd('\0');
				foreach (string source in FileOp.pFrom.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (FileOp.wFunc == FileOpFunction.FO_DELETE)
					{
						if (Directory.Exists(source)) Directory.Delete(source, true);
						else if (File.Exists(source)) File.Delete(source);
					}
					else if (FileOp.wFunc == FileOpFunction.FO_MOVE)
					{
						MoveInto(source, target);
					}
				}
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		private static void MoveInto(string source, string targetDirectory)
		{
			Directory.CreateDirectory(targetDirectory);
			string target = Path.Combine(targetDirectory, Path.GetFileName(source.TrimEnd(Path.DirectorySeparatorChar)));
			if (File.Exists(source))
			{
				if (File.Exists(target)) File.Delete(target);
				File.Copy(source, target);
				File.Delete(source);
				return;
			}
			foreach (string entry in Directory.GetFileSystemEntries(source))
			{
				MoveInto(entry, target);
			}
			Directory.CreateDirectory(target);
			Directory.Delete(source, true);
		}

		/// <summary>
		/// Determines whether the active user has administrator privileges.
		/// </summary>
		/// <returns>True if the user is an administrator; false otherwise.</returns>
		[DllImport("Shell32.dll", SetLastError = true)]
		public static extern bool IsUserAnAdmin();

		/// <summary>
		/// Prevent CA1053 violation.
		/// </summary>
		private Shell32() { }

		/// <summary>
		/// Deletes a set of directories using the Windows File Operation Shell API.
		/// </summary>
		/// <param name="directoriesToDelete">List of directories to delete</param>
		/// <param name="owner">Parent window</param>
		/// <returns></returns>
		public static int DeleteDirectoriesPromptUser(List<string> directoriesToDelete, Control owner, out bool anyOperationsAborted)
		{
			return DeleteDirectories(directoriesToDelete, Shell32.FileOpFlags.FOF_ZERO, owner, out anyOperationsAborted);
		}

		/// <summary>
		/// Deletes a set of directories using the Windows File Operation Shell API without prompting the user.
		/// </summary>
		/// <param name="directoriesToDelete">List of directories to delete</param>
		/// <param name="owner">Parent window</param>
		/// <returns></returns>
		public static int DeleteDirectoriesNoPrompt(List<string> directoriesToDelete, Control owner, out bool anyOperationsAborted)
		{
			return DeleteDirectories(directoriesToDelete, Shell32.FileOpFlags.FOF_SILENT | Shell32.FileOpFlags.FOF_NOCONFIRMATION, owner, out anyOperationsAborted);
		}

		/// <summary>
		/// Helper routine to delete a directory, optionally prompting the user for confirmation, and setting the
		/// default file operation flags.
		/// </summary>
		/// <param name="directoriesToDelete">Directories to delete</param>
		/// <param name="flags">Operation flags</param>
		/// <param name="owner">Owning window</param>
		/// <param name="anyOperationsAborted">Whether any operations were aborted</param>
		/// <returns>Return code of the SHFileOperation</returns>
		public static int DeleteDirectories(List<string> directoriesToDelete, FileOpFlags flags, Control owner, out bool anyOperationsAborted)
		{
			SHFILEOPSTRUCT fileOp = new SHFILEOPSTRUCT();
			fileOp.hwnd = owner == null ? IntPtr.Zero : owner.Handle;
			fileOp.wFunc = Shell32.FileOpFunction.FO_DELETE;
			fileOp.pTo = null;
			fileOp.fFlags = flags;
			fileOp.fAnyOperationsAborted = false;
			fileOp.lpszProgressTitle = null;
			fileOp.hNameMappings = IntPtr.Zero;

			// Make the "from" list:
			StringBuilder fromDirectories = new StringBuilder();
			foreach (string dir in directoriesToDelete)
			{
				fromDirectories.Append(dir);
				fromDirectories.Append("\0");
			}
			fromDirectories.Append("\0");
			fileOp.pFrom = fromDirectories.ToString();

			int returnValue = Shell32.SHFileOperation(ref fileOp);
			anyOperationsAborted = fileOp.fAnyOperationsAborted;
			return returnValue;
		}


		/// <summary>
		/// Move All subdirectories (not the root directory) and all files to the destination directory.
		/// 
		/// Currently this is used to move a videos directory to an empty subdirectory of itself.
		/// 
		/// NOTE that there are race conditions in this code, here: <a href="http://www.codeproject.com/KB/files/MoveDir.aspx"/>
		/// </summary>
		/// <param name="rootDirectory">The root directory from which to move all subirectories and files</param>
		/// <param name="destinationDirectory">The destination directory</param>
		/// <param name="flags">Operation flags</param>
		/// <param name="owner">Owning window</param>
		/// <param name="anyOperationsAborted">Whether any operations were aborted</param>
		/// <returns>Return code of the SHFileOperation</returns>
		public static int MoveAllSubdirectoriesAndFiles(string rootDirectory, string destinationDirectory, FileOpFlags flags, Control owner, out bool anyOperationsAborted)
		{
			return MoveAllSubdirectoriesAndFiles(rootDirectory, destinationDirectory, SyriRen.Evrotec.Properties.Resources.VideoFileManager_MovingVideoDirectory,
				flags, owner, out anyOperationsAborted);
		}

		/// <summary>
		/// Move All subdirectories (not the root directory) and all files to the destination directory.
		/// 
		/// Currently this is used to move a videos directory to an empty subdirectory of itself.
		/// 
		/// NOTE that there are race conditions in this code, here: <a href="http://www.codeproject.com/KB/files/MoveDir.aspx"/>
		/// </summary>
		/// <param name="rootDirectory">The root directory from which to move all subirectories and files</param>
		/// <param name="destinationDirectory">The destination directory</param>
		/// <param name="progressTitle">A description of the operation that is displayed to the user on PROGRESSBAR.</param>
		/// <param name="flags">Operation flags</param>
		/// <param name="owner">Owning window</param>
		/// <param name="anyOperationsAborted">Whether any operations were aborted</param>
		/// <returns>Return code of the SHFileOperation</returns>
		public static int MoveAllSubdirectoriesAndFiles(string rootDirectory, string destinationDirectory, string progressTitle, FileOpFlags flags, Control owner, out bool anyOperationsAborted)
		{
			SHFILEOPSTRUCT fileOp = new SHFILEOPSTRUCT();
			fileOp.hwnd = owner.Handle;
			fileOp.wFunc = Shell32.FileOpFunction.FO_MOVE;
			fileOp.fFlags = flags;
			fileOp.fAnyOperationsAborted = false;
			fileOp.lpszProgressTitle = progressTitle;
			fileOp.hNameMappings = IntPtr.Zero;
			fileOp.pTo = destinationDirectory + '\0' + '\0';

			DirectoryInfo rootDirectoryInfo = new DirectoryInfo(rootDirectory);
			if (!rootDirectoryInfo.Exists)
			{
				anyOperationsAborted = false;
				return 0;
			}

			// Get all sub directories
			DirectoryInfo[] directories = rootDirectoryInfo.GetDirectories();

			// Get all files
			FileInfo[] files = rootDirectoryInfo.GetFiles();

			// Generate the "from" string:
			StringBuilder fromString = new StringBuilder();
			foreach (DirectoryInfo directory in directories)
			{
				if (directory.Exists && (directory.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
				{
					fromString.Append(directory.FullName + '\0');
				}
			}
			foreach (FileInfo file in files)
			{
				if (file.Exists && ((file.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint))
				{
					fromString.Append(file.FullName + '\0');
				}
			}
			fromString.Append('\0');

			fileOp.pFrom = fromString.ToString();
			int ret = Shell32.SHFileOperation(ref fileOp);
			anyOperationsAborted = fileOp.fAnyOperationsAborted;
			return ret;
		}

		/// <summary>
		/// Formats for a Shell ID List, as inserted into a <see cref="System.Windows.Forms.DataObject"/>.
		/// </summary>
		public class ShellClipboardFormats
		{
			/// <summary>
			/// Shell ID List Array
			/// </summary>
			public const string CFSTR_SHELLIDLIST = "Shell IDList Array";
			/// <summary>
			/// Shell-Object Offsets
			/// </summary>
			public const string CFSTR_SHELLIDLISTOFFSET = "Shell Object Offsets";
			/// <summary>
			/// Network Resource
			/// </summary>
			public const string CFSTR_NETRESOURCES = "Net Resource";
			/// <summary>
			/// File Group Descriptor
			/// </summary>
			public const string CFSTR_FILEDESCRIPTORA = "FileGroupDescriptor";
			/// <summary>
			/// File Group Descriptor (Wide Character)
			/// </summary>
			public const string CFSTR_FILEDESCRIPTORW = "FileGroupDescriptorW";
			/// <summary>
			/// File Content
			/// </summary>
			public const string CFSTR_FILECONTENTS = "FileContents";
			/// <summary>
			/// Filename
			/// </summary>
			public const string CFSTR_FILENAMEA = "FileName";
			/// <summary>
			/// Filename (Wide Character)
			/// </summary>
			public const string CFSTR_FILENAMEW = "FileNameW";
			/// <summary>
			/// Printer Friendly Name
			/// </summary>
			public const string CFSTR_PRINTERGROUP = "PrinterFreindlyName";
			/// <summary>
			/// Mapped Filename
			/// </summary>
			public const string CFSTR_FILENAMEMAPA = "FileNameMap";
			/// <summary>
			/// Mapped Filename (Wide Character)
			/// </summary>
			public const string CFSTR_FILENAMEMAPW = "FileNameMapW";
			/// <summary>
			/// Shell Uniform Resource Locator
			/// </summary>
			public const string CFSTR_SHELLURL = "UniformResourceLocator";
			/// <summary>
			/// Uniform Resource Locator
			/// </summary>
			public const string CFSTR_INETURLA = CFSTR_SHELLURL;
			/// <summary>
			/// Uniform Resource Locator (Wide Character)
			/// </summary>
			public const string CFSTR_INETURLW = "UniformResourceLocatorW";
			/// <summary>
			/// Preferred Drop Effect
			/// </summary>
			public const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";
			/// <summary>
			/// Performed Drop Effect
			/// </summary>
			public const string CFSTR_PERFORMEDDROPEFFECT = "Performed DropEffect";
			/// <summary>
			/// Data Pasted
			/// </summary>
			public const string CFSTR_PASTESUCCEEDED = "Paste Succeeded";
			/// <summary>
			/// In Shell Drag Loop
			/// </summary>
			public const string CFSTR_INDRAGLOOP = "InShellDragLoop";
			/// <summary>
			/// Drag Context
			/// </summary>
			public const string CFSTR_DRAGCONTEXT = "DragContext";
			/// <summary>
			/// Mounted Volume
			/// </summary>
			public const string CFSTR_MOUNTEDVOLUME = "MountedVolume";
			/// <summary>
			/// Persisted Data Object
			/// </summary>
			public const string CFSTR_PERSISTEDDATAOBJECT = "PersistedDataObject";
			/// <summary>
			/// Object CLSID
			/// </summary>
			public const string CFSTR_TARGETCLSID = "TargetCLSID";
			/// <summary>
			/// Logical Performed Drop Effect
			/// </summary>
			public const string CFSTR_LOGICALPERFORMEDDROPEFFECT = "Logical Performed DropEffect";
			/// <summary>
			/// Enumerated Shell Items
			/// </summary>
			public const string CFSTR_AUTOPLAY_SHELLIDLISTS = "Autoplay Enumerated IDList Array";
		}

		[Flags]
		public enum FileOpFlags : ushort
		{
			FOF_ZERO = 0,
			FOF_MULTIDESTFILES = 0x0001,
			[Obsolete("Not used.")]
			FOF_CONFIRMMOUSE = 0x0002,
			FOF_SILENT = 0x0004,  // don't create progress/report
			FOF_RENAMEONCOLLISION = 0x0008,
			FOF_NOCONFIRMATION = 0x0010,  // Don't prompt the user.
			FOF_WANTMAPPINGHANDLE = 0x0020,  // Fill in SHFILEOPSTRUCT.hNameMappings
			FOF_ALLOWUNDO = 0x0040,
			FOF_FILESONLY = 0x0080,  // on *.*, do only files
			FOF_SIMPLEPROGRESS = 0x0100,  // means don't show names of files
			FOF_NOCONFIRMMKDIR = 0x0200,  // don't confirm making any needed dirs
			FOF_NOERRORUI = 0x0400,  // don't put up error UI
			FOF_NOCOPYSECURITYATTRIBS = 0x0800,  // dont copy NT file Security Attributes
			FOF_NORECURSION = 0x1000,  // don't recurse into directories.
			FOF_NO_CONNECTED_ELEMENTS = 0x2000,  // don't operate on connected elements.
			FOF_WANTNUKEWARNING = 0x4000,  // during delete operation, warn if nuking instead of recycling (partially overrides FOF_NOCONFIRMATION)
			[Obsolete("Not Used")]
			FOF_NORECURSEREPARSE = 0x8000 // not implemented
		}

		[ComImport]
		[Guid("0000010E-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComVisible(false)]
		public interface IDataObject
		{
			void GetData([In] IntPtr pformatetcIn, [Out] IntPtr pmedium);
			void GetDataHere([In] IntPtr pformatetc, [Out] IntPtr pmedium);
			void QueryGetData([In] IntPtr pformatetc);
			void GetCanonicalFormatEtc([In] IntPtr pformatectIn, [Out] IntPtr pformatetcOut);
			void SetData([In] IntPtr pformatetc, [In] IntPtr pmedium, [In, MarshalAs(UnmanagedType.Bool)] bool fRelease);
			void EnumFormatEtc([In] uint dwDirection, [Out, MarshalAs(UnmanagedType.Interface)] object pEnumFormatEtc);
			void DAdvise([In] IntPtr pformatetc, [In] uint advf, [In] int pAdvSink, out uint pdwConnection);
			void DUnadvise([In] uint dwConnection);
			void EnumDAdvise([Out, MarshalAs(UnmanagedType.Interface)] object ppenumAdvise);
		}

		[ComImport]
		[Guid("DE5BF786-477A-11d2-839D-00C04FD918D0")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComVisible(false)]
		public interface IDragSourceHelper
		{
			void InitializeFromBitmap(
				[In] ref SHDRAGIMAGE pshDrag,
				[In, MarshalAs(UnmanagedType.Interface)] IDataObject pDataObject);

			void InitializeFromWindow([In] IntPtr hWnd, [In] ref POINT point, [In, MarshalAs(UnmanagedType.Interface)] IDataObject pDataObject);
		}

		/// <summary>
		/// Exposes methods that control the drop target UI for dragging operations. To use the shared drag-and-drop UI, 
		/// call methods on this interface from the drop target while processing IDropTarget methods. 
		/// To create a generic IDropTargetHelper instance, use the CLSCTX_INPROC_SERVER class context.
		/// http://msdn.microsoft.com/en-us/library/bb775985(VS.85).aspx
		/// </summary>
		[ComImport]
		[Guid("4657278B-411B-11d2-839A-00C04FD918D0")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComVisible(false)]
		public interface IDropTargetHelper
		{
			/// <summary>
			/// Notifies the drop target helper when the DragEnter method is called for the drop target.
			/// </summary>
			/// <param name="hwndTarget">A handle to the drop target's window. 
			/// This handle can be retrieved from the hwnd member of the DROPTARGET structure.</param>
			/// <param name="pDataObject">A pointer to the data source's .
			/// This is the same data object passed to DragEnter.</param>
			/// <param name="ppt">The current cursor position in screen coordinates. 
			/// pdwEffect from DragEnter gives the cursor state at this position.</param>
			/// <param name="dwEffect">A cursor effect: Value Meaning
			//				DROPEFFECT_NONE 0			Drop target cannot accept the data.
			//				DROPEFFECT_COPY 1			Drop results in a copy. The original data is untouched by the drag source.
			//				DROPEFFECT_MOVE 2			Drag source should remove the data.
			//				DROPEFFECT_LINK 4			Drag source should create a link to the original data.
			//				DROPEFFECT_SCROLL 0x80000000	Indicates that the data has caused the drop target window to scroll, 
			//											or will cause it to scroll if the data is dropped there. 
			//											The drag image will not change, regardless of the value of pdwEffect.
			// </param>
			void DragEnter([In] IntPtr hwndTarget, [In, MarshalAs(UnmanagedType.Interface)] IDataObject pDataObject, [In] ref POINT ppt, [In] uint dwEffect);
			void DragLeave();
			void DragOver([In] ref POINT ppt, [In] uint dwEffect);
			void Drop([In, MarshalAs(UnmanagedType.Interface)] IDataObject pDataObject, [In] ref POINT ppt, [In] uint dwEffect);
			/// <summary>
			/// Shows or hides the drag image.
			/// </summary>
			/// <param name="fShow">Specify whether the drag image should be shown. 
			/// Normally, the drag image is hidden using Show(FALSE) when the source of
			/// the drag operation is a list view, and then shown again at the end of the drag operation.</param>
			void Show([In, MarshalAs(UnmanagedType.Bool)] bool fShow);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SHDRAGIMAGE
		{
			public SIZE sizeDragImage;
			public POINT ptOffset;
			public IntPtr hBmpDragImage;
			public uint crColorKey;
		}

		/// <summary>
		/// Provides parameters and information to the <see cref="SHFileOperation"/> function, which performs file operations.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 1)]
		public struct SHFILEOPSTRUCT
		{
			/// <summary>
			/// Window handle to the dialog box to display information about the status of the file operation.
			/// </summary>
			public IntPtr hwnd;

			/// <summary>
			/// Value that indicates which operation to perform.
			/// <para>
			/// <c>[In]</c> This member can be any one of the <see cref="FileOpFunction"/> dealing with copying, deleting, moving or renaming files.
			/// </para>
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			public FileOpFunction wFunc;

			/// <summary>
			/// Address of a buffer to specify one or more source file names. These names are typically fully qualified, but
			/// can be <c>null</c>-terminated <c>relative</c> names to specify a file or set of files.
			/// </summary>
			public string pFrom;

			/// <summary>
			/// Address of a buffer to contain one or more destination file or directory names. The exact format depends on the
			/// value of the wFunc member.
			/// </summary>
			public string pTo;

			/// <summary>
			/// Flags that control the file operation.
			/// </summary>
			[MarshalAs(UnmanagedType.U2)]
			public FileOpFlags fFlags;

			/// <summary>
			/// Value that receives <c>TRUE</c> if the user aborted any file operations before they were completed, 
			/// or <c>FALSE</c> otherwise. 
			/// <para>This member is always <c>FALSE</c> unless you have specified <see cref="FileOpFlags.FOF_SIMPLEPROGRESS"/>
			/// or <c>FOF_NOCONFIRMATION</c> in the fFlags member. 
			/// </para>
			/// <para>If you have specified <c>FOF_NOCONFIRMATION</c> but not <c>FOF_SIMPLEPROGRESS</c>, fAnyOperationsAborted is 
			/// set to true to indicate that the user cancel the operation even though they were not expecting to be prompted.</para>
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool fAnyOperationsAborted;

			/// <summary>
			/// Handle to a name mapping object containing the old and new names of the renamed files. 
			/// This member is used only if the fFlags member includes the <see cref="FileOpFlags.FOF_WANTMAPPINGHANDLE"/> flag.
			/// </summary>
			public IntPtr hNameMappings;

			/// <summary>
			/// A description of the operation that is displayed to the user on PROGRESSBAR.
			/// </summary>
			public string lpszProgressTitle;
		}

		public enum FileOpFunction : uint
		{
			FO_MOVE = 0x0001,
			FO_COPY = 0x0002,
			FO_DELETE = 0x0003,
			FO_RENAME = 0x0004
		}

		public struct SIZE
		{
			public int cx;
			public int cy;
		}

#pragma warning disable 1591
		public enum Win32Errors
		{
			ERROR_SHARING_VIOLATION = 0x0020,
			ERROR_DIR_NOT_EMPTY = 0x0091
		}
#pragma warning restore 1591
	}
}
