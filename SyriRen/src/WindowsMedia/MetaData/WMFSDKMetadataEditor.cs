/*
 * Reads and edits the tags in a Windows Media file's header through the Windows Media Format SDK
 * metadata editor. A file must be opened first; the editor is created, opened with the requested
 * access and sharing, then reused through its header interface for every attribute call. Every
 * value is read or written as a typed byte buffer, and the typed SetAttribute and GetAttribute
 * overloads only convert to and from those bytes. Writes go through one general SetAttribute,
 * which adds a new tag or modifies the first existing one with that name. Changes reach the file
 * only when CloseFile flushes; Dispose and the finalizer close without saving.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SyriRen.WindowsMedia.Common;
using System.Runtime.InteropServices;
using SyriRen.Logging;
using System.Globalization;
using System.Reflection;
using System.IO;

namespace SyriRen.WindowsMedia.MetaData
{
    public class WMFSDKMetadataEditor : IDisposable
    {
        /// <summary>
        /// Null whenever no file is open; every attribute method checks this field first and throws
        /// if it is null.
        /// </summary>
        private SyriRen.WindowsMedia.Common.IWMMetadataEditor MetadataEditor;
        /// <summary>
        /// Same COM object as MetadataEditor, cast to reach OpenEx, which takes access and share
        /// flags.
        /// </summary>
        private SyriRen.WindowsMedia.Common.IWMMetadataEditor2 MetadataEditor2;
        /// <summary>
        /// Same COM object again, cast to reach the attribute add, find, read, modify and delete
        /// calls.
        /// </summary>
        private SyriRen.WindowsMedia.Common.IWMHeaderInfo3 HeaderInfo3;
        /// <summary>
        /// Guards all three interface fields. Public methods call each other while holding it,
        /// which works because a C# lock can be re-entered by the thread that already holds it.
        /// </summary>
        private object Lock = new object();
        /// <summary>
        /// May be null; each logging call checks for null first, so a null log only turns logging
        /// off.
        /// </summary>
        private SyriRen.Logging.ILog log = null;

        public WMFSDKMetadataEditor(SyriRen.Logging.ILog LogFile)
        {
            log = LogFile;
        }

        /// <summary>
        /// Opens the file read-only with read sharing. The bool result is discarded, so a failed
        /// open leaves the object closed and the next attribute call throws.
        /// </summary>
        public WMFSDKMetadataEditor(SyriRen.Logging.ILog LogFile, String FileNameToEdit)
        {
            log = LogFile;
            OpenFileForRead(FileNameToEdit);
        }

        /// <summary>
        /// Opens with caller-chosen flags; as with the read-only constructor, a failure here shows
        /// up only when an attribute call throws.
        /// </summary>
        public WMFSDKMetadataEditor(SyriRen.Logging.ILog LogFile, String FileNameToEdit, DesiredAccess desiredAccess, ShareMode shareMode)
        {
            log = LogFile;
            OpenFile(FileNameToEdit, desiredAccess, shareMode);
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// closes the file without flushing.
        /// </summary>
        ~WMFSDKMetadataEditor()
        {
            Dispose();
        }

        /// <summary>
        /// No sharing while open for writing, so other openers of the same file are refused until
        /// the file is closed.
        /// </summary>
        public bool OpenFileForReadWrite(String pwszInFile)
        {
            return OpenFile(pwszInFile, DesiredAccess.GENERIC_READ | DesiredAccess.GENERIC_WRITE, ShareMode.FILE_SHARE_NONE);            
        } // OpenFileForReadWrite

        public bool OpenFileForRead(String pwszInFile)
        {
            return OpenFile(pwszInFile, DesiredAccess.GENERIC_READ, ShareMode.FILE_SHARE_READ);
        } // OpenFileForRead

        /// <summary>
        /// Returns false without changing anything if a file is already open; the caller must close
        /// it first. Returns false and leaves the object closed if any SDK call throws a COM
        /// exception.
        /// </summary>
        public bool OpenFile(String pwszInFile, DesiredAccess desiredAccess, ShareMode shareMode)
        {
            lock (Lock)
            {
                // if an editor already exists do not open another one
                if (MetadataEditor != null)
                {
                    return false;
                } // if

                try
                {
                    // Creates the editor first, then casts it, then opens, then casts for header
                    // access; the header interface is only stored once the open has succeeded.
                    MetadataEditor = WMFSDKFunctions.CreateEditor();
                    MetadataEditor2 = (IWMMetadataEditor2)MetadataEditor;
                    MetadataEditor2.OpenEx(pwszInFile, (uint)desiredAccess, (uint)shareMode);
                    HeaderInfo3 = (IWMHeaderInfo3)MetadataEditor;
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (log != null)
                    {
                        log.Write(LogLevel.trace, String.Format(CultureInfo.InvariantCulture, "Exception in {0}, pwszInFile: {1}, desiredAccess {2}, shareMode {3}, exception: {4}", System.Reflection.MethodInfo.GetCurrentMethod().Name, pwszInFile, desiredAccess, shareMode, comException));
                    } // if

                    try
                    {
                        // Best-effort close of a half-opened editor; any exception here is
                        // swallowed so the method can still reset its state and report false.
                        MetadataEditor.Close();
                    } 
                    catch (Exception)
                    {
                        // ignore any exception when closing file
                    } // catch

                    MetadataEditor = null;
                    HeaderInfo3 = null;
                    return false;                    
                } // catch

                return true;
            } // lock                                       
        } // OpenFile

        /// <summary>
        /// Flush writes pending attribute changes to the file before Close. If either call fails,
        /// the error is logged and the fields are still reset, so the object can open another file
        /// afterwards.
        /// </summary>
        public void CloseFile()
        {
            lock (Lock)
            {
                if (MetadataEditor != null)
                {
                    try
                    {
                        try
                        {
                            MetadataEditor.Flush();
                        }
                        finally
                        {
                            MetadataEditor.Close();
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException comException)
                    {
                        if (log != null)
                        {
                            log.Write(LogLevel.trace, comException.ToString());
                        } // if
                    } // catch
                } // if

                MetadataEditor = null;
                HeaderInfo3 = null;
            } // lock    
        } // CloseFile

        /// <summary>
        /// Same reset as CloseFile but without Flush, so any added, modified or removed attributes
        /// are dropped.
        /// </summary>
        public void CloseFileWithoutSavingChanges()
        {
            lock (Lock)
            {                
                // if editor exists then close file
                if (MetadataEditor != null)
                {
                    try
                    {
                        MetadataEditor.Close();
                    }
                    catch (System.Runtime.InteropServices.COMException comException)
                    {
                        if (log != null)
                        {
                            log.Write(LogLevel.trace, comException.ToString());
                        } // if
                    } // catch
                } // if

                MetadataEditor = null;
                HeaderInfo3 = null;
            } // lock
        } // CloseFileWithoutSavingChanges

        /// <summary>
        /// Uses the non-saving close, so edits are kept only if CloseFile was called before
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            CloseFileWithoutSavingChanges();
            GC.SuppressFinalize(this);
        } // Dispose

        /// <summary>
        /// Stores the text as UTF-16 bytes without a terminator. A null or empty value becomes a
        /// single null character, that is two zero bytes, so a string tag is always written with
        /// some content.
        /// </summary>
        public bool SetAttribute(String AttributeName, String AttributeValue)
        {
            Encoding unicodeEncoding = Encoding.Unicode;

            WMFSDKAttribute wmAttribute;
            if (String.IsNullOrEmpty(AttributeValue))
            {
                wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_STRING, 0, unicodeEncoding.GetBytes('\0'.ToString()), 0);
            }
            else
            {
                wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_STRING, 0, unicodeEncoding.GetBytes(AttributeValue), 0);
            } // if-else
            return SetAttribute(wmAttribute);            
        } // SetAttribute (String)

        /// <summary>
        /// The BitConverter overloads below write 2, 4 or 8 bytes in machine byte order, which
        /// matches the WORD, DWORD and QWORD sizes the matching readers expect.
        /// </summary>
        public bool SetAttribute(String AttributeName, UInt16 AttributeValue)
        {
            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_WORD, 0, BitConverter.GetBytes(AttributeValue), 0);
            return SetAttribute(wmAttribute);
        } // SetAttribute (UINT16)

        public bool SetAttribute(String AttributeName, UInt32 AttributeValue)
        {
            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_DWORD, 0, BitConverter.GetBytes(AttributeValue), 0);
            return SetAttribute(wmAttribute);
        } // SetAttribute (UINT32)

        public bool SetAttribute(String AttributeName, UInt64 AttributeValue)
        {
            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_QWORD, 0, BitConverter.GetBytes(AttributeValue), 0);
            return SetAttribute(wmAttribute);
        } // SetAttribute (UINT64)

        public bool SetAttribute(String AttributeName, Byte[] AttributeValue)
        {
            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_BINARY, 0, AttributeValue, 0);
            return SetAttribute(wmAttribute);
        } // SetAttribute (Byte[])

        /// <summary>
        /// Writes the 16-byte form of the Guid; the Guid reader rebuilds it with new Guid(bytes),
        /// so the value round-trips.
        /// </summary>
        public bool SetAttribute(String AttributeName, System.Guid AttributeValue)
        {
            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_GUID, 0, AttributeValue.ToByteArray(), 0);
            return SetAttribute(wmAttribute);           
        } // SetAttribute (Guid)

        /// <summary>
        /// Bool tags are stored as a 4-byte value of 0 or 1. For example, true gives the UInt32 1,
        /// which is copied as the bytes 01 00 00 00; the reader then checks only the first byte.
        /// </summary>
        public bool SetAttribute(String AttributeName, Boolean AttributeValue)
        {
            int size = 4;
            UInt32[] boolvalue = new UInt32[1] { Convert.ToUInt32(AttributeValue) };
            if (boolvalue[0] != 0)
            {
                boolvalue[0] = 1;
            } // if
            Byte[] attributebyte = new Byte[size];
            Buffer.BlockCopy(boolvalue, 0, attributebyte, 0, size);

            WMFSDKAttribute wmAttribute = new WMFSDKAttribute(0, AttributeName, WMT_ATTR_DATATYPE.WMT_TYPE_BOOL, 0, attributebyte, 0);
            return SetAttribute(wmAttribute);           
        } // SetAttribute (bool)

        /// <summary>
        /// Throws if no file is open. Looks for an existing tag with the same name and stream: if
        /// there is none it adds one, otherwise it hands over to ModifyAttribute, which replaces
        /// the first match. Returns false only when a COM call fails.
        /// </summary>
        public bool SetAttribute(WMFSDKAttribute Attribute)
        {
            lock (Lock)
            {
                if (MetadataEditor == null)
                {
                    throw new Exception("A Windows Media file must be opened prior to calling AddAttribute");
                } // if

                try
                {
                    WMFSDKAttribute[] attributes;
                    // A COM failure during this lookup also returns false, which sends the call
                    // down the add path.
                    if (!GetAttribute(Attribute.attributeName, Attribute.streamNumber, out attributes))
                    {
                        UInt16 retindex = 0;
                        HeaderInfo3.AddAttribute(Attribute.streamNumber, Attribute.attributeName, out retindex, Attribute.attributeType, Attribute.languageIndex, Attribute.attributeValue, (uint)Attribute.attributeValue.Length);
                    }
                    else
                    {
                        return ModifyAttribute(Attribute);
                    } // if-else
                } 
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (log != null)
                    {
                        log.Write(LogLevel.trace, comException.ToString());
                    } // if
                    return false;
                } // catch
                return true;
            } // lock                       
        } // SetAttribute

        /// <summary>
        /// Reads the WM/Picture binary tag from stream 0 and decodes it into a WM_PICTURE. Returns
        /// false if the tag is absent; throws if the bytes are malformed or the tag is not binary.
        /// </summary>
        public bool GetAttribute(UInt16 StreamNumber, out WM_PICTURE Value)
        {
            Value = null;
            byte[] outt;
            if (GetAttribute("WM/Picture", 0, out outt))
            {
                ConvertByteArrayToWMPICTURE(outt, out Value);
                return true;
            }
            else
            {
                return false;
            } // if-else
        } // GetAttribute UInt16, out WM_PICTURE

        /// <summary>
        /// Decodes the buffer as a native WM_PICTURE layout read field by field: a pointer to the
        /// MIME type, one picture-type byte, a pointer to the description, a 4-byte data length,
        /// then a pointer to the data. Each pointer is turned into an offset in the array by
        /// subtracting the array's pinned address.
        /// </summary>
        private void ConvertByteArrayToWMPICTURE(Byte[] array, out  WM_PICTURE picture)
        {
            picture = new WM_PICTURE();
            picture.MIMEType = "Unknown";
            picture.pictureType = WM_PICTURE_TYPE.NotListed;
            picture.description = "";
           
            System.IO.MemoryStream imgMemStream = new System.IO.MemoryStream(array);
            System.IO.BinaryReader br = new System.IO.BinaryReader(imgMemStream);

            // the pointers in the structure refer to locations inside the returned buffer
            GCHandle arrayHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                long baseAddress = arrayHandle.AddrOfPinnedObject().ToInt64();

                picture.MIMEType = ReadPictureString(array, baseAddress, ReadPicturePointer(br));

                Byte pictureType = br.ReadByte();

                try
                {
                    picture.pictureType = (WM_PICTURE_TYPE)pictureType;
                }
                catch
                {
                    // leave the picture type as unknown                
                } // catch

                picture.description = ReadPictureString(array, baseAddress, ReadPicturePointer(br));

                // The length is read as signed and cast to uint, so a negative value becomes very
                // large and fails the bounds check below.
                picture.dataLen = (uint)br.ReadInt32();
                long dataOffset = ReadPicturePointer(br) - baseAddress;
                // Checks the data fits in the array using long arithmetic. For example, with a
                // 100-byte array and a dataLen of 40, the offset must lie between 0 and 60. A zero
                // length skips the check and yields an empty data array.
                if (picture.dataLen > 0 && (dataOffset < 0 || dataOffset > (long)array.Length - (long)picture.dataLen))
                {
                    throw new System.FormatException("The picture attribute data is malformed.");
                } // if

                picture.data = new byte[picture.dataLen];
                if (picture.dataLen > 0)
                {
                    Buffer.BlockCopy(array, (int)dataOffset, picture.data, 0, (int)picture.dataLen);
                } // if
            }
            finally
            {
                arrayHandle.Free();
                br.Close();
                imgMemStream.Close();
            } // finally
        } // ConvertByteArrayToWMPICTURE

        /// <summary>
        /// Pointer width follows the process: 4 bytes in a 32-bit process and 8 in a 64-bit one, so
        /// the reader advances by the matching amount.
        /// </summary>
        private static long ReadPicturePointer(System.IO.BinaryReader br)
        {
            switch (System.IntPtr.Size)
            {
                case 4:
                    return new IntPtr(br.ReadInt32()).ToInt64();
                case 8:
                    return br.ReadInt64();
            } // switch
            return 0;
        } // ReadPicturePointer

        /// <summary>
        /// A null pointer gives a null string. Otherwise it scans from the offset two bytes at a
        /// time for a UTF-16 zero pair and decodes what comes before it. For example, offset 10
        /// with zeros at 14 and 15 gives length 4, which is two characters. If no terminator is
        /// found before the end, it throws FormatException.
        /// </summary>
        private static String ReadPictureString(Byte[] array, long baseAddress, long pointer)
        {
            if (pointer == 0)
            {
                return null;
            } // if

            long offset = pointer - baseAddress;
            if (offset >= 0 && offset < array.Length)
            {
                for (long end = offset; end + 1 < array.Length; end += 2)
                {
                    if (array[end] == 0 && array[end + 1] == 0)
                    {
                        return Encoding.Unicode.GetString(array, (int)offset, (int)(end - offset));
                    } // if
                } // for
            } // if
            throw new System.FormatException("The picture attribute data is malformed.");
        } // ReadPictureString

        /// <summary>
        /// The typed getters share one pattern: return false if the tag is missing or the lookup
        /// fails, throw FormatException if the first match has a different type, and otherwise
        /// convert only the first match.
        /// </summary>
        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out String Value)
        {
            Value = null;            
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_STRING)
                {
                    Encoding unicodeEncoding = Encoding.Unicode;
                    Value = unicodeEncoding.GetString(attributesFound[0].attributeValue);
                    // remove terminating null
                    if (Value.EndsWith("\0"))
                    {
                        // Removes one trailing null, so text written through the empty-string path
                        // reads back as an empty string.
                        Value = Value.Remove(Value.Length - 1);
                    } // if
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_STRING));
                } // if-else
            } // if
            return false;
        } // GetAttribute (String)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out UInt16 Value)
        {
            Value = 0;            
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_WORD)
                {
                    Value = BitConverter.ToUInt16(attributesFound[0].attributeValue, 0);
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_WORD));
                } // if-else
            } // if
            return false;
        } // GetAttribute (UInt16)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out UInt32 Value)
        {
            Value = 0;
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_DWORD)
                {
                    Value = BitConverter.ToUInt32(attributesFound[0].attributeValue, 0);
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_DWORD));
                } // if-else
            } // if
            return false;
        } // GetAttribute (UInt32)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out Boolean Value)
        {
            Value = false;
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_BOOL)
                {
                    // Only the first byte is examined; any nonzero byte reads as true.
                    Value = BitConverter.ToBoolean(attributesFound[0].attributeValue, 0);
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_BOOL));
                } // if-else
            } // if
            return false;
        } // GetAttribute (Boolean)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out UInt64 Value)
        {
            Value = 0;
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_QWORD)
                {
                    Value = BitConverter.ToUInt64(attributesFound[0].attributeValue, 0);
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_QWORD));
                } // if-else
            } // if
            return false;
        } // GetAttribute (UInt64)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out System.Guid Value)
        {
            Value = Guid.Empty;
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_GUID)
                {
                    Value = new Guid(attributesFound[0].attributeValue);
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_GUID));
                } // if-else
            } // if
            return false;
        } // GetAttribute (Guid)

        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out Byte[] Value)
        {
            Value = null;
            WMFSDKAttribute[] attributesFound;
            // check to see if the attribute currently exists            
            if (GetAttribute(AttributeName, StreamNumber, out attributesFound))
            {
                if (attributesFound[0].attributeType == WMT_ATTR_DATATYPE.WMT_TYPE_BINARY)
                {
                    // Returns the buffer held by the attribute object itself.
                    Value = attributesFound[0].attributeValue;
                    return true;
                }
                else
                {
                    throw new System.FormatException(String.Format(CultureInfo.InvariantCulture, "Specified attribute is a {0} type; this method returns a {1} type.  Please use correct method.", attributesFound[0].attributeType, WMT_ATTR_DATATYPE.WMT_TYPE_BINARY));
                } // if-else
            } // if
            return false;
        } // GetAttribute (Byte[])

        /// <summary>
        /// Uses the SDK's two-call pattern. The first index query passes a null array to learn how
        /// many tags match, and the second fills an array of that size. Returns false when nothing
        /// matches or any COM call fails, and true with one WMFSDKAttribute per match, in the order
        /// of the indices. Each result keeps its header index, which ModifyAttribute and
        /// RemoveAttribute use.
        /// </summary>
        public bool GetAttribute(String AttributeName, UInt16 StreamNumber, out WMFSDKAttribute[] AttributesWithSpecifiedName)
        {
            AttributesWithSpecifiedName = null;
            lock (Lock)
            {
                if (MetadataEditor == null)
                {
                    throw new Exception("A Windows Media file must be opened prior to calling GetAttribute");
                } // if

                try
                {
                    UInt16 AttributeCount = 0;
                    UInt16 AttributeIndex = 0;
                    ushort[] AttributeIndices = null;
                    HeaderInfo3.GetAttributeIndices(StreamNumber, AttributeName, ref AttributeIndex, AttributeIndices, ref AttributeCount);
                    if (AttributeCount > 0)
                    {
                        AttributeIndices = new UInt16[AttributeCount];
                        AttributesWithSpecifiedName = new WMFSDKAttribute[AttributeCount];
                    } 
                    else
                    {
                        return false;
                    } // if-else


                    HeaderInfo3.GetAttributeIndices(StreamNumber, AttributeName, ref AttributeIndex, AttributeIndices, ref AttributeCount);
                    int attrNum = 0;    // current attribute                    
                    foreach (UInt16 attrIndex in AttributeIndices)
                    {
                        UInt16 pStreamNum = 0;
                        StringBuilder pszName = null;
                        byte[] pValue = null;
                        UInt16 pcbLength = 0;
                        UInt32 pdwLength = 0;
                        WMT_ATTR_DATATYPE attributeType;
                        // initial call gets the name and value lengths
                        HeaderInfo3.GetAttributeByIndexEx(StreamNumber, attrIndex, pszName, ref pcbLength, out attributeType, out pStreamNum, pValue, ref pdwLength);
                        pszName = new StringBuilder(pcbLength);
                        pValue = new byte[pdwLength];
                        // second call retrieves the value
                        HeaderInfo3.GetAttributeByIndexEx(StreamNumber, attrIndex, pszName, ref pcbLength, out attributeType, out pStreamNum, pValue, ref pdwLength);
                        
                        // The attribute keeps the stream number that was queried, and its index is
                        // the one the header uses for modify and delete calls.
                        AttributesWithSpecifiedName[attrNum] = new WMFSDKAttribute(StreamNumber, pszName.ToString(), attributeType, pStreamNum, pValue, attrIndex);
                        attrNum++;
                    } // foreach
                } 
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (log != null)
                    {
                        log.Write(LogLevel.trace, comException.ToString());
                    } // if
                    return false;
                } // catch
                return true;
            } // lock
        } // GetAttribute

        /// <summary>
        /// Rewrites the first tag with that name and stream in place, at its stored index, with
        /// language index 0. Returns false if no such tag exists or the SDK call fails. The new
        /// value may have a different type and length.
        /// </summary>
        public bool ModifyAttribute(WMFSDKAttribute Attribute)
        {
            lock (Lock)
            {
                if (MetadataEditor == null)
                {
                    throw new Exception("A Windows Media file must be opened prior to calling ModifyAttribute");
                } // if

                try
                {
                    WMFSDKAttribute[] attributesFound;
                    // check to see if the attribute currently exists            
                    if (GetAttribute(Attribute.attributeName, Attribute.streamNumber, out attributesFound))
                    {
                        HeaderInfo3.ModifyAttribute(Attribute.streamNumber, (UInt16)attributesFound[0].attributeIndex, Attribute.attributeType, 0, Attribute.attributeValue, (uint)Attribute.attributeValue.Length);
                        return true;
                    } // if
                } 
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (log != null)
                    {
                        log.Write(LogLevel.trace, comException.ToString());
                    } // if
                    return false;
                } // catch
            } // lock
            return false;
        } // ModifyAttribute

        /// <summary>
        /// Deletes only the first matching tag; later tags with the same name and stream stay in
        /// place. Returns false if there is no match or the delete fails.
        /// </summary>
        public bool RemoveAttribute(WMFSDKAttribute Attribute)
        {
            lock (Lock)
            {
                if (MetadataEditor == null)
                {
                    throw new Exception("A Windows Media file must be opened prior to calling RemoveAttribute");
                } // if

                try
                {
                    WMFSDKAttribute[] attributesFound;
                    // check to see if the attribute currently exists            
                    if (GetAttribute(Attribute.attributeName, Attribute.streamNumber, out attributesFound))
                    {
                        // The index comes from the lookup just above, made while the same lock is
                        // held, so no other method on this object can change the attribute list in
                        // between.
                        HeaderInfo3.DeleteAttribute(Attribute.streamNumber, attributesFound[0].attributeIndex);
                        return true;
                    } // if
                } 
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    if (log != null)
                    {                        
                        log.Write(LogLevel.trace, comException.ToString());
                    } // if
                    return false;
                } // catch
            } // lock
            return false;
        } // RemoveAttribute       
    } // class
} // namespace
