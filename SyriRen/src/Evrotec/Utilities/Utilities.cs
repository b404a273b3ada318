using System;
using System.Collections.Generic;
using System.Text;

using SyriRen.Logging;

using System.IO;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;

using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace SyriRen.Evrotec.Utilities
{
	#region "File System Helpers"

	#region "FileSystemHelpers"
	public class FileSystemHelpers
	{
		
		#region "Private Constructor(s)"
		private FileSystemHelpers()
		{
			// This is a utility class. It is not meant to be instantiated.
		}
		#endregion

		#region "StrongFileDelete"
		/// <summary>
		///  Deletes the specified file in a 'stronger' fashion than File.Delete() can.
		///  Works on readonly files, files that don't exist, ie "doesn't throw".
		/// </summary>
		/// <param name="fileFullName">Fully qualified file name</param>
		public static void StrongFileDelete(string fileFullName)
		{
			try
			{
				File.Delete(fileFullName);
			}
			catch (UnauthorizedAccessException unauthorizedAccessException)
			{
				// Reset attributes and try again...
				if ((File.GetAttributes(fileFullName) & FileAttributes.Directory) != FileAttributes.Directory)
				{
					File.SetAttributes(fileFullName, FileAttributes.Normal);
					File.Delete(fileFullName);
				}
			}
			catch (Exception)
			{
				// All other exceptions, just re-throw.
				throw;
			}
		}
		#endregion

		#region "StrongDirectoryMove"
		/// <summary>
		/// This one moves the filesystem object no matter what. If the destination exists, 
		/// it will overwrite existing files (if desired).
		/// </summary>
		/// <param name="rootSourceDir"></param>
		/// <param name="rootDestDir"></param>
		/// <param name="bOverwrite"></param>
		public static void StrongDirectoryMove(string rootSourceDir, string rootDestDir, bool bOverwrite)
		{
			if (Directory.Exists(rootSourceDir) == false) return;
			if (rootSourceDir == rootDestDir) return;
			if (Directory.Exists(rootDestDir) == false)
			{
				Directory.Move(rootSourceDir, rootDestDir);
				return;
			}
			// Have to be smart, move the existing files that can be moved, and delete the remainder.

			// Source and destination dir exist, source has files in it, hmmmm.
			DirectoryInfo directoryInfo = new DirectoryInfo(rootSourceDir);
			FileInfo[] arrFiles = directoryInfo.GetFiles();
			string fileNameDest;
			foreach (FileInfo file in arrFiles)
			{
				fileNameDest = Path.Combine(rootDestDir, file.Name);

				try
				{
					if (File.Exists(fileNameDest) == false)
					{
						file.MoveTo(fileNameDest);
					}
					else
					{
						if (bOverwrite == true)
						{
							StrongFileDelete(fileNameDest);
							file.MoveTo(fileNameDest);
						}
					}
				}
				catch
				{				
				}
			}
			DirectoryInfo[] arrDirs = directoryInfo.GetDirectories();
			string dirNameDest;
			foreach (DirectoryInfo dir in arrDirs)
			{
				dirNameDest = Path.Combine(rootDestDir, dir.Name);
				if (Directory.Exists(dirNameDest) == false)
				{
					try
					{
						Directory.Move(dir.FullName, dirNameDest);
					}
					catch
					{
					}
				}
				else
				{
					// Let's do a subdirectory.
					StrongDirectoryMove(dir.FullName, dirNameDest, bOverwrite);
				}
			}

			// We've done the best we can, delete the source directory if it still exists.
			if (Directory.Exists(rootSourceDir) == true)
				Directory.Delete(rootSourceDir, true);

			return;
		}
		#endregion

		#region "SanitizeStringForUseInFileName"
		public static string SanitizeStringForUseInFileName(string proposedString)
		{
			if (string.IsNullOrEmpty(proposedString) == true) return string.Empty;
			string sanitizedString = proposedString;

			char[] invalidCharArray = Path.GetInvalidFileNameChars();

			int pos = sanitizedString.IndexOfAny(invalidCharArray);
			while (pos >= 0)
			{
				sanitizedString = sanitizedString.Remove(pos, 1);
				pos = sanitizedString.IndexOfAny(invalidCharArray, pos);
			}

			return sanitizedString;
		}
		#endregion

		#region "IsDirectoryEmpty"
		/// <summary>
		/// Determines if a directory is empty.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to check for file emptiness.
		/// This version does not recuse into sub-directories.
		/// </param>
		/// <returns>A boolean result. If no files were found, true is returned. This version
		/// does not recuse into sub-directories.</returns>
		public static bool IsDirectoryEmpty(DirectoryInfo directoryInfo)
		{
			return IsDirectoryEmpty(directoryInfo.FullName);
		}

		/// <summary>
		/// Determines if a directory is empty.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// If the directory does not exist, true is returned. This version
		/// does not recuse into sub-directories.</param>
		/// <returns>A boolean result. If no files were found, true is returned. If the directory 
		/// doesn't exist (i.e. path not found), true is returned. This version
		/// does not recuse into sub-directories.</returns>
		public static bool IsDirectoryEmpty(string directoryName)
		{
			if (Directory.Exists(directoryName) == true)
			{
				// Win32.
				string searchPattern = Path.Combine(directoryName, "*");
				SyriRen.Interop.Kernel32.WIN32_FIND_DATA findData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
				IntPtr findHandle = SyriRen.Interop.Kernel32.FindFirstFile(searchPattern, findData);
				if (findHandle == SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
				{
					int lastWin32Error = Marshal.GetLastWin32Error();
					if (lastWin32Error == 2)	// ERROR_FILE_NOT_FOUND
					{
						return true;
					}

					// Some other error...
					return false;
				}

				// Search everything except the "." and ".." meta-directories.
				do
				{
					if (findData.cFileName != "." && findData.cFileName != "..")
					{
						// There's something here, so we are done.
						SyriRen.Interop.Kernel32.FindClose(findHandle);
						findHandle = IntPtr.Zero;
						return false;
					}
				}
				while (SyriRen.Interop.Kernel32.FindNextFile(findHandle, findData));

				SyriRen.Interop.Kernel32.FindClose(findHandle);
				findHandle = IntPtr.Zero;
				return true;
			}
			return true;
		}
		#endregion

		#region "AtLeastOneFileExists"

		/// <summary>
		/// Determines if any files are present in a certain directory.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>A boolean result. If no files were found, or the directory doesn't exist (i.e. path not found),
		/// false is returned.</returns>
		public static bool AtLeastOneFileExists(DirectoryInfo directoryInfo, bool recursive)
		{
			return AtLeastOneFileExists(directoryInfo.FullName, "*", recursive);
		}

		/// <summary>
		/// Determines if any files are present in a certain directory.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>A boolean result. If no files were found, or the directory doesn't exist (i.e. path not found),
		/// false is returned.</returns>
		public static bool AtLeastOneFileExists(DirectoryInfo directoryInfo, string fileSearchPattern, bool recursive)
		{
			return AtLeastOneFileExists(directoryInfo.FullName, fileSearchPattern, recursive);
		}

		/// <summary>
		/// Determines if any files are present in a certain directory.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// If the directory doesn't exist, false is returned.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>A boolean result. If no files were found, or the directory doesn't exist (i.e. path not found),
		/// false is returned.</returns>
		public static bool AtLeastOneFileExists(string directoryName, bool recursive)
		{
			return AtLeastOneFileExists(directoryName, "*", recursive);
		}

		/// <summary>
		/// Determines if any files are present in a certain directory.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// If the directory doesn't exist, false is returned.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>A boolean result. If no files were found, or the directory doesn't exist (i.e. path not found),
		/// false is returned.</returns>
		public static bool AtLeastOneFileExists(string directoryName, string fileSearchPattern, bool recursive)
		{
			bool fileFound = false;

			// Well looping through the directories takes a while (more than using the System.IO.Directory classes)
			// we can check the entire directory at once for any files (recursive version of the record query)
			// to provide a quick shortcut out.
			if (Directory.Exists(directoryName) == true)
			{
				// Win32.
				string searchPattern = Path.Combine(directoryName, fileSearchPattern);
				SyriRen.Interop.Kernel32.WIN32_FIND_DATA findData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
				IntPtr findHandle = SyriRen.Interop.Kernel32.FindFirstFile(searchPattern, findData);
				if (findHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
				{
					bool done = false;
					do
					{
						if ((findData.dwFileAttributes & (uint)FileAttributes.Directory) != (uint)FileAttributes.Directory)
						{
							fileFound = true;
						}

						done = fileFound;
						if (done == false)
							done = !SyriRen.Interop.Kernel32.FindNextFile(findHandle, findData);
					}
					while (done == false);

					SyriRen.Interop.Kernel32.FindClose(findHandle);	// Clean up
					findHandle = IntPtr.Zero;
				}

				// Did we find a file?
				if (recursive == true && fileFound == false)
				{
					// Nope, keep looking.
					searchPattern = Path.Combine(directoryName, "*");
					SyriRen.Interop.Kernel32.WIN32_FIND_DATA findFileData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
					IntPtr findFileHandle = SyriRen.Interop.Kernel32.FindFirstFileEx(searchPattern, SyriRen.Interop.Kernel32.FINDEX_INFO_LEVELS.FindExInfoStandard, findFileData, SyriRen.Interop.Kernel32.FINDEX_SEARCH_OPS.FindExSearchLimitToDirectories, IntPtr.Zero, 0);
					if (findFileHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
					{
						bool done = false;
						do
						{
							if ((findFileData.dwFileAttributes & (uint)FileAttributes.Directory) == (uint)FileAttributes.Directory)
							{
								if (recursive == true)
								{
									if (findFileData.cFileName != "." && findFileData.cFileName != "..")
									{
										fileFound = AtLeastOneFileExists(Path.Combine(directoryName, findFileData.cFileName), fileSearchPattern, recursive);
									}
								}
							}

							done = fileFound;
							if (done == false)
								done = !SyriRen.Interop.Kernel32.FindNextFile(findFileHandle, findFileData);
						}
						while (done == false);

						SyriRen.Interop.Kernel32.FindClose(findFileHandle);	// Clean up
						findFileHandle = IntPtr.Zero;
					}
				}
			}
			return fileFound;
		}
		#endregion

		#region "GetFileCountForDirectory"
		/// <summary>
		/// Gets the file count for a directory.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of files as an int. No directory entries are included.</returns>
		public static int GetFileCountForDirectory(DirectoryInfo directoryInfo, bool recursive)
		{
			return GetFileCountForDirectory(directoryInfo.FullName, "*", recursive);
		}

		/// <summary>
		/// Gets the file count for a directory.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of files as an int. No directory entries are included.</returns>
		public static int GetFileCountForDirectory(DirectoryInfo directoryInfo, string fileSearchPattern, bool recursive)
		{
			return GetFileCountForDirectory(directoryInfo.FullName, fileSearchPattern, recursive);
		}

		/// <summary>
		/// Gets the file count for a directory.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of files as an int. No directory entries are included.</returns>
		public static int GetFileCountForDirectory(string directoryName, bool recursive)
		{
			return GetFileCountForDirectory(directoryName, "*", recursive);
		}

		/// <summary>
		/// Gets the file count for a directory.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of files as an int. No directory entries are included.</returns>
		public static int GetFileCountForDirectory(string directoryName, string fileSearchPattern, bool recursive)
		{
			int fileCount = 0;

			// Well looping through the directories takes a while (more than using the System.IO.Directory classes)
			// we can check the entire directory at once for any files (recursive version of the record query)
			// to provide a quick shortcut out.
			if (Directory.Exists(directoryName) == true)
			{
				// Count the files in the current directory.
				string searchPattern = Path.Combine(directoryName, fileSearchPattern);
				SyriRen.Interop.Kernel32.WIN32_FIND_DATA findData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
				IntPtr findHandle = SyriRen.Interop.Kernel32.FindFirstFile(searchPattern, findData);
				if (findHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
				{
					do
					{
						if ((findData.dwFileAttributes & (uint)FileAttributes.Directory) != (uint)FileAttributes.Directory)
						{
							fileCount++;
						}
					}
					while (SyriRen.Interop.Kernel32.FindNextFile(findHandle, findData));

					SyriRen.Interop.Kernel32.FindClose(findHandle);	// Clean up
					findHandle = IntPtr.Zero;
				}

				// Count the files in the subdirectories.
				if (recursive == true)
				{
					searchPattern = Path.Combine(directoryName, "*");
					SyriRen.Interop.Kernel32.WIN32_FIND_DATA findFileData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
					IntPtr findFileHandle = SyriRen.Interop.Kernel32.FindFirstFileEx(searchPattern, SyriRen.Interop.Kernel32.FINDEX_INFO_LEVELS.FindExInfoStandard, findFileData, SyriRen.Interop.Kernel32.FINDEX_SEARCH_OPS.FindExSearchLimitToDirectories, IntPtr.Zero, 0);
					if (findFileHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
					{
						do
						{
							if ((findFileData.dwFileAttributes & (uint)FileAttributes.Directory) == (uint)FileAttributes.Directory)
							{
								if (recursive == true)
								{
									if (findFileData.cFileName != "." && findFileData.cFileName != "..")
									{
										fileCount += (int)GetFileCountForDirectory(Path.Combine(directoryName, findFileData.cFileName), fileSearchPattern, recursive);
									}
								}
							}
						}
						while (SyriRen.Interop.Kernel32.FindNextFile(findFileHandle, findFileData));

						SyriRen.Interop.Kernel32.FindClose(findFileHandle);	// Clean up
						findFileHandle = IntPtr.Zero;
					}
				}
			}
			return fileCount;
		}
		#endregion

		#region "GetFileSizeBytesForDirectory"
		/// <summary>
		/// Gets the file size for a directory, recursively if desired.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of bytes as a long. No directory entries are included.</returns>
		public static long GetFileSizeBytesForDirectory(DirectoryInfo directoryInfo, bool recursive)
		{
			return GetFileSizeBytesForDirectory(directoryInfo.FullName, "*", recursive);
		}

		/// <summary>
		/// Gets the file size for a directory, recursively if desired.
		/// </summary>
		/// <param name="directoryInfo">A DirectoryInfo object to search for files in.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of bytes as a long. No directory entries are included.</returns>
		public static long GetFileSizeBytesForDirectory(DirectoryInfo directoryInfo, string fileSearchPattern, bool recursive)
		{
			return GetFileSizeBytesForDirectory(directoryInfo.FullName, fileSearchPattern, recursive);
		}

		/// <summary>
		/// Gets the file size for a directory, recursively if desired.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// </param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of bytes as a long. No directory entries are included.</returns>
		public static long GetFileSizeBytesForDirectory(string directoryName, bool recursive)
		{
			return GetFileSizeBytesForDirectory(directoryName, "*", recursive);
		}

		/// <summary>
		/// Gets the file size for a directory, recursively if desired.
		/// </summary>
		/// <param name="directoryName">The fully qualified path of a directory to search for files in.
		/// </param>
		/// <param name="fileSearchPattern">The search string used to select only certain files.</param>
		/// <param name="recursive">Indicates whether to recurse into subdirectories or not.
		/// </param>
		/// <returns>The number of bytes as a long. No directory entries are included.</returns>
		public static long GetFileSizeBytesForDirectory(string directoryName, string fileSearchPattern, bool recursive)
		{
			long fileSizeBytes = 0;

			// Well looping through the directories takes a while (more than using the System.IO.Directory classes)
			// we can check the entire directory at once for any files (recursive version of the record query)
			// to provide a quick shortcut out.
			if (Directory.Exists(directoryName) == true)
			{
				// Calculate the sum of the file sizes in the current directory.
				string searchPattern = Path.Combine(directoryName, fileSearchPattern);
				SyriRen.Interop.Kernel32.WIN32_FIND_DATA findData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
				IntPtr findHandle = SyriRen.Interop.Kernel32.FindFirstFile(searchPattern, findData);
				if (findHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
				{
					do
					{
						if ((findData.dwFileAttributes & (uint)FileAttributes.Directory) != (uint)FileAttributes.Directory)
						{
							fileSizeBytes += (((long)findData.nFileSizeHigh) << 32) | (long)(uint)findData.nFileSizeLow;
						}
					}
					while (SyriRen.Interop.Kernel32.FindNextFile(findHandle, findData));

					SyriRen.Interop.Kernel32.FindClose(findHandle);	// Clean up
					findHandle = IntPtr.Zero;
				}

				// Calculate the sum of the file sizes in the subdirectories.
				if (recursive == true)
				{
					searchPattern = Path.Combine(directoryName, "*");
					SyriRen.Interop.Kernel32.WIN32_FIND_DATA findFileData = new SyriRen.Interop.Kernel32.WIN32_FIND_DATA();
					IntPtr findFileHandle = SyriRen.Interop.Kernel32.FindFirstFileEx(searchPattern, SyriRen.Interop.Kernel32.FINDEX_INFO_LEVELS.FindExInfoStandard, findFileData, SyriRen.Interop.Kernel32.FINDEX_SEARCH_OPS.FindExSearchLimitToDirectories, IntPtr.Zero, 0);
					if (findFileHandle != SyriRen.Interop.Kernel32.INVALID_HANDLE_VALUE)
					{
						do
						{
							if ((findFileData.dwFileAttributes & (uint)FileAttributes.Directory) == (uint)FileAttributes.Directory)
							{
								if (recursive == true)
								{
									if (findFileData.cFileName != "." && findFileData.cFileName != "..")
									{
										fileSizeBytes += GetFileSizeBytesForDirectory(Path.Combine(directoryName, findFileData.cFileName), fileSearchPattern, recursive);
									}
								}
							}
						}
						while (SyriRen.Interop.Kernel32.FindNextFile(findFileHandle, findFileData));

						SyriRen.Interop.Kernel32.FindClose(findFileHandle);	// Clean up
						findFileHandle = IntPtr.Zero;
					}
				}
			}
			return fileSizeBytes;
		}
		#endregion

	}

	#endregion

	public class DirectoryInfoFullNameComparer : IComparer<DirectoryInfo>
	{
		private StringComparison m_comparisonType = StringComparison.OrdinalIgnoreCase;

		public DirectoryInfoFullNameComparer(StringComparison comparisonType)
		{
			m_comparisonType = comparisonType;
		}

		#region "Public Methods"
		public int Compare(DirectoryInfo x, DirectoryInfo y)
		{
			return (string.Compare(x.FullName, y.FullName, m_comparisonType));
		}
		#endregion

	}

	public class DirectoryInfoNameComparer : IComparer<DirectoryInfo>
	{
		private StringComparison m_comparisonType = StringComparison.OrdinalIgnoreCase;

		public DirectoryInfoNameComparer(StringComparison comparisonType)
		{
			m_comparisonType = comparisonType;
		}

		#region "Public Methods"
		public int Compare(DirectoryInfo x, DirectoryInfo y)
		{
			return (string.Compare(x.Name, y.Name, m_comparisonType));
		}
		#endregion

	}

	public class FileInfoFullNameComparer : IComparer<FileInfo>
	{
		private StringComparison m_comparisonType = StringComparison.OrdinalIgnoreCase;

		public FileInfoFullNameComparer(StringComparison comparisonType)
		{
			m_comparisonType = comparisonType;
		}

		#region "Public Methods"
		public int Compare(FileInfo x, FileInfo y)
		{
			return(string.Compare(x.FullName, y.FullName, m_comparisonType));
		}
		#endregion
	}

	public class FileInfoNameComparer : IComparer<FileInfo>
	{
		private StringComparison m_comparisonType = StringComparison.OrdinalIgnoreCase;

		public FileInfoNameComparer(StringComparison comparisonType)
		{
			m_comparisonType = comparisonType;
		}

		#region "Public Methods"
		public int Compare(FileInfo x, FileInfo y)
		{
			return (string.Compare(x.Name, y.Name, m_comparisonType));
		}
		#endregion
	}

	public class DriveInfoAvailableFreeSpaceComparer : IComparer<DriveInfo>
	{
		private bool m_ascending = false;

		public DriveInfoAvailableFreeSpaceComparer(bool ascending)
		{
			m_ascending = ascending;
		}

		#region "Public Methods"
		public int Compare(DriveInfo x, DriveInfo y)
		{
			long retVal = 0;

			retVal = x.AvailableFreeSpace - y.AvailableFreeSpace;
			if (retVal == 0)
				return 0;

			if (m_ascending == false)
				retVal = retVal * (-1);

			if (retVal < 0)
				return (-1);
			return (1);
		}
		#endregion
	}

	#endregion

	#region "InteropHelpers"
	internal class InteropHelpers
	{
		#region "Public Static Methods"
		public static object RawDataToObject(SyriRen.Logging.ILog log, ref byte[] rawData, Type overlayType)
		{
			if (rawData == null || overlayType == null)
				return null;

			object overlayObject = null;
			GCHandle gcHandlePinned = GCHandle.Alloc(rawData, GCHandleType.Pinned);
			try
			{
				IntPtr sendptr = gcHandlePinned.AddrOfPinnedObject();
				overlayObject = Marshal.PtrToStructure(sendptr, overlayType);
			}
			catch (Exception exception)
			{
				if (log != null)
				{
					log.Write(LogLevel.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, exception occured trying to convert to {1}: {2}", MethodInfo.GetCurrentMethod().Name, overlayType.FullName, exception));
				}
			}
			finally
			{
				gcHandlePinned.Free();
			}
			return overlayObject;
		}
		#endregion

		#region "Public Constructor(s)"
		/// <summary>
		/// This is a utility class. It is not meant to be instantiated.
		/// </summary>
		public InteropHelpers()
		{
		}
		#endregion
	}
	#endregion

	#region "PrintImage"
	/// <summary>
	/// PrintImage
	///
	/// </summary>
	internal class PrintImage
	{
		#region PrintCurrentImageWorker
		/// <summary>
		/// PrintCurrentImageWorker
		///
		/// </summary>
		private class PrintCurrentImageWorker
		{
			#region "Class private vars"
			private System.Drawing.Printing.PrinterSettings m_printerSettings;
			private System.Drawing.Bitmap m_bitmapToPrint;

			#endregion

			#region Constructor(s)
			public PrintCurrentImageWorker(System.Drawing.Printing.PrinterSettings printerSettings, System.Drawing.Bitmap bitmapToPrint)
			{
				m_printerSettings = printerSettings;
				m_bitmapToPrint = (Bitmap)bitmapToPrint.Clone();	// Save a local copy.
			}
			#endregion

			#region "Public Methods"
			#region "PromptToPrintImage_NewThread"
			public void PromptToPrintImage_NewThread()
			{
				try
				{
					using (System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument())
					{

						printDocument.PrinterSettings = m_printerSettings;
						printDocument.DocumentName = "SyriRen Video Frame";
						printDocument.OriginAtMargins = true;

						printDocument.PrintPage +=
							new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
						printDocument.EndPrint +=
							new System.Drawing.Printing.PrintEventHandler(this.OnEndPrint);

						// Print must be called from same thread as the creation of the graphics object!
						printDocument.Print();

						printDocument.PrintPage -=
							new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
						printDocument.EndPrint -=
							new System.Drawing.Printing.PrintEventHandler(this.OnEndPrint);
					}//END using system drawing

				}
				catch (System.Exception exc)
				{
					G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Exception in PromptToPrintImage_NewThread, {0}", exc), false);
					G.MainForm.ShowModalMessageBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Print Current Frame operation failed: {0}", exc.Message));
				}
				finally
				{
					// There may be other places to put this, but this should suffice now
					m_bitmapToPrint.Dispose();
				}
			}
			#endregion
			#endregion

			#region "Private methods"
			#region "OnPrintPage"
			private void OnPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
			{
				// Draw the image onto the printer graphics context, unscaled, e.g. full size.
				ev.Graphics.DrawImageUnscaled(m_bitmapToPrint, new Point(0, 0));

				ev.HasMorePages = false;
				ev.Cancel = false;
			}
			#endregion

			#region "OnEndPrint"
			private void OnEndPrint(object sender, System.Drawing.Printing.PrintEventArgs ev)
			{
				ev.Cancel = false;
			}
			#endregion

			#endregion
		} 
		#endregion


		#region "Public Static Methods"
		#region "PromptToPrintImage"
		public static void PromptToPrintImage(Control dialogOwner, Bitmap bitmap)
		{
			System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
			
			// Set up options for our dialog window.
			PrintDialog printDialog = new PrintDialog();
			printDialog.PrinterSettings = printerSettings;
			DialogResult dialogResult = printDialog.ShowDialog(dialogOwner);

			// Print the images if requested
			if (dialogResult != DialogResult.Cancel)
			{
				// Send a new thread to complete the printing later
				PrintCurrentImageWorker printCurrentImageWorker = new PrintCurrentImageWorker(printerSettings, bitmap);
				System.Threading.Thread promptBackgroundThread = new System.Threading.Thread(new System.Threading.ThreadStart(printCurrentImageWorker.PromptToPrintImage_NewThread));
				promptBackgroundThread.IsBackground = true;
				promptBackgroundThread.Name = "PromptToPrintImage_NewThread";
				lock (G.Lock_ThreadCreation)
				{
					promptBackgroundThread.Start();
				}
			}//END if dialog result was OK
		}
		#endregion
		#endregion

		#region "Private Constructor(s)"
		private PrintImage()
		{
			// This is a utility class. It is not meant to be instantiated.
		} 
		#endregion
	}//END class PrintImage
#endregion

	#region "RegistryHelpers"
	public class RegistryHelpers
	{
		#region "Private Constants"
		private const string _registryXmlFileNamespaceUri = "urn:syriren.com:registry";
		private const string _registryXmlFileNamespacePrefix = "r";

		private const string _registryXmlRootElementLocalName = "Registry";
		private const string _registryXmlKeyElementLocalName = "Key";
		private const string _registryXmlValueElementLocalName = "Value";
		#endregion

		#region "Private Constructor(s)"
		private RegistryHelpers()
		{
		}
		#endregion

		#region "Public Static Functions"
		#region "SaveRegistryBranchAsXml"
		public static XmlDocument SaveRegistryBranchAsXml(Microsoft.Win32.RegistryKey parentKey, string registryKeyPath)
		{
			using (Microsoft.Win32.RegistryKey registryKey = parentKey.OpenSubKey(
				registryKeyPath,
				Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree,
				System.Security.AccessControl.RegistryRights.ExecuteKey))
			{
				if (registryKey == null)
					return null;
				return (SaveRegistryBranchAsXml(registryKey));
			}
		}

		public static XmlDocument SaveRegistryBranchAsXml(Microsoft.Win32.RegistryKey registryKey)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.PreserveWhitespace = true;	// format? not able to make this set correctly unfortunately

			// Insert the <?xml..?> declaration.
			System.Xml.XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration(
				"1.0",
				"utf-8",
				null);

			// Insert the top element with our namespace-qualified name, and add the version attribute.
			System.Xml.XmlElement rootElement = xmlDocument.CreateElement(
				_registryXmlFileNamespacePrefix,
				_registryXmlRootElementLocalName,
				_registryXmlFileNamespaceUri);
			rootElement.SetAttribute("version", "1.0");
			xmlDocument.InsertBefore(xmlDeclaration, xmlDocument.DocumentElement);
			xmlDocument.AppendChild(rootElement);
			
			// Note: the registryKey must have already been opened for reading in order to include
			// the Name property correctly, e.g. the whole path of the key branch. And the permissions
			// have to be correct as well or exceptions are thrown. (See function parameters.)
			AddKeyToRegistryXmlDocument(xmlDocument, rootElement, registryKey, registryKey.Name);

			return (xmlDocument);
		}

		private static void AddKeyToRegistryXmlDocument(XmlDocument document, XmlElement parentElement, Microsoft.Win32.RegistryKey key, string keyName)
		{
			// Create the new key in the XML file and add its attributes.
			System.Xml.XmlElement keyElement = document.CreateElement(
				_registryXmlFileNamespacePrefix,
				_registryXmlKeyElementLocalName,
				_registryXmlFileNamespaceUri);
			keyElement.SetAttribute("name", keyName);

			// Adding the key element to the parent (root if this is the "root" level).
			parentElement.AppendChild(keyElement);

			// Now add the key values.
			AddKeyValuesToRegistryXmlDocument(document, keyElement, key);

			// Now recursively add the child keys.
			AddSubKeysToRegistryXmlDocument(document, keyElement, key);
		}

		private static void AddSubKeysToRegistryXmlDocument(XmlDocument document, XmlElement parentElement, Microsoft.Win32.RegistryKey key)
		{
			try
			{
				foreach (string subKeyName in key.GetSubKeyNames())
				{
					try
					{
						// Note the sub-key name. We have to reopen the key in this instance
						// to get its path appended in the Name property.
						using (Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(subKeyName,
																Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree,
																System.Security.AccessControl.RegistryRights.ExecuteKey))
						{
							AddKeyToRegistryXmlDocument(document, parentElement, subKey, subKeyName);
						}
					}
					catch (Exception exception)
					{
						// Probably a permissions issue.
						G.EvrotecEventLog.Write(LogLevel.Error,
							string.Format(System.Globalization.CultureInfo.InvariantCulture,
							"Unexpected exception in {0}.{1} adding sub-key '{2}\\{3}':\r\n{4}",
							MethodBase.GetCurrentMethod().DeclaringType.FullName,
							MethodBase.GetCurrentMethod().Name,
							key.Name,
							subKeyName,
							exception));
					}
				}//END foreach sub-key in list of sub-keys
			}
			catch (Exception exception)
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"Unexpected exception in {0}.{1} adding sub-keys of {2}: {3}",
					MethodBase.GetCurrentMethod().DeclaringType.FullName,
					MethodBase.GetCurrentMethod().Name,
					key.Name,
					exception));
			}
		}

		private static void AddKeyValuesToRegistryXmlDocument(XmlDocument document, XmlElement keyElement, Microsoft.Win32.RegistryKey key)
		{
			try
			{
				XmlElement valueElement;
				Microsoft.Win32.RegistryValueKind valueKind;
				byte[] valueData;
				string valueString;
				string[] valueArray;
				System.Text.StringBuilder sb;
				string defaultValueString;

				foreach (string valueName in key.GetValueNames())
				{
					try
					{
						// Create the new key value element andw attributes.
						valueElement = document.CreateElement(
							_registryXmlFileNamespacePrefix,
							_registryXmlValueElementLocalName,
							_registryXmlFileNamespaceUri);
						valueElement.SetAttribute("name", valueName);

						// Add it to the parent key element.
						keyElement.AppendChild(valueElement);

						// Set the type attribute
						valueKind = key.GetValueKind(valueName);
						valueElement.SetAttribute("type", valueKind.ToString());

						// Depending on what kind of data the value holds, get it in
						// the proper format.
						switch (valueKind)
						{
							case Microsoft.Win32.RegistryValueKind.Binary:
								valueData = (byte[])key.GetValue(valueName);
								valueElement.SetAttribute("value", G.ConvertToBinHex(valueData));
								break;

							case Microsoft.Win32.RegistryValueKind.ExpandString:
								valueString = (string)key.GetValue(
									valueName,
									null,
									Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
								valueElement.SetAttribute("value", valueString);
								break;

							case Microsoft.Win32.RegistryValueKind.MultiString:
								valueArray = (string[])key.GetValue(valueName);
								sb = new System.Text.StringBuilder();
								if (valueArray != null)
								{
									valueElement.SetAttribute("valueCount", valueArray.GetLength(0).ToString(System.Globalization.CultureInfo.InvariantCulture));
									foreach (string element in valueArray)
									{
										if (sb.Length > 0)
											sb.Append(",");
										sb.Append(element);
									}
								}
								valueElement.SetAttribute("value", sb.ToString());
								break;

							default:
								// Just a string, DWORD, or unknown value. We will try to coerce it into
								// a string if possible.
								defaultValueString = key.GetValue(valueName).ToString();
								valueElement.SetAttribute("value", defaultValueString);
								break;
						}//END switch valueKind
					}
					catch (Exception exception)
					{
						// Probably a permissions issue.
						G.EvrotecEventLog.Write(LogLevel.Error,
							string.Format(System.Globalization.CultureInfo.InvariantCulture,
							"Unexpected exception in {0}.{1} reading value '{2}' in '{3}':\r\n{4}",
							MethodBase.GetCurrentMethod().DeclaringType.FullName,
							MethodBase.GetCurrentMethod().Name,
							valueName,
							key.Name,
							exception));
					}
				}//END foreach value name in this key
			}
			catch (Exception exception)
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"Unexpected exception in {0}.{1}: {2}",
					MethodBase.GetCurrentMethod().DeclaringType.FullName,
					MethodBase.GetCurrentMethod().Name,
					exception));
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
