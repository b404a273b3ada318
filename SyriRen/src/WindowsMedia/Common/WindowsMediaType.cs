/*
 * Wraps a media type description with an optional video header or wave format, and reports the
 * stream kind from whichever one was supplied. Each constructor clears the stored type's pbFormat
 * and pUnk, so MediaType always returns them as IntPtr.Zero.
 */
using System;
namespace SyriRen.WindowsMedia.Common
{
	public class WindowsMediaType
	{
		private WM_MEDIA_TYPE _wmmt;
		private WMVIDEOINFOHEADER _wmvih;
		private WAVEFORMATEX _wvex;

		public WindowsMediaType(WM_MEDIA_TYPE mediaType)
		{
			_wmmt = mediaType;
			
			//Remove un-needed data.
			_wmmt.pbFormat = IntPtr.Zero;
			_wmmt.pUnk = IntPtr.Zero;
		}

		public WindowsMediaType(WM_MEDIA_TYPE mediaType, WMVIDEOINFOHEADER wmvih)
		{
			_wmmt = mediaType;
			_wmvih = wmvih;

			//Remove un-needed data.
			_wmmt.pbFormat = IntPtr.Zero;
			_wmmt.pUnk = IntPtr.Zero;
		}
		public WindowsMediaType(WM_MEDIA_TYPE mediaType, WAVEFORMATEX waveFormatEx)
		{
			_wvex = waveFormatEx;
			_wmmt = mediaType;

			//Remove un-needed data.
			_wmmt.pbFormat = IntPtr.Zero;
			_wmmt.pUnk = IntPtr.Zero;
		}

		public WM_MEDIA_TYPE MediaType
		{
			get	{return _wmmt;}
		}
		public WAVEFORMATEX WaveFormatEx
		{
			get {return _wvex;}
		}
		public WMVIDEOINFOHEADER WindowsMediaVideoInfoHeader
		{
			get {return _wmvih;}
		}
		public bool IsVideo
		{
			get
			{
				// True only when the video-header constructor got a non-null header, because the
				// other two constructors leave it null.
				if (_wmvih != null) return true;
				return false;
			}
		}
		public bool IsAudio
		{
			get
			{
				if (_wvex != null) return true;
				return false;
			}
		}

	}
}
