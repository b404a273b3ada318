/*
 * Stand-in for the Windows Media Format SDK (wmvcore.dll) metadata editor and synchronous reader,
 * as declared by the SDK's managed interop (WMFSDKFunctions, IWMMetadataEditor, IWMHeaderInfo3,
 * IWMSyncReader...). Only the members the program calls. They read and write the attributes kept
 * inside the recorded segment files (see stubs/DxCam/SegmentFile.cs); a file that can't be opened
 * gives a COMException, as the SDK does.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using SyriRen.Evrotec.Interop;

namespace SyriRen.WindowsMedia.Common
{
    public enum WMT_ATTR_DATATYPE
    {
        WMT_TYPE_DWORD = 0,
        WMT_TYPE_STRING = 1,
        WMT_TYPE_BINARY = 2,
        WMT_TYPE_BOOL = 3,
        WMT_TYPE_QWORD = 4,
        WMT_TYPE_WORD = 5,
        WMT_TYPE_GUID = 6,
    }

    public enum WMT_RIGHTS : uint
    {
        WMT_RIGHT_NO_DRM = 0,
    }

    [Flags]
    public enum DesiredAccess : uint
    {
        GENERIC_READ = 0x80000000,
        GENERIC_WRITE = 0x40000000,
    }

    [Flags]
    public enum ShareMode : uint
    {
        FILE_SHARE_NONE = 0,
        FILE_SHARE_READ = 1,
    }

    public enum WM_PICTURE_TYPE : byte
    {
        NotListed = 0,
    }

    public class WM_PICTURE
    {
        public string MIMEType;
        public WM_PICTURE_TYPE pictureType;
        public string description;
        public uint dataLen;
        public byte[] data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class WM_MEDIA_TYPE
    {
        public Guid majortype;
        public Guid subtype;
        [MarshalAs(UnmanagedType.Bool)] public bool bFixedSizeSamples;
        [MarshalAs(UnmanagedType.Bool)] public bool bTemporalCompression;
        public uint lSampleSize;
        public Guid formattype;
        public IntPtr pUnk;
        public uint cbFormat;
        public IntPtr pbFormat;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WMRECT
    {
        public int left, top, right, bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class WMVIDEOINFOHEADER
    {
        public WMRECT rcSource;
        public WMRECT rcTarget;
        public uint dwBitRate;
        public uint dwBitErrorRate;
        public long AvgTimePerFrame;
        public BITMAPINFOHEADER bmiHeader;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class WAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
    }

    public interface IWMMetadataEditor
    {
        void Open(string pwszFilename);
        void Close();
        void Flush();
    }

    public interface IWMMetadataEditor2 : IWMMetadataEditor
    {
        void OpenEx(string pwszFilename, uint dwDesiredAccess, uint dwShareMode);
    }

    public interface IWMHeaderInfo3
    {
        void GetAttributeIndices(ushort wStreamNum, string pwszName, ref ushort pwLangIndex, ushort[] pwIndices, ref ushort pwCount);
        void GetAttributeByIndexEx(ushort wStreamNum, ushort wIndex, StringBuilder pwszName, ref ushort pwNameLen, out WMT_ATTR_DATATYPE pType, out ushort pwLangIndex, byte[] pValue, ref uint pdwDataLength);
        void ModifyAttribute(ushort wStreamNum, ushort wIndex, WMT_ATTR_DATATYPE Type, ushort wLangIndex, byte[] pValue, uint dwLength);
        void AddAttribute(ushort wStreamNum, string pszName, out ushort pwIndex, WMT_ATTR_DATATYPE Type, ushort wLangIndex, byte[] pValue, uint dwLength);
        void DeleteAttribute(ushort wStreamNum, ushort wIndex);
    }

    public interface IWMOutputMediaProps
    {
        void GetMediaType(IntPtr pType, ref uint pcbType);
    }

    public interface IWMSyncReader
    {
        void Open(string pwszFilename);
        void Close();
        void GetOutputCount(out uint pcOutputs);
        void GetOutputProps(uint dwOutputNum, out IWMOutputMediaProps ppOutput);
    }

    public static class WMFSDKFunctions
    {
        public static IWMMetadataEditor CreateEditor()
        {
            return new SegmentMetadataEditor();
        }

        /// <summary>
        /// dwRights is ignored in this stub, so every file opens the same way; the SDK's
        /// WMCreateSyncReader uses it to request rights for reading DRM-protected content.
        /// </summary>
        public static IWMSyncReader CreateSyncReader(WMT_RIGHTS dwRights)
        {
            return new SegmentSyncReader();
        }

        internal const int NS_E_FILE_OPEN_FAILED = unchecked((int)0xC00D001D);
        internal const int ASF_E_NOTFOUND = unchecked((int)0xC00D07F0);

        internal static SegmentFile OpenSegment(string path)
        {
            try
            {
                return SegmentFile.Open(path);
            }
            catch (Exception e)
            {
                throw new COMException(e.Message, NS_E_FILE_OPEN_FAILED);
            }
        }
    }

    /// <summary>
    /// The header attributes of one open segment file. WM/Picture is kept in the file as
    /// mime, type, description, data, and handed out in the SDK's WM_PICTURE layout, whose
    /// pointers point into the caller's buffer.
    /// </summary>
    internal sealed class SegmentMetadataEditor : IWMMetadataEditor2, IWMHeaderInfo3
    {
        private SegmentFile m_file;
        private bool m_writable;

        public void Open(string pwszFilename)
        {
            OpenEx(pwszFilename, (uint)DesiredAccess.GENERIC_READ, (uint)ShareMode.FILE_SHARE_READ);
        }

        public void OpenEx(string pwszFilename, uint dwDesiredAccess, uint dwShareMode)
        {
            // dwShareMode is ignored here; the SDK opens the file with that sharing mode.
            m_file = WMFSDKFunctions.OpenSegment(pwszFilename);
            m_writable = (dwDesiredAccess & (uint)DesiredAccess.GENERIC_WRITE) != 0;
            if (m_writable && (System.IO.File.GetAttributes(pwszFilename) & System.IO.FileAttributes.ReadOnly) != 0)
            {
                m_file = null;
                throw new COMException("The file is read-only: " + pwszFilename, WMFSDKFunctions.NS_E_FILE_OPEN_FAILED);
            }
        }

        public void Close()
        {
            m_file = null;
        }

        public void Flush()
        {
            if (m_file == null) throw new COMException("No file is open.", WMFSDKFunctions.NS_E_FILE_OPEN_FAILED);
            if (!m_writable) return;
            try
            {
                m_file.SaveTrailer();
            }
            catch (Exception e)
            {
                throw new COMException(e.Message, WMFSDKFunctions.NS_E_FILE_OPEN_FAILED);
            }
        }

        private SegmentFile.Attribute At(ushort wIndex)
        {
            if (m_file == null || wIndex >= m_file.Attributes.Count) throw new COMException("No such attribute.", WMFSDKFunctions.ASF_E_NOTFOUND);
            return m_file.Attributes[wIndex];
        }

        public void GetAttributeIndices(ushort wStreamNum, string pwszName, ref ushort pwLangIndex, ushort[] pwIndices, ref ushort pwCount)
        {
            ushort n = 0;
            for (int i = 0; m_file != null && i < m_file.Attributes.Count; i++)
            {
                if (m_file.Attributes[i].Stream == wStreamNum && m_file.Attributes[i].Name == pwszName)
                {
                    if (pwIndices != null && n < pwIndices.Length) pwIndices[n] = (ushort)i;
                    n++;
                }
            }
            pwCount = n;
        }

        public void GetAttributeByIndexEx(ushort wStreamNum, ushort wIndex, StringBuilder pwszName, ref ushort pwNameLen, out WMT_ATTR_DATATYPE pType, out ushort pwLangIndex, byte[] pValue, ref uint pdwDataLength)
        {
            SegmentFile.Attribute a = At(wIndex);
            pType = (WMT_ATTR_DATATYPE)a.Type;
            // The language index is always 0 here, since the stub keeps no language per attribute,
            // and ModifyAttribute and AddAttribute drop wLangIndex; the SDK stores and reports
            // each attribute's language.
            pwLangIndex = 0;
            pwNameLen = (ushort)(a.Name.Length + 1);
            if (pwszName != null)
            {
                pwszName.Length = 0;
                pwszName.Append(a.Name);
            }
            bool picture = a.Name == "WM/Picture";
            uint length = picture ? PictureLayoutLength(a.Value) : (uint)a.Value.Length;
            if (pValue == null)
            {
                pdwDataLength = length;
                return;
            }
            if (picture)
            {
                WritePictureLayout(a.Value, pValue);
            }
            else
            {
                // A buffer shorter than the value is filled only in part, with no error and the
                // full length still reported; the SDK fails with ASF_E_BUFFERTOOSMALL instead.
                Buffer.BlockCopy(a.Value, 0, pValue, 0, Math.Min(a.Value.Length, pValue.Length));
            }
            pdwDataLength = length;
        }

        public void ModifyAttribute(ushort wStreamNum, ushort wIndex, WMT_ATTR_DATATYPE Type, ushort wLangIndex, byte[] pValue, uint dwLength)
        {
            SegmentFile.Attribute a = At(wIndex);
            a.Type = (ushort)Type;
            a.Value = Copy(pValue, dwLength);
        }

        public void AddAttribute(ushort wStreamNum, string pszName, out ushort pwIndex, WMT_ATTR_DATATYPE Type, ushort wLangIndex, byte[] pValue, uint dwLength)
        {
            if (m_file == null) throw new COMException("No file is open.", WMFSDKFunctions.NS_E_FILE_OPEN_FAILED);
            m_file.Attributes.Add(new SegmentFile.Attribute { Stream = wStreamNum, Name = pszName, Type = (ushort)Type, Value = Copy(pValue, dwLength) });
            pwIndex = (ushort)(m_file.Attributes.Count - 1);
        }

        public void DeleteAttribute(ushort wStreamNum, ushort wIndex)
        {
            At(wIndex);
            m_file.Attributes.RemoveAt(wIndex);
        }

        private static byte[] Copy(byte[] value, uint length)
        {
            byte[] copy = new byte[Math.Min(length, (uint)value.Length)];
            Buffer.BlockCopy(value, 0, copy, 0, copy.Length);
            return copy;
        }

        /// <summary>Stored form of a picture: mime, type byte, description, data length, data.</summary>
        internal static byte[] PictureToStored(string mime, byte type, string description, byte[] data)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms, Encoding.UTF8);
            bw.Write(mime ?? string.Empty);
            bw.Write(type);
            bw.Write(description ?? string.Empty);
            bw.Write(data.Length);
            bw.Write(data);
            bw.Flush();
            return ms.ToArray();
        }

        // The caller's buffer is made at least this large so that it lives on the large object heap,
        // which is never moved: the WM_PICTURE pointers written into it stay valid until it is read.
        private const uint LargeObjectSize = 85000;

        private static uint PictureLayoutLength(byte[] stored)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(stored), Encoding.UTF8);
            string mime = br.ReadString();
            br.ReadByte();
            string description = br.ReadString();
            int dataLen = br.ReadInt32();
            uint needed = (uint)(3 * IntPtr.Size + 5 + 2 * (mime.Length + 1) + 2 * (description.Length + 1) + dataLen);
            // For WM/Picture the reported length is never below 85000 bytes, where the SDK asks
            // only for the structure plus its strings and data.
            return Math.Max(needed, LargeObjectSize);
        }

        private static void WritePictureLayout(byte[] stored, byte[] dest)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(stored), Encoding.UTF8);
            string mime = br.ReadString();
            byte type = br.ReadByte();
            string description = br.ReadString();
            byte[] data = br.ReadBytes(br.ReadInt32());
            GCHandle h = GCHandle.Alloc(dest, GCHandleType.Pinned);
            try
            {
                long baseAddress = h.AddrOfPinnedObject().ToInt64();
                int header = 3 * IntPtr.Size + 5;
                int mimeAt = header, descAt = mimeAt + 2 * (mime.Length + 1), dataAt = descAt + 2 * (description.Length + 1);
                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(new System.IO.MemoryStream(dest));
                WritePointer(bw, baseAddress + mimeAt);
                bw.Write(type);
                WritePointer(bw, baseAddress + descAt);
                bw.Write(data.Length);
                WritePointer(bw, baseAddress + dataAt);
                Encoding.Unicode.GetBytes(mime + "\0").CopyTo(dest, mimeAt);
                Encoding.Unicode.GetBytes(description + "\0").CopyTo(dest, descAt);
                data.CopyTo(dest, dataAt);
            }
            finally
            {
                h.Free();
            }
        }

        private static void WritePointer(System.IO.BinaryWriter bw, long address)
        {
            if (IntPtr.Size == 4) bw.Write((int)address); else bw.Write(address);
        }
    }

    /// <summary>One video output per segment file, with the frame size of its pictures.</summary>
    internal sealed class SegmentSyncReader : IWMSyncReader, IWMOutputMediaProps
    {
        private SegmentFile m_file;

        public void Open(string pwszFilename)
        {
            m_file = WMFSDKFunctions.OpenSegment(pwszFilename);
        }

        public void Close()
        {
            m_file = null;
        }

        public void GetOutputCount(out uint pcOutputs)
        {
            // A segment always shows exactly one output, its video; the SDK gives one output per
            // stream in the file, audio included.
            pcOutputs = m_file == null ? 0u : 1u;
        }

        public void GetOutputProps(uint dwOutputNum, out IWMOutputMediaProps ppOutput)
        {
            if (m_file == null || dwOutputNum != 0) throw new COMException("No such output.", WMFSDKFunctions.ASF_E_NOTFOUND);
            // The reader returns itself as the props object, where the SDK hands back a separate
            // IWMOutputMediaProps object for the output.
            ppOutput = this;
        }

        public void GetMediaType(IntPtr pType, ref uint pcbType)
        {
            int typeSize = Marshal.SizeOf(typeof(WM_MEDIA_TYPE));
            int formatSize = Marshal.SizeOf(typeof(WMVIDEOINFOHEADER));
            pcbType = (uint)(typeSize + formatSize);
            // pcbType is only written, never checked, so a non-null pType is filled with both
            // structures whatever its size; the SDK fails with ASF_E_BUFFERTOOSMALL on a short
            // buffer.
            if (pType == IntPtr.Zero)
            {
                return;
            }
            WMVIDEOINFOHEADER vih = new WMVIDEOINFOHEADER();
            vih.rcSource.right = vih.rcTarget.right = m_file.Width;
            vih.rcSource.bottom = vih.rcTarget.bottom = m_file.Height;
            vih.AvgTimePerFrame = SegmentFile.DefaultFrameInterval100ns;
            vih.bmiHeader.biSize = (uint)Marshal.SizeOf(typeof(BITMAPINFOHEADER));
            vih.bmiHeader.biWidth = m_file.Width;
            vih.bmiHeader.biHeight = m_file.Height;
            vih.bmiHeader.biPlanes = 1;
            vih.bmiHeader.biBitCount = 24;
            IntPtr format = new IntPtr(pType.ToInt64() + typeSize);
            Marshal.StructureToPtr(vih, format, false);
            WM_MEDIA_TYPE mt = new WM_MEDIA_TYPE();
            // Only major type, format type, frame size and frame interval are set here; subtype,
            // sample size, biCompression and biSizeImage stay zero, where the SDK fills in the
            // output's actual format.
            mt.majortype = MediaTypes.MediaTypes.WMMEDIATYPE_Video;
            mt.formattype = MediaTypes.MediaTypes.WMFORMAT_VideoInfo;
            mt.bTemporalCompression = true;
            mt.cbFormat = (uint)formatSize;
            mt.pbFormat = format;
            Marshal.StructureToPtr(mt, pType, false);
        }
    }
}

namespace SyriRen.WindowsMedia.MediaTypes
{
    public static class MediaTypes
    {
        public static readonly Guid WMMEDIATYPE_Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
        public static readonly Guid WMFORMAT_VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
        public static readonly Guid WMFORMAT_WaveFormatEx = new Guid("05589f81-c356-11ce-bf01-00aa0055595a");
    }
}
