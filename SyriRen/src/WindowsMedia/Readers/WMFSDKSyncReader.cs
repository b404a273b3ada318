/*
 * Opens a Windows Media file with the Format SDK's synchronous reader, asking for no DRM rights,
 * and reports the media type of every output it delivers. Open must come before
 * GetOutputMediaTypes; Open replaces any reader already open, and Close or Dispose releases it.
 * One lock serializes all access to the single reader field, and Open calls Close while already
 * holding it.
 */
using System;
using System.IO;
using SyriRen.WindowsMedia.Common;
using System.Runtime.InteropServices;
using SyriRen.WindowsMedia.MediaTypes;
using System.Globalization;

namespace SyriRen.WindowsMedia.Readers
{
    public class WMFSDKSyncReader : IDisposable
    {
        private object _lock = new object();
        private IWMSyncReader _syncReader;

        public WMFSDKSyncReader()
        {
        }

        public WMFSDKSyncReader(String FileToOpen)
        {
            Open(FileToOpen);
        }

        public void Dispose()
        {
            Close();
        } // Dispose

        /// <summary>
        /// Throws before creating a reader if the path does not exist, so a missing file is
        /// reported by this check rather than by an SDK error.
        /// </summary>
        public void Open(String FileToOpen)
        {
            lock (_lock)
            {
                if (!File.Exists(FileToOpen))
                {
                    throw new System.Exception(String.Format(CultureInfo.InvariantCulture, "The requested file does not exist!"));
                } // if

                if (_syncReader != null)
                {
                    Close();
                } // if

                _syncReader = WMFSDKFunctions.CreateSyncReader(WMT_RIGHTS.WMT_RIGHT_NO_DRM);
                _syncReader.Open(FileToOpen);
            } // lock
        } // Open

        /// <summary>
        /// Exceptions from the SDK close are swallowed.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                if (_syncReader != null)
                {
                    try
                    {
                        _syncReader.Close();
                        _syncReader = null;
                    }
                    catch (System.Exception)
                    { 
                        // ignore
                    } // catch
                } // if
            } // lock
        } // Close

        /// <summary>
        /// Throws if no file is open and returns null if the file has no outputs. Otherwise it
        /// returns one entry per output, in output order.
        /// </summary>
        public WindowsMediaType[] GetOutputMediaTypes()
        {
            lock (_lock)
            {
                if (_syncReader == null)
                {
                    throw new Exception("No file is currently open.");
                } // if
                UInt32 numberOfOutputs;
                _syncReader.GetOutputCount(out numberOfOutputs);
                if (numberOfOutputs < 1)
                {
                    return null;
                } // if

                WindowsMediaType[] mediaTypes = new WindowsMediaType[numberOfOutputs];

                for (UInt32 outputNum = 0; outputNum < numberOfOutputs; outputNum++)
                {
                    IWMOutputMediaProps outputProps = null;
                    _syncReader.GetOutputProps(outputNum, out outputProps);                    
                    UInt32 outputMediaTypeStructSize = 0;
                    // The first call passes a null buffer to get the required size. The second
                    // call fills an unmanaged buffer of that size, which the finally block always
                    // frees.
                    outputProps.GetMediaType(IntPtr.Zero, ref outputMediaTypeStructSize);
                    IntPtr outputMediaTypePointer = Marshal.AllocCoTaskMem((int)outputMediaTypeStructSize);

                    try
                    {                        
                        WM_MEDIA_TYPE outputMediaTypeStruct = new WM_MEDIA_TYPE();
                        outputProps.GetMediaType(outputMediaTypePointer, ref outputMediaTypeStructSize);
                        Marshal.PtrToStructure(outputMediaTypePointer, outputMediaTypeStruct);

                        // Video and audio outputs get their format block decoded as
                        // WMVIDEOINFOHEADER or WAVEFORMATEX. Any other format is kept with only
                        // the general media-type fields. The pbFormat pointer is read inside the
                        // try, before the buffer is freed.
                        if (outputMediaTypeStruct.formattype == MediaTypes.MediaTypes.WMFORMAT_VideoInfo)
                        {
                            WMVIDEOINFOHEADER wmVidInfo = new WMVIDEOINFOHEADER();
                            Marshal.PtrToStructure(outputMediaTypeStruct.pbFormat, wmVidInfo);
                            mediaTypes[outputNum] = new SyriRen.WindowsMedia.Common.WindowsMediaType(outputMediaTypeStruct, wmVidInfo);
                        } 
                        else if (outputMediaTypeStruct.formattype == MediaTypes.MediaTypes.WMFORMAT_WaveFormatEx)
                        {
                            WAVEFORMATEX wmWaveInfo = new WAVEFORMATEX();
                            Marshal.PtrToStructure(outputMediaTypeStruct.pbFormat, wmWaveInfo);
                            mediaTypes[outputNum] = new SyriRen.WindowsMedia.Common.WindowsMediaType(outputMediaTypeStruct, wmWaveInfo);
                        }
                        else
                        {
                            mediaTypes[outputNum] = new SyriRen.WindowsMedia.Common.WindowsMediaType(outputMediaTypeStruct);
                        } // if-else

                    }
                    finally
                    {                        
                        Marshal.FreeCoTaskMem(outputMediaTypePointer);
                        outputProps = null;
                    } // finally
                    
                } // for                

                return mediaTypes;
            } // lock
        } // GetOutputMediaTypes
    } // class
} // namespace
