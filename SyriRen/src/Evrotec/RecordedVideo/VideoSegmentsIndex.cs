#region Using directives

using Syriren.Core.Types;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

using SyriRen.Logging;
using SyriRen.Evrotec.Utilities;

#endregion

namespace SyriRen.Evrotec.RecordedVideo
{
	/// <summary>
	/// Member variable naming style: This class is legacy code, and this class continues to use the older naming style. For the sake 
	/// of uniformity, I've converted some of the member names to the new style so that they all started with m_, but this class continues
	/// to use different capitalization style for these names rather than the hungarian style.
	/// </summary>
	public class VideoSegmentsIndex : IVideoSegmentsIndex
	{
		public CCamera Camera => m_camera;

		/// <summary>
		/// This is the number of video segments in this index.
		/// </summary>
		public int Count => m_totalSegmentCount;

		/// <summary>
		/// This is the number of bytes of disk space used by the video files in this index.
		/// </summary>
		public StorageSpace DiskSpaceUsed => m_diskSpaceUsed;

		/// <summary>
		/// This is the earliest video segment in this index.
		/// 
		/// This property is cached, so it should be very fast.
		/// </summary>
		public VideoSegment EarliestVideoSegment => m_earliestVideoSegment;

		/// <summary>
		/// This is the earliest unprotected video segment in this index.
		/// 
		/// This property is cached, so it should be very fast.
		/// </summary>
		public VideoSegment EarliestUnprotectedVideoSegment => m_earliestUnprotectedVideoSegment;

		/// <summary>
		/// This is the latest video segment in this index.
		/// 
		/// This property is cached, so it should be very fast.
		/// </summary>
		public VideoSegment LatestVideoSegment => m_latestVideoSegment;

		/// <summary>
		/// This is the latest unprotected video segment in this index.
		/// 
		/// This property is cached, so it should be very fast.
		/// </summary>
		public VideoSegment LatestUnprotectedVideoSegment => m_latestUnprotectedVideoSegment;

		/// <summary>
		/// Is this index loaded from disk or has it already been cleared
		/// at least once?
		/// </summary>
		public bool IsLoaded => m_loadedSegmentsIndex;

		/// <summary>
		/// Is the index in the process of being loaded from disk?
		/// </summary>
		public bool IsLoading => m_loadingSegmentsIndex;

		/// <summary>
		/// Is the index in the process of being rebuilt from the files
		/// on disk?
		/// </summary>
		public bool IsRebuilding => m_rebuildingSegmentsIndex;

		/// <summary>
		/// Event: Video Segment Added
		/// 
		/// This event is fired whenever a video segment has been added
		/// to the index either through a rebuild, the server receiving
		/// a new file, or because the end-user integrated a file into
		/// the file structure using the Folder Watcher.
		/// 
		/// This event is not fired when loading the index from the
		/// index file on disk.
		/// 
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentAdded;

		/// <summary>
		/// Event: Video Segments Added
		/// 
		/// This event is fired when a range of video segments have been
		/// added to the index either through a rebuild, the server receiving
		/// new files, or because the end-user integrated a file into
		/// the file structure using the Folder Watcher.
		/// 
		/// This event will only be fired when more than one video segment is
		/// added.  When a single video segment is added, the VideoSegmentAdded
		/// event is fired instead.
		/// 
		/// This event is not fired when loading the index from the
		/// index file on disk.
		/// 
		/// </summary>
		public event EventHandler<VideoSegmentsEventArgs>? VideoSegmentsAdded;

		/// <summary>
		/// Event: Video Segment Removed
		/// 
		/// This event is fired when a video segment is removed from the
		/// index for any reason.
		/// 
		/// This event will fire prior to VideoSegmentDeleted when the
		/// segment is being deleted.
		/// 
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentRemoved;

		/// <summary>
		/// Event: Video Segments Removed
		/// 
		/// This event is fired when a range of video segments are removed
		/// from the index.
		/// 
		/// </summary>
		public event EventHandler<VideoSegmentsEventArgs>? VideoSegmentsRemoved;

		/// <summary>
		/// Event: Video Segment Deleting
		/// 
		/// Fires prior to video segment actually being deleted and
		/// gives the client a chance to cancel the operation.  If the
		/// segment is protected the deletion fails after this event.
		/// Caller is expected to check for protected first.
		/// 
		/// This event is fired only when a client has requested to delete
		/// a single video segment and this event is fired prior to deleting
		/// the file or removing the segment from the index.
		/// 
		/// This event is not fired when video segments are deleted as a
		/// part of the bulk delete operation such as when deleting video
		/// over a range of dates.  The 'deleting' events are provided in
		/// the IDeleteVideoSegmentsProgress interface that is used as an
		/// argument for the bulk delete operations.
		/// </summary>
		public event EventHandler<VideoSegmentCancelEventArgs>? VideoSegmentDeleting;

		/// <summary>
		/// Event: Video Segment Deleted
		/// 
		/// Fires after video segment has been deleted.
		/// 
		/// This event is fired only when a client has requested to delete
		/// a single video segment and this event is fired after the file
		/// has been deleted and after the segment has been removed from the 
		/// index.
		/// 
		/// This event is not fired when video segments are deleted as a
		/// part of the bulk delete operation such as when deleting video
		/// over a range of dates.  The 'deleted' events are provided in
		/// the IDeleteVideoSegmentsProgress interface that is used as an
		/// argument for the bulk delete operations.
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentDeleted;

		/// <summary>
		/// Event: Video Segments Deleting
		/// 
		/// Fires prior to any video segments actually being deleted
		/// during a bulk delete operation.
		/// 
		/// This event allows a client who is participating in a bulk delete
		/// operation to cancel the operation prior to any files actually
		/// being deleted.  If the event is canceled the
		/// OnBeginCameraDeleteVideoSegments callback in the IDeleteVideoSegmentsProgress
		/// interface is not fired.
		/// 
		/// This event is only fired when video segments are being deleted
		/// as a part of the bulk delete operation, such as when deleting
		/// segments over a range of dates.  This event is not fired when
		/// a single video segment is deleted.
		/// </summary>
		public event EventHandler<VideoSegmentsCancelEventArgs>? VideoSegmentsDeleting;

		/// <summary>
		/// Event: Video Segments Deleted
		/// 
		/// Fires after all video segments have been deleted.
		/// 
		/// This event is fired after the files have been deleted and after the 
		/// segments have been removed from the index.
		/// 
		/// This event is only fired when video segments are deleted
		/// as a part of the bulk delete operation, such as when deleting
		/// segments over a range of dates.  This event is not fired when
		/// a single video segment is deleted.
		/// </summary>
		public event EventHandler<VideoSegmentsEventArgs>? VideoSegmentsDeleted;

		/// <summary>
		/// Event: Video Segment Has Thumbnail Changed
		/// 
		/// Fires when a segment's HasThumbnail property changes.
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentHasThumbnailChanged;

		/// <summary>
		/// Event: Video Segment Is Protected Changed
		/// 
		/// Fires when a segment's IsProtected property changes.
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentIsProtectedChanged;

		/// <summary>
		/// Event: Video Segment Triggered Email Alert Changed
		/// 
		/// Fires when a segment's TriggeredEmailAlert property changes.
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentTriggeredEmailAlertChanged;

		/// <summary>
		/// Event: Video Segment Is Uploaded Online Changed
		/// 
		/// Fires when a segment's IsUploadedOnline property changes.
		/// </summary>
		public event EventHandler<VideoSegmentEventArgs>? VideoSegmentIsUploadedOnlineChanged;

		/// <summary>
		/// Event: Loading
		/// 
		/// Fires before an index is loaded from disk.  This event allows
		/// a client to cancel the load operation causing the
		/// Load method to throw an OperationCanceledException.
		/// </summary>
		public event EventHandler<CancelEventArgs>? Loading;

		/// <summary>
		/// Event: Loaded
		/// 
		/// Fires after an index is loaded from disk.
		/// </summary>
		public event EventHandler? Loaded;
		
		/// <summary>
		/// Event: Saving
		/// 
		/// Fires before the index is saved to disk.  This event allows you
		/// to cancel the save operation and the Save method will throw
		/// an OperationCanceledException.
		/// </summary>
		public event EventHandler<CancelEventArgs>? Saving;

		/// <summary>
		/// Fires after the index has been saved to disk.
		/// </summary>
		public event EventHandler? Saved;

		/// <summary>
		/// Event: Rebuilding
		/// 
		/// Indicates that the index is about to be rebuilt via a call
		/// to RebuildInDateRange.  This event allows a client to
		/// cancel the operation.
		/// 
		/// This function will throw an operation canceled
		/// exception if its canceled.
		/// </summary>
		public event EventHandler<VideoSegmentsIndexRebuildingCancelEventArgs>? Rebuilding;

		/// <summary>
		/// Event: Rebuilt
		/// 
		/// Indicates that the index has been rebuilt by calling
		/// RebuildInDateRange.  This event allows the client to
		/// know that an operation has completed, the range of
		/// dates that was rebuilt, and the number of segments
		/// added to the index.
		/// </summary>
		public event EventHandler<VideoSegmentsIndexRebuiltEventArgs>? Rebuilt;

		public VideoSegmentsIndex(
			CCamera camera,
			VideoFileManager videoFileManager)
		{
			m_camera = camera;
			m_videoFileManager = videoFileManager;
			m_videoFileManagerCallback = videoFileManager;
		}

		public static bool DoVideoSegmentsIndicesOverlap(
			VideoSegmentsIndex a,
			VideoSegmentsIndex b)
		{
			// If either index doesn't have any segments, then they don't overlap
			// because there are no segments between them.
			//
			if (a.Count < 1 || b.Count < 1)
				return false;

			// Check:
			//
			// The start of index a has to be earlier than or equal
			// to the end of index b or else there is no overlap.
			//
			// And
			//
			// The end of index a has to be later than or equal to the
			// start of index b or else there is no overlap.
			//
			if (a.EarliestVideoSegment.StartFileTime > b.LatestVideoSegment.EndFileTime)
				return false;

			if (a.LatestVideoSegment.EndFileTime < b.EarliestVideoSegment.StartFileTime)
				return false;

			// They overlap in some fashion
			//
			return true;
		}

		/// <summary>
		/// Calc space used and count of video segment files via VideoSegments.xml file
		/// instead of rebuilding the whole index.
		/// </summary>
		/// <param name="videoDirectory">Camera's video directory.</param>
		/// <param name="segmentCount">How many video segments were calculated in the file.</param>
		/// <returns>The storage space, both protected and unprotected.</returns>
		public static StorageSpace DetectVideoSegmentsIndexDiskUsage(
			string videoDirectory,
			out int segmentCount)
		{
			StorageSpace diskSpaceUsed = new StorageSpace(0, 0, 0);
			segmentCount = 0;

			if (string.IsNullOrEmpty(videoDirectory) == false)
			{
				try
				{
					string fileName = Path.Combine(videoDirectory, _videoSegmentsXmlFileName);

					if (File.Exists(fileName))
					{
                        using (var reader = new XmlTextReader(fileName))
                        {
                            reader.XmlResolver = null;
                            reader.MoveToContent();
                            if (reader.NodeType == XmlNodeType.Element &&
                                reader.LocalName == "VideoSegments" &&
                                reader.NamespaceURI == _videoSegmentsNamespace)
                            {
                                var unprotectedBytes = reader.GetAttribute("unprotectedBytes");
                                var protectedBytes = reader.GetAttribute("protectedBytes");
                                var count = reader.GetAttribute("segmentCount");

                                diskSpaceUsed.UnprotectedBytes = XmlConvert.ToInt64(unprotectedBytes);
                                diskSpaceUsed.ProtectedBytes = XmlConvert.ToInt64(protectedBytes);
                                segmentCount = XmlConvert.ToInt32(count);
                            }
                        }
                    }
				}
				catch (Exception ex)
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Unexpected exception in {0} with videoDirectory='{1}': {2}",
									  MethodBase.GetCurrentMethod()?.Name,
									  videoDirectory,
									  ex));
				}
			}

			return diskSpaceUsed;
		}

		/// <summary>
		/// Deletes the file for a single video segment and removes the segment from
		/// the segments index after the file is deleted.
		/// 
		/// This function operates synchronously and fires the VideoSegmentRemoved, 
		/// VideoSegmentDeleting, and VideoSegmentDeleted events.
		/// 
		/// This method will fire the following VideoSegmentsIndex
		/// events:
		/// 
		/// VideoSegmentDeleting (gives the client a chance to cancel)
		/// VideoSegmentRemoved
		/// VideoSegmentDeleted
		/// 
		/// </summary>
		/// <param name="segment">The video segment to remove</param>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="OperationCanceledException"></exception>
		/// <exception cref="NotSupportedException"></exception>
		public void Delete(VideoSegment segment)
		{
			if (m_camera == null || m_videoFileManager == null)
				throw new InvalidOperationException();

			// First event gives client a chance to cancel the delete
			//
			VideoSegmentCancelEventArgs args = new VideoSegmentCancelEventArgs(segment);
			VideoSegmentDeleting.FireCancelableEventSync(this, args, G.EvrotecEventLog);
			if (args.Cancel)
				throw new OperationCanceledException();

			// Throw if the segment is protected
			//
			if (segment.IsProtected)
				throw new NotSupportedException(Properties.Resources.VideoFileManager_MustUnprotectSegmentBeforeItCanBeDeleted);

			// Delete video file, based on segment
			//
			m_videoFileManager.DeleteVideoFile(m_camera, segment);

			// Delete the segment from the index, and let the index clean up other resources 
			//  like callback to video file manager.
			//
			bool exists = Remove(segment);
			if (exists == false)
				throw new KeyNotFoundException();

			// Last two events... one is logging and the other is an event that notifies that the segment was removed
			//
			G.EvrotecEventLog.Write(LogLevel.Debug,
				string.Format(CultureInfo.InvariantCulture,
							  "{0} successfully deleted the video file for '{1}'.",
							  MethodBase.GetCurrentMethod()?.Name,
							  VideoIdFromVideoSegment(segment)));

			// And finally fire our deleted event
			//
			VideoSegmentDeleted.FireEventSync(this,
				new VideoSegmentEventArgs(segment, m_camera),
				G.EvrotecEventLog);
		}

		/// <summary>
		/// Deletes the file for all unprotected segments that have any intersection with the given
		/// date/time range and then removes those segments from the segments index.
		/// Created for bulk delete functionality.  The other version of Delete can be used
		/// to delete a single video segment / file.
		/// This function operates synchronously.
		/// 
		/// This method will fire the following VideoSegmentsIndex
		/// events:
		/// 
		/// VideoSegmentsDeleting (gives the client a chance to cancel)
		/// VideoSegmentRemoved (for each segment)
		/// VideoSegmentsDeleted
		/// </summary>
		/// <param name="startTimeMinInclusive"></param>
		/// <param name="startTimeMaxInclusive"></param>
		/// <returns>Number of video segments deleted, zero if no segments overlap that date range or no segments deleted.</returns>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="OperationCanceledException"></exception>
		/// <exception cref="KeyNotFoundException"></exception>
		public int DeleteInDateRange(
			DateTime startTimeMinInclusive,
			DateTime startTimeMaxInclusive,
			IDeleteVideoSegmentsProgress progressCallback)
		{
			if (m_camera == null || m_videoFileManager == null)
				throw new InvalidOperationException();

			DateTime filtimestart = DateTime.FromFileTime( 0 );

			if (startTimeMinInclusive < filtimestart)
				startTimeMinInclusive = filtimestart;

			// Get the segments that overlap with this date range.
			//
			List<VideoSegment> deletedSegments = FindInDateRange(startTimeMinInclusive, startTimeMaxInclusive, false);
			int count = deletedSegments.Count;
			if (count > 0)
			{
				// Remove protected segments
				//
				deletedSegments.RemoveAll((s) => s.IsProtected);
				count = deletedSegments.Count;
				if (count > 0)
				{
					// Give the client a chance to cancel the entire operation
					//
					VideoSegmentsCancelEventArgs args = new VideoSegmentsCancelEventArgs(deletedSegments);
					VideoSegmentsDeleting.FireCancelableEventSync(this, args, G.EvrotecEventLog);
					if (args.Cancel)
						throw new OperationCanceledException();

					if (progressCallback != null)
					{
						bool cancel = false;
						progressCallback.OnBeginCameraDeleteVideoSegments(m_camera, deletedSegments, ref cancel);
						if (cancel == true)
							throw new OperationCanceledException();
					}

					// Loop through them, remove each from the index, delete
					// the file and notify progress callback that we've deleted
					// the segment (not canceable).
					//
					foreach (VideoSegment segment in deletedSegments)
					{
						// Delete the video file first
						//
						m_videoFileManager.DeleteVideoFile(m_camera, segment);

						// Next remove it from the index
						//
						bool exists = Remove(segment);
						if (exists == false)
							throw new KeyNotFoundException();

						// Notify callbacks after the file is deleted but before
						// providing other post-delete callbacks.
						//
						if (progressCallback != null)
							progressCallback.OnVideoSegmentDeleted(m_camera, segment);
					}

					// Provide after deleted callbacks
					//
					if (progressCallback != null)
						progressCallback.OnEndCameraDeleteVideoSegments(m_camera);

					// And finally fire our deleted event
					//
					VideoSegmentsDeleted.FireEventSync(this,
						new VideoSegmentsEventArgs(deletedSegments),
						G.EvrotecEventLog);

					return count;
				}
			}

			return 0;
		}

		public VideoSegment AddForFile( string fileName )
		{
			VideoSegment newSegment = null;
			return newSegment;
		}

		/// <summary>
		/// Extract segment info from given filename and update the index to
		/// include the new segment.
		///
		/// Caller is still responsible for validating filename, and that it
		/// has the correct extension.
		///
		/// Assumes caller has already validated the file including:
		///
		///		File exists
		///		valid filename format
		///		valid (known to this app) extension
		///		file size > 10k
		///		file extension is legal for the short description
		///		file extension is legal for the long description
		///
		/// Why?  Because this method is only called in a few places, each of
		/// which is verifying the file with similar logic.  This avoids
		/// duplicate code.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public VideoSegment? IntegrateVideoFile(
			string fileName,
			VideoSegment.VideoSegmentType videoType,
			long startFileTime,
			long fileDuration100NS,
			long amountOfMotion100NS,
			long fileSizeBytes,
			bool isProtected,
			bool hasTriggeredEmailAlert,
			bool hasThumbnail,
			out string? newFileName)
		{
			newFileName = null;

			if (m_videoFileManager == null)
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "{0}: was called when the video file manager was null",
								  MethodBase.GetCurrentMethod()?.Name));
				return null;
			}

			// Check for overlaps before fully moving the file into the file structure.
			//
			bool canIntegrate = IntegrateVideoFile_CheckForOverlap(fileName, videoType, startFileTime, fileDuration100NS);
			if (canIntegrate == false)
				return null;

			// Create a partial segment
			//
			VideoSegment partialSegment = new VideoSegment(
				startFileTime,
				fileDuration100NS,
				amountOfMotion100NS,
				fileSizeBytes,
				isProtected,
				hasThumbnail,
				hasTriggeredEmailAlert,
				false,  // hasBeenUploadedToCloud
				videoType);

			// Move the file into it's normal directory location
			//
			bool moved = m_videoFileManager.MoveVideoFileIntoFileStructure(fileName, m_camera, partialSegment, out newFileName);

			// And now, add it to ourselves
			//
			if (moved)
				moved = Add(partialSegment);

			return moved == true ? partialSegment : null;
		}

		/// <summary>
		/// Add this video segment to the index.  Updates disk usage caches too.
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException"></exception>
		public bool Add(VideoSegment segment)
		{
			bool added = false;

			// Check parameters
			//
			if (segment != null)
			{
				lock (m_lock)
				{
					// Make sure the year index for this segment exists, and
					// if it doesn't exist then add it now.
					//
					VideoSegmentsYearIndex year = FindYearForSegment(segment.StartTime, true, true);
					if (year != null)
					{
						added = year.Add(segment);
						if (added)
							OnAdded(segment);
					}
				}
			}
			else
			{
				// I don't think it's a fatal error to receive a null value,
				// so just write an event and return false;
				//
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Camera {0} '{1}' ({2}), null segment received in {3}, ignoring, /H{4}",
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  MethodBase.GetCurrentMethod()?.Name,
								  m_camera.s8Index));
			}

			return added;
		}

		/// <summary>
		/// Adds a sorted range of segments to the index.
		///
		/// Caller must guarantee they are sorted and all from the same
		/// day, month and year time.
		///
		/// Updates disk usage caches too.
		/// </summary>
		/// <param name="segments"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException"></exception>
		public bool AddSortedRange( List<VideoSegment> segments)
		{
			if (segments == null || segments.Count < 1)
				return false;

			// Check that days are the same
			//
			if (segments.Count > 1)
			{
				DateTime startTime = segments[0].StartTime;
				if (startTime.Date != segments[segments.Count - 1].StartTime.Date)
				{
					return false;
				}
			}

			// Make sure the year index for this segment exists, and
			// if it doesn't exist then add it now.
			//
			bool added = false;
			lock (m_lock)
			{
				VideoSegmentsYearIndex year = FindYearForSegment(segments[0].StartTime, true, true);
				if (year != null)
				{
					added = year.AddSortedRange(segments);
					if (added)
						OnAddedSortedRange(segments);
				}
			}

			return added;

		}

		/// <summary>
		/// Remove this video segment from the index.  The file on disk is 
		/// unmodified.  The disk usage caches are updated.
		/// 
		/// This method is for internal usage by the index to update itself
		/// due to changes, and to maintain index 'version' integrigy
		/// during schema updates.  Clients *probably* want to use the
		/// Delete method instead which completely removes a video segment
		/// from disk and the index.
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException"></exception>
		public bool Remove(VideoSegment segment)
		{
			bool removed = false;

			// Check parameters
			//
			if (segment != null)
			{
				lock (m_lock)
				{
					VideoSegmentsYearIndex year = FindYearForSegment(segment.StartTime, false, false);
					if (year != null)
					{
						removed = year.Remove(segment);
						if (removed)
							OnRemoved(segment);
					}
				}
			}
			else
			{
				// I don't think it's a fatal error to receive a null value,
				// so just write an event and return false;
				//
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Camera {0} '{1}' ({2}), null segment received in {3}, ignoring, /H{4}",
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  MethodBase.GetCurrentMethod()?.Name,
								  m_camera.s8Index));
			}

			return removed;
		}

		/// <summary>
		/// Remove segments in given date range from the index.
		/// The files on disk are unmodified.  The caches are updated for disk
		/// usage and the earliest/latest segments.
		/// </summary>
		/// <param name="startTimeMinInclusive"></param>
		/// <param name="startTimeMaxInclusive"></param>
		/// <returns>The segments removed from the index.</returns>
		/// <exception cref="InvalidOperationException"></exception>
		public List<VideoSegment> RemoveDateRange(DateTime startTimeMinInclusive,
												   DateTime startTimeMaxInclusive)
		{
			List<VideoSegment> segmentsRemoved = new List<VideoSegment>();

			// Require min >= ticks=0
			//
			DateTime filetimestart = DateTime.FromFileTime( 0 );

			if (startTimeMinInclusive < filetimestart)
				startTimeMinInclusive = filetimestart;

			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount; ++yearIndex)
					{
						// Call the year by year
						//
						VideoSegmentsYearIndex year = m_yearIndexList[yearIndex];
						year.RemoveDateRange(startTimeMinInclusive,
											  startTimeMaxInclusive,
											  ref segmentsRemoved);
					}

					// send notification
					//
					if (segmentsRemoved.Count > 0)
						OnRemovedSortedRange(segmentsRemoved);
				}
			}

			return segmentsRemoved;
		}

		/// <summary>
		/// Clears all segments from the index.  This can be used
		/// with any version of the index and this function can be called
		/// before triggering a rebuild to wipe out an old index.
		/// </summary>
		/// <returns></returns>
		public void Clear()
		{
			lock (m_lock)
			{
				if (m_videoFileManagerCallback != null)
					m_videoFileManagerCallback.OnClearing(m_camera);

				// Release all index resources
				//
				m_diskSpaceUsed = new StorageSpace(0, 0, 0);
				m_yearIndexList.Clear();
				m_totalSegmentCount = 0;
				++m_changeCountSinceLastSave;
				m_earliestVideoSegment = null;
				m_earliestUnprotectedVideoSegment = null;
				m_latestVideoSegment = null;
				m_latestUnprotectedVideoSegment = null;
				m_rebuildAction = RebuildAction.None;
				m_rebuildDay = DateTime.FromFileTime( 0 );

				// The index is no longer loaded if it ever was
				//
				m_loadedSegmentsIndex = false;
				m_loadingSegmentsIndex = false;
				m_rebuildingSegmentsIndex = false;
			}
		}

		/// <summary>
		/// Update properties and if HasThumbnail actually changes, 
		/// raise events, update caches and mark index dirty.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="hasThumbnail"></param>
		public void SetVideoSegmentHasThumbnail(VideoSegment segment, bool hasThumbnail)
		{
			if (segment != null)
			{
				if (segment.HasThumbnail != hasThumbnail)
				{
					segment.HasThumbnail = hasThumbnail;
					OnVideoSegmentHasThumbnailChanged(segment);
				}
			}
		}

		/// <summary>
		/// Update properties and if IsProtected actually changes, 
		/// raise events, update caches and mark index dirty.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="isProtected"></param>
		public void SetVideoSegmentIsProtected(VideoSegment segment, bool isProtected)
		{
			if (segment != null)
			{
				if (segment.IsProtected != isProtected)
				{
					segment.IsProtected = isProtected;
					OnVideoSegmentIsProtectedChanged(segment);
				}
			}
		}

		/// <summary>
		/// Update properties and if TriggeredEmailAlert actually changes, 
		/// raise events, update caches and mark index dirty.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="triggeredEmailAlert"></param>
		public void SetVideoSegmentTriggeredEmailAlert(VideoSegment segment, bool triggeredEmailAlert)
		{
			if (segment != null)
			{
				if (segment.TriggeredEmailAlert != triggeredEmailAlert)
				{
					segment.TriggeredEmailAlert = triggeredEmailAlert;
					OnVideoSegmentTriggeredEmailAlertChanged(segment);
				}
			}
		}

		/// <summary>
		/// Update properties and if IsUploadedOnline actually changes, 
		/// raise events, update caches and mark index dirty.
		/// </summary>
		/// <param name="segment"></param>
		/// <param name="isUploadedOnline"></param>
		public void SetVideoSegmentIsUploadedOnline(VideoSegment segment, bool isUploadedOnline)
		{
			if (segment != null)
			{
				if (segment.IsUploadedOnline != isUploadedOnline)
				{
					segment.IsUploadedOnline = isUploadedOnline;
					OnVideoSegmentIsUploadedOnlineChanged(segment);
				}
			}
		}

		/// <summary>
		/// Returns the video segment that starts exactly at the given time,
		/// or null if there is none.
		/// </summary>
		/// <param name="startTimeExact"></param>
		/// <returns></returns>
		public VideoSegment? Find(DateTime startTimeExact)
		{
			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount; ++yearIndex)
					{
						// The find may return null
						//
						VideoSegment? segment = m_yearIndexList[yearIndex].Find(startTimeExact);
						if (segment != null)
							return segment;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns all segments that *partially* overlap with the given date range,
		/// and all that fullly overlap that range. 
		/// 
		/// The 'includePartiallyContainedSegmentBefore' flag lets you include one
		/// segment which partially overlaps the range at the start of the range, but which
		/// is technically outside of the range.  In other words, one segment can start
		/// before minDateTimeInclusive but can't end before the minDateTimeInclusive.
		/// </summary>
		/// <param name="startTimeMinInclusive"></param>
		/// <param name="startTimeMaxInclusive"></param>
		/// <param name="includePartiallyContainedSegmentBefore"></param>
		/// <returns></returns>
		public List<VideoSegment> FindInDateRange(DateTime startTimeMinInclusive,
												   DateTime startTimeMaxInclusive,
												   bool includePartiallyContainedSegmentBefore)
		{
			// Create result list
			//
			List<VideoSegment> results = new List<VideoSegment>();

			// Require min to >= 0 ticks
			//
			DateTime filestart = DateTime.FromFileTime( 0 );

			if (startTimeMinInclusive < filestart)
				startTimeMinInclusive = filestart;

			// If we do have any segments then search them
			//
			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					// This is a hack to get a partially overlapping segment in-between
					// 'Parent' totals (in region map thumbnails), and 'Sub' totals in the
					// video region map scroller.
					//
					if (includePartiallyContainedSegmentBefore)
					{
						// See if there is a segment that would partially overlap at the start
						// of the range.
						//
						VideoSegment segOld = FindLatestBefore(startTimeMinInclusive);
						if (segOld != null && segOld.EndTime >= startTimeMinInclusive)
						{
							// The old segment is partially overlapping, include it in the
							// results.
							//
							results.Add(segOld);
						}
					}

					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount; ++yearIndex)
					{
						// Ask each of the years
						//
						VideoSegmentsYearIndex year = m_yearIndexList[yearIndex];
						year.FindInDateRange( startTimeMinInclusive,
											   startTimeMaxInclusive,
											   ref results );
					}
				}
			}

			return results;
		}

		/// <summary>
		/// Returns the video segment with the earliest start time
		/// that falls after the given date/time.
		/// </summary>
		/// <param name="startTimeMinExclusive"></param>
		/// <returns></returns>
		public VideoSegment FindEarliestAfter(DateTime startTimeMinExclusive)
		{
			// We implement this by creating a pretend segment that starts
			// at the target time and searching for the first segment after it.
			//
			VideoSegment segmentBeforeTarget = new VideoSegment( startTimeMinExclusive.ToFileTime() );

			// Use the segment find function
			//
			return FindEarliestAfter(segmentBeforeTarget);
		}

		/// <summary>
		/// This method finds the first segment that occurs after the one
		/// given.  This is a time-based find, and segments are sorted so that
		/// the first segment is the one with the earliest time.
		/// </summary>
		/// <param name="segmentBeforeTarget"></param>
		/// <returns></returns>
		public VideoSegment? FindEarliestAfter(VideoSegment segmentBeforeTarget)
		{
			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount; ++yearIndex)
					{
						// Call each of the year indexes
						//
						VideoSegment? segment = m_yearIndexList[yearIndex].FindEarliestAfter(segmentBeforeTarget);
						if (segment != null)
							return segment;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the earliest video segment that starts on or after
		/// the given date/time, or that is still running at that time.
		/// </summary>
		/// <param name="startTimeMinInclusive"></param>
		/// <returns></returns>
		public VideoSegment? FindEarliestOnOrAfter(DateTime startTimeMinInclusive)
		{
			DateTime filestart = DateTime.FromFileTime( 0 );

			if (startTimeMinInclusive < filestart)
				startTimeMinInclusive = filestart;

			// First try to find one that starts *exactly* on this time
			//
			VideoSegment? res = Find(startTimeMinInclusive);

			//  Next see if there are any segments that partially overlap..
			//
			if (res == null)
			{
				// See if there is a segment that would partially overlap at the start
				// of the range.
				//
				VideoSegment oldseg = FindLatestBefore(startTimeMinInclusive);
				if (oldseg != null && oldseg.EndTime > startTimeMinInclusive)
				{
					// The old segment is partially overlapping and should be included in the
					// results that we return.
					//
					res = oldseg;
				}
			}

			// Otherwise use the first video segment after the start time.
			//
			if (res == null)
				res = FindEarliestAfter(startTimeMinInclusive);

			return res;
		}

		/// <summary>
		/// This method finds the first segment in this index, which
		/// is the video segment with the earliest start time.
		/// </summary>
		/// <returns></returns>
		public VideoSegment? FindEarliest()
		{
			VideoSegment? segment = null;
			if (m_yearIndexList.Count > 0)
			{
				lock (m_lock)
				{
					// Find earliest segment in the index.
					//
					if (m_yearIndexList.Count > 0)
						segment = m_yearIndexList[0].FindEarliest();
				}
			}

			return segment;
		}

		/// <summary>
		/// Returns the requested number of segments in the index, starting
		/// with the one that occurs earliest in time.
		/// </summary>
		/// <returns></returns>
		public List<VideoSegment> FindEarliest(int count)
		{
			// create return value
			//
			List<VideoSegment> segments = new List<VideoSegment>();

			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					int segmentCount = 0;
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount && segmentCount < count; ++yearIndex)
					{
						// Call each of the year indexes
						//
						segmentCount += m_yearIndexList[yearIndex].FindEarliest(count - segmentCount, ref segments);
					}
				}
			}

			return segments;
		}

		/// <summary>
		/// This method finds a segment with the latest start time, which is
		/// the segment that starts closest to but before the given DateTime.
		/// </summary>
		/// <param name="startTimeMaxExclusive"></param>
		/// <returns></returns>
		public VideoSegment? FindLatestBefore(DateTime startTimeMaxExclusive)
		{
			// We implement this by creating a pretend segment that starts
			// at the target time and searching for the last segment before it.
			//
			VideoSegment segmentAfterTarget = new VideoSegment( startTimeMaxExclusive.ToFileTime() );

			// Use the segment find function
			//
			return FindLatestBefore(segmentAfterTarget);
		}

		/// <summary>
		/// This method finds a segment with the latest start time, which is
		/// the segment that starts closest to but still before the given segment.
		/// </summary>
		/// <param name="segmentAfterTarget"></param>
		/// <returns></returns>
		public VideoSegment? FindLatestBefore(VideoSegment segmentAfterTarget)
		{
			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = yearCount - 1; yearIndex >= 0; --yearIndex)
					{
						// Call the years
						//
						VideoSegment? segment = m_yearIndexList[yearIndex].FindLatestBefore(segmentAfterTarget);
						if (segment != null)
							return segment;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// This method finds the latest video segment in this index.
		/// </summary>
		/// <returns></returns>
		public VideoSegment? FindLatest()
		{
			VideoSegment? segment = null;
			if (m_yearIndexList.Count > 0)
			{
				lock (m_lock)
				{
					// Find latest segment in the index.  We don't use 
					// FindLatestBefore because we want to return the
					// last (latest) segment in this index.
					//
					if (m_yearIndexList.Count > 0)
						segment = m_yearIndexList[m_yearIndexList.Count - 1].FindLatest();
				}
			}

			return segment;
		}

		/// <summary>
		/// Returns the requested number of segments in the index, starting
		/// with the one that occurs latest in time and moving backwards to
		/// the one which occurs earliest in time.
		/// </summary>
		/// <returns></returns>
		public List<VideoSegment> FindLatest(int count)
		{
			// create return value
			//
			List<VideoSegment> segments = new List<VideoSegment>();

			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					int segmentCount = 0;
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = yearCount - 1; yearIndex >= 0 && segmentCount < count; --yearIndex)
					{
						// Call the year indexes
						//
						segmentCount += m_yearIndexList[yearIndex].FindLatest(count - segmentCount, ref segments);
					}
				}
			}

			return segments;
		}

		/// <summary>
		/// Performs an 'and' search for ranges of segments based on date/time,
		/// size, duration and other factors.  The search is designed to return
		/// a list of segment records for all segments that match all of the criteria.
		/// </summary>
		/// <param name="startTimeMinInclusive100ns"></param>
		/// <param name="startTimeMaxInclusive100ns"></param>
		/// <param name="durationMinInclusive100ns"></param>
		/// <param name="durationMaxInclusive100ns"></param>
		/// <param name="amountOfMotionMinInclusive100ns"></param>
		/// <param name="amountOfMotionMaxInclusive100ns"></param>
		/// <param name="fileSizeMinInclusive"></param>
		/// <param name="fileSizeMaxInclusive"></param>
		/// <param name="amountOfMotionRatioMinInclusive"></param>
		/// <param name="amountOfMotionRatioMaxInclusive"></param>
		/// <param name="bytesPerSecondMinInclusive"></param>
		/// <param name="bytesPerSecondMaxInclusive"></param>
		/// <param name="isProtected"></param>
		/// <param name="triggeredEmailAlert"></param>
		/// <returns></returns>
		public List<VideoSegmentWithCamera> Find(long startTimeMinInclusive100ns,
											long startTimeMaxInclusive100ns,
											long durationMinInclusive100ns,
											long durationMaxInclusive100ns,
											long amountOfMotionMinInclusive100ns,
											long amountOfMotionMaxInclusive100ns,
											long fileSizeMinInclusive,
											long fileSizeMaxInclusive,
											Nullable<float> amountOfMotionRatioMinInclusive,
											Nullable<float> amountOfMotionRatioMaxInclusive,
											Nullable<float> bytesPerSecondMinInclusive,
											Nullable<float> bytesPerSecondMaxInclusive,
											Nullable<bool> isProtected,
											Nullable<bool> triggeredEmailAlert)
		{
			var results = new List<VideoSegmentWithCamera>();

			Find(startTimeMinInclusive100ns,
				startTimeMaxInclusive100ns,
				durationMinInclusive100ns,
				durationMaxInclusive100ns,
				amountOfMotionMinInclusive100ns,
				amountOfMotionMaxInclusive100ns,
				fileSizeMinInclusive,
				fileSizeMaxInclusive,
				amountOfMotionRatioMinInclusive,
				amountOfMotionRatioMaxInclusive,
				bytesPerSecondMinInclusive,
				bytesPerSecondMaxInclusive,
				isProtected,
				triggeredEmailAlert,
				ref results);

			return results;
		}

		public int Find(long startTimeMinInclusive100ns,
						long startTimeMaxInclusive100ns,
						long durationMinInclusive100ns,
						long durationMaxInclusive100ns,
						long amountOfMotionMinInclusive100ns,
						long amountOfMotionMaxInclusive100ns,
						long fileSizeMinInclusive,
						long fileSizeMaxInclusive,
						Nullable<float> amountOfMotionRatioMinInclusive,
						Nullable<float> amountOfMotionRatioMaxInclusive,
						Nullable<float> bytesPerSecondMinInclusive,
						Nullable<float> bytesPerSecondMaxInclusive,
						Nullable<bool> isProtected,
						Nullable<bool> triggeredEmailAlert,
						ref List<VideoSegmentWithCamera> results)
		{
			// Find the matching segments in each year index.  The search results
			// are returned as a list of video segments with the camera object of
			// this index.
			//
			int totalSegmentsFound = 0;

			int yearCount = m_yearIndexList.Count;
			if (yearCount > 0)
			{
				lock (m_lock)
				{
					yearCount = m_yearIndexList.Count;
					for (int yearIndex = 0; yearIndex < yearCount; ++yearIndex)
					{
						VideoSegmentsYearIndex year = m_yearIndexList[yearIndex];

						totalSegmentsFound += year.Find(startTimeMinInclusive100ns,
														startTimeMaxInclusive100ns,
														durationMinInclusive100ns,
														durationMaxInclusive100ns,
														amountOfMotionMinInclusive100ns,
														amountOfMotionMaxInclusive100ns,
														fileSizeMinInclusive,
														fileSizeMaxInclusive,
														amountOfMotionRatioMinInclusive,
														amountOfMotionRatioMaxInclusive,
														bytesPerSecondMinInclusive,
														bytesPerSecondMaxInclusive,
														isProtected,
														triggeredEmailAlert,
														m_camera,
														ref results);
					}
				}
			}

			return totalSegmentsFound;
		}

		/// <summary>
		/// Given the current context, which includes the MAC address of this
		/// index's camera and the video segment, return a string that uniquely
		/// identifies the segment.
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		public string? VideoIdFromVideoSegment(VideoSegment segment)
		{
			if (segment != null && m_camera != null)
			{
				return string.Format(CultureInfo.InvariantCulture,
									 "{0}\\{1}",
									 m_camera.strMacAddress_Camera,
									 XmlConvert.ToString(segment.StartTime, XmlDateTimeSerializationMode.Local));
			}

			return null;
		}

		/// <summary>
		/// Given the current context, which includes this index's
		/// camera and our video file manager, return the full file path
		/// to the video file that is represented by that segment.
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		public string? FullFilePathFromVideoSegment(VideoSegment segment)
		{
			if (m_videoFileManager != null && m_camera != null)
			{
				return m_videoFileManager.GetFullFilePathForVideoSegment(m_camera, segment);
			}

			return null;
		}

		/// <summary>
		/// Given the videoId string, return the VideoSegment that it identifies.
		/// </summary>
		/// <param name="videoId"></param>
		/// <returns></returns>
		public VideoSegment? VideoSegmentFromVideoId(string videoId)
		{
			if (m_camera != null && videoId != null)
			{
				// Look for a camera MAC address followed by a timestamp
				//
				int backslashIndex = videoId.IndexOfAny(new[] { '\\', '/' });
				if (backslashIndex >= 0)
				{
					// Get the camera MAC address
					//

					string? leftpart = videoId.Substring(0, backslashIndex);

					if (leftpart == m_camera.strMacAddress_Camera)
					{
						// Get the datetimestamp
						//
						string timestamp = videoId.Substring(backslashIndex + 1);
						if (string.IsNullOrEmpty(timestamp) == false)
						{
							// Stuff time part into a date time
							//
							DateTime segmentStartTime;
							try
							{
								// Note that the initial version that created filenames
								// ran them through an XmlConvert ToString method
								// that caused :'s to be converted into %3A's so they
								// wouldn't break the integrity of the filename.  These
								// %3A's were saved for many versions, and then we 
								// intentionally changed the behavior to use _'s in the
								// file names instead of %3A's or :'s so we could get rid
								// of our special case of converting filenames into
								// safe-for-windows, XML-formatted file names.  That said
								// we need to use XmlConvert.ToDateTime here because
								// it will automatically convert any %3A's back into :'s
								// and decode the XML encoded string for us.
								//
								segmentStartTime = XmlConvert.ToDateTime(timestamp, XmlDateTimeSerializationMode.Local);

								// Find the matching segment
								//
								return Find(segmentStartTime);
							}
							catch (Exception ex)
							{
								G.EvrotecEventLog.Write(LogLevel.Error,
									string.Format(CultureInfo.InvariantCulture,
												  "Unexpected exception in {0}: {1}",
												  MethodBase.GetCurrentMethod()?.Name,
												  ex));
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Loads the segments index from disk.  If for some reason the segments
		/// index cannot be loaded from disk, or no segments are loaded, then the
		/// code will rebuild the index from the video files.
		/// </summary>
		/// <param name="progressCallback"></param>
		/// <returns>The number of segments loaded from the index file.</returns>
		public int Load(ILoadSegmentsIndexProgress progressCallback)
		{
			if (m_camera == null ||
				m_videoFileManager == null)
			{
				return 0;
			}

			// Give the client one chance to cancel
			//
			CancelEventArgs args = new CancelEventArgs(false);
			Loading.FireCancelableEventSync(this, args, G.EvrotecEventLog);
			if (args.Cancel)
				throw new OperationCanceledException();

			// Default return value
			//
			int segmentsLoaded = 0;

			// Get directory where rebuilt files will go
			//
			string rootDir = m_videoFileManager.GetNominalCameraVideoDirectory(m_camera);

			// make sure it exists
			//
			if (Directory.Exists(rootDir))
			{
				// xml index file to use
				//
				string fileName = Path.Combine(rootDir, _videoSegmentsXmlFileName);

				// load the segments from disk
				//
				segmentsLoaded = LoadSegmentsXmlFile(fileName, progressCallback);
			}
			else
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "{0}.{1}: The directory '{2}' was not found for Camera {3} '{4}' ({5}). /H{6}",
								  MethodBase.GetCurrentMethod()?.DeclaringType?.Name,
								  MethodBase.GetCurrentMethod()?.Name,
								  rootDir,
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  m_camera.s8Index));
			}

			// Index now loaded
			//
			Loaded.FireEventSync(this, EventArgs.Empty, G.EvrotecEventLog);

			return segmentsLoaded;
		}

		/// <summary>
		/// Writes all segments from the index to VideoSegments.xml in the
		/// camera's video directory.
		/// </summary>
		/// <param name="progressCallback"></param>
		public int Save(ISaveSegmentsIndexProgress progressCallback)
		{
			// Clean save, which also clears any pending rebuild marker
			//
			return Save(
				true,
				progressCallback);
		}

		/// <summary>
		/// Rebuilds the index from all of the video files in the camera's
		/// video directory and saves it to disk.
		/// </summary>
		/// <param name="progressCallback"></param>
		/// <returns></returns>
		public int Rebuild(IRebuildVideoSegmentsIndexProgress progressCallback)
		{
			return RebuildInDateRange(
				DateTime.MinValue,
				DateTime.MaxValue,
				progressCallback);
		}

		/// <summary>
		/// Rebuilds the part of the index that covers the given date range from
		/// the video files on disk, and saves the index.
		/// 
		/// If a rebuild is already in progress then nothing is rebuilt.
		/// </summary>
		/// <param name="startTimeMinInclusive"></param>
		/// <param name="startTimeMaxInclusive"></param>
		/// <param name="progressCallback"></param>
		/// <returns></returns>
		public int RebuildInDateRange(DateTime startTimeMinInclusive,
										  DateTime startTimeMaxInclusive,
										  IRebuildVideoSegmentsIndexProgress progressCallback)
		{
			if (m_camera == null || m_videoFileManagerCallback == null)
				return 0;

			// Default return value
			//
			int segmentsLoaded = 0;

			// Give the client one chance to cancel
			//
			VideoSegmentsIndexRebuildingCancelEventArgs args = new VideoSegmentsIndexRebuildingCancelEventArgs(startTimeMinInclusive,
																											   startTimeMaxInclusive);
			Rebuilding.FireCancelableEventSync(this, args, G.EvrotecEventLog);
			if (args.Cancel)
				throw new OperationCanceledException();

			// Require min >= ticks=0
			//
			DateTime filestart = DateTime.FromFileTime( 0 );

			if (startTimeMinInclusive < filestart)
				startTimeMinInclusive = filestart;

			// Initiate rebuild
			//
			lock (m_lock)
			{
				// If we are already rebuilding, then don't do anything
				//
				if (m_rebuildingSegmentsIndex == false)
				{
					// Clear some space in the index if we are just
					// rebuilding a date range.
					//
					if (m_earliestVideoSegment != null && m_latestVideoSegment != null)
					{
						if (startTimeMinInclusive < m_earliestVideoSegment.StartTime &&
							startTimeMaxInclusive > m_latestVideoSegment.StartTime)
						{
							// This rebuild should cover all segments in the video
							// directory.  Clear the index of all relevant segments
							// (essentially all of them) just to free memory space
							// right away instead of at the very end or using a union
							// to setup a new index while the old index is still in use.
							//
							Clear();
						}
						else
						{
							// This rebuild will only check part of the date range
							// that the index is interested in.  So let's dump all of
							// the index items in the given date range, and then proceed
							// as normal.
							//
							RemoveDateRange(startTimeMinInclusive,
											 startTimeMaxInclusive);
						}
					}

					// Mark us as rebuilding
					//
					m_rebuildingSegmentsIndex = true;

					// Mark the index for rebuild so if the app crashes
					// we will pick up again with the rebuild.
					//
					m_rebuildAction = RebuildAction.Full;
					Save(false, null);

					try
					{
						segmentsLoaded = m_videoFileManagerCallback.RebuildSegmentsIndexFromFiles(
							m_camera,
							startTimeMinInclusive,
							startTimeMaxInclusive,
							progressCallback);
					}
					finally
					{
						// Mark us as rebuilt
						//
						m_rebuildingSegmentsIndex = false;
					}

					// Save the rebuilt index and clear the rebuild marker.
					//
					Save(true, null);
				}
			}

			// Index now rebuilt
			//
			VideoSegmentsIndexRebuiltEventArgs eargs = new VideoSegmentsIndexRebuiltEventArgs(startTimeMinInclusive,
																							   startTimeMaxInclusive,
																							   segmentsLoaded);
			Rebuilt.FireEventSync(this, eargs, G.EvrotecEventLog);

			return segmentsLoaded;
		}

		private int LoadSegmentsXmlFile(
			string fileName,
			ILoadSegmentsIndexProgress progressCallback)
		{
			// Default return value
			//
			int segmentsLoaded = 0;

			// Include all storage space in the index segments, and in root tag of xml
			//
			StorageSpace rootSpace = null;

			bool cancel = false;
			if (progressCallback != null && m_camera != null)
			{
				progressCallback.OnBeginCameraSegmentsIndexLoad(m_camera, ref cancel);
				if (cancel)
					return 0;
			}

			try
			{
				// Discard anything already in the index
				//
				Clear();

				// Remember that we are plowing through thousands of times
				// of this same string, hot).  Therefore we increase performance
				// by binary comparing items in the file, but first reference that
				// same string from the *addrefed* nametable.
				//
				// Add our strings to the nametable.
				//
				XmlNameTable tabNames = new NameTable();
				object oNameTab_VideoSegments = tabNames.Add("VideoSegments");
				object oNameTab_Segment = tabNames.Add("Segment");
				object oNameTab_Namespace = tabNames.Add(_videoSegmentsNamespace);

				// We are loading from disk instead of rebuilding the index, so we don't
				// want this flag to be set yet.
				//
				m_loadingSegmentsIndex = true;
				m_loadedSegmentsIndex = false;
				if (!G.bConvertingAllCameras)
					m_rebuildAction = RebuildAction.Full;
				else
					m_rebuildAction = RebuildAction.None;

				using (var reader = new XmlTextReader(fileName, tabNames))
				{
					reader.XmlResolver = null;
					reader.MoveToContent();
					if (reader.NodeType == XmlNodeType.Element &&
						(object)reader.LocalName == oNameTab_VideoSegments && // Fast String Compare (Object)
						(object)reader.NamespaceURI == oNameTab_Namespace) // Fast string Compare (Object)
					{
						// Default version
						//
						Version version = new Version(1, 0);

						// Read root -- find out which rebuild method was used
						//
						rootSpace = ReadRootXmlNode(reader, out version);

						if (m_rebuildAction != RebuildAction.Full)
						{
							// Read all segments
							//
							while (reader.Read())
							{
								if (reader.NodeType == XmlNodeType.Element &&
									(object)reader.LocalName == oNameTab_Segment && // Fast String Compare (Object)
									(object)reader.NamespaceURI == oNameTab_Namespace) // Fast String Compare (Object)
								{
									// Fill in video segment data from Xml file and
									// then integrate the segment into the position
									// that belongs in our video segments index.
									//
									VideoSegment segment = VideoSegment.CreateFromXmlReader(reader);
									bool added = Add(segment);
									if (added)
										++segmentsLoaded;
								}
							}

							// Setup so nothing else changes until the next
							// time we need to write.
							//
							m_changeCountSinceLastSave = 0;
							m_timeOfLastSave = DateTime.Now;

							// Clear loading flag
							//
							m_loadedSegmentsIndex = true;

							// Initiate a full rebuild to find all data, if we can't
							// load any segments at all.  Note that we don't
							// rebuild if we're indexing multiple cameras.
							//
							if (segmentsLoaded == 0 && !G.bConvertingAllCameras)
								m_rebuildAction = RebuildAction.Full;
						}
					}
				}
			}
			catch (FileNotFoundException)
			{
				// No index file is OK the first time we run with a new camera
				// or with just updated code (intentional index reset).
				//
				if (!G.bConvertingAllCameras)
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Camera {0} '{1}' ({2}), no '{3}' file found in {4}.  Triggering full rebuild. /H{5}",
									  m_camera.s8CameraNumber,
									  m_camera.strCamNameNotNullOrEmpty,
									  m_camera.strMacAddress_Camera,
									  Path.GetFileName(fileName),
									  MethodBase.GetCurrentMethod()?.Name,
									  m_camera.s8Index));

					// Return with an empty segment index just in case
					//
					segmentsLoaded = 0;

					// Rebuild
					//
					m_rebuildAction = RebuildAction.Full;
				}
			}
			catch (Exception ex)
			{
				// Log any other errors we encounter.
				//
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Camera {0} '{1}' ({2}), an unexpected exception occurred in {3}.  Triggering full rebuild:\r\n{4}",
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  MethodBase.GetCurrentMethod()?.Name,
								  ex));

				// Return with an empty segment index just in case
				//
				segmentsLoaded = 0;

				// Rebuild
				//
				m_rebuildAction = RebuildAction.Full;
			}
			finally
			{
				// We can write now
				//
				m_loadingSegmentsIndex = false;

				// Log that we are rebuilding if we know that's what we set
				//
				if (m_rebuildAction != RebuildAction.None)
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Camera {0} '{1}' ({2}), {3}, rebuild action: {4}, /H{5}",
									  m_camera.s8CameraNumber,
									  m_camera.strCamNameNotNullOrEmpty,
									  m_camera.strMacAddress_Camera,
									  MethodBase.GetCurrentMethod()?.Name,
									  m_rebuildAction == RebuildAction.Day ? string.Format("{0} ({1:yyyy-MM-dd})", m_rebuildAction, m_rebuildDay) : m_rebuildAction.ToString(),
									  m_camera.s8Index));
				}
			}

			// If we have trouble log it
			//
			if (rootSpace == null || !m_loadedSegmentsIndex)
			{
				string msg = string.Format(CultureInfo.InvariantCulture,
					"Failed to load segments index file for Camera {0} '{1}' ({2}) /H{3}",
					m_camera.s8CameraNumber,
					m_camera.strCamNameNotNullOrEmpty,
					m_camera.strMacAddress_Camera,
					m_camera.s8Index);

				G.EvrotecEventLog.Write(LogLevel.Error, msg);
			}
			else if 
				(rootSpace.ProtectedBytes != DiskSpaceUsed.ProtectedBytes ||
				rootSpace.UnprotectedBytes != DiskSpaceUsed.UnprotectedBytes)
			{
				// Log a mismatch
				//
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Camera {0} '{1}' ({2}), {3}, mismatch in root storage space and actual storage space.  Root: {4}U, {5}P, Actual: {6}U, {7}P, /H{8}",
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  MethodBase.GetCurrentMethod()?.Name,
								  rootSpace.UnprotectedBytes,
								  rootSpace.ProtectedBytes,
								  DiskSpaceUsed.UnprotectedBytes,
								  DiskSpaceUsed.ProtectedBytes,
								  m_camera.s8Index));
			}

			// If we have trouble rebuild the index right away
			//
			switch (m_rebuildAction)
			{
				case RebuildAction.Full:
					Rebuild(null);
					m_loadedSegmentsIndex = true;
					break;

				case RebuildAction.Day:
					RebuildInDateRange(
						m_rebuildDay.Date, 
						m_rebuildDay.Date.AddDays(1).AddTicks(-1),
						null);
					m_loadedSegmentsIndex = true;
					break;
			}

			if (progressCallback != null && m_camera != null)
			{
				progressCallback.OnEndCameraSegmentsIndexLoad(m_camera);
			}

			// Index can return its segments now!
			//
			return segmentsLoaded;
		}

		private int Save(
			bool cleanSave,
			ISaveSegmentsIndexProgress progressCallback)
		{
			if (m_camera == null ||
				m_videoFileManager == null)
			{
				return 0;
			}

			// In-process cancelable event
			//
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs(false);
			Saving.FireCancelableEventSync(this, args, G.EvrotecEventLog);
			if (args.Cancel)
				throw new OperationCanceledException();

			// Use this later if we're cleaning the index
			//
			string rootDir = null;

			// Default return value
			//
			int segmentsSaved = 0;

			// Get directory where rebuilt files will go
			//
			if (Count > 0)
			{
				// Call this method to ensure that the directory gets created.
				//
				rootDir = m_videoFileManager.EnsureCameraVideoDirectory(m_camera);
			}
			else
			{
				// If the index is empty, then we don't need the directory
				// to be created for it.
				//
				rootDir = m_videoFileManager.GetNominalCameraVideoDirectory(m_camera);
			}

			// make sure it exists
			//
			if (Directory.Exists(rootDir))
			{
				// xml index file to use
				//
				string fileName = Path.Combine(rootDir, _videoSegmentsXmlFileName);

				// Save the segments to disk
				//
				segmentsSaved = SaveSegmentsXmlFile(cleanSave, fileName, progressCallback);
			}
			else
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "{0}.{1}: The directory '{2}' was not found for Camera {3} '{4}' ({5}). /H{6}",
								  MethodBase.GetCurrentMethod()?.DeclaringType?.Name,
								  MethodBase.GetCurrentMethod()?.Name,
								  rootDir,
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  m_camera.s8Index));
			}

			// done saving, event to notify listeners
			//
			Saved.FireEventSync(this, EventArgs.Empty, G.EvrotecEventLog);

			// Return the number of segments saved
			//
			return segmentsSaved;
		}

		private int SaveSegmentsXmlFile(
			bool cleanSave,
			string? fileName,
			ISaveSegmentsIndexProgress progressCallback)
		{
			if (m_camera == null ||
				m_videoFileManager == null)
			{
				return 0;
			}

			// Is this even needed to write out?
			//
			if (m_changeCountSinceLastSave == 0 && m_rebuildAction == RebuildAction.None && File.Exists(fileName))
				return 0;

			// Return value
			//
			int totalSegmentsSaved = 0;

			// Make sure we can even save files
			//
			if (Directory.Exists(Path.GetDirectoryName(fileName)))
			{
				int indexCounter = Count;
				
				bool cancel = false;
				if (progressCallback != null)
				{
					progressCallback.OnBeginCameraSegmentsIndexSave(m_camera, indexCounter, ref cancel);
					if (cancel)
						return totalSegmentsSaved;
				}

				if (fileName != null)
				{
					// Lock the index so it won't get modified while we're saving it.
					//
					lock (m_lock)
					{
						// Save to a temporary file so we can replace the destination
						// if we already have one or try a filerename if we don't
						//
						string saveFileName = fileName + ".tmp";

						try
						{
							if (File.Exists(saveFileName))
								G.DeleteFile(saveFileName, false);
						}
						catch (Exception e)
						{
							G.EvrotecEventLog.Write(LogLevel.Error,
								string.Format(CultureInfo.InvariantCulture,
											  "Unhandled exception deleting temporary segment index file '{0}' in {1}: {2}",
											  saveFileName,
											  MethodBase.GetCurrentMethod()?.Name,
											  e));
						}

						// A clean save clears the rebuild marker, otherwise
						// we keep it.
						//
						if (cleanSave)
						{
							// If we're working enough to be saving this, we already
							// either did a rebuild, we don't need one, or we tried enough
							// times to remain out of sync with the file system.
							//
							m_rebuildAction = RebuildAction.None;
							m_rebuildDay = DateTime.FromFileTime( 0 );
						}

						// Write an index to the file
						//
						totalSegmentsSaved = SaveSegmentsXmlFileCore(saveFileName);
						bool written = totalSegmentsSaved >= 0;
						if (!written)
							totalSegmentsSaved = 0;

						// Log a save event
						//
						if (!m_camera.bIsDeleted)
						{
							G.EvrotecEventLog.Write(LogLevel.Debug,
								string.Format(CultureInfo.InvariantCulture,
											  "Camera {0} '{1}' ({2}), {3} segments saved, /H{4}",
											  m_camera.s8CameraNumber,
											  m_camera.strCamNameNotNullOrEmpty,
											  m_camera.strMacAddress_Camera,
											  totalSegmentsSaved,
											  m_camera.s8Index));
						}
						else
						{
							// These index saves are important to track.
							//
							G.EvrotecEventLog.Write(LogLevel.Error,
								string.Format(CultureInfo.InvariantCulture,
								              "Deleted Camera '{0}' ({1}), {2} segments saved.",
											  m_camera.strCamNameNotNullOrEmpty,
											  m_camera.strMacAddress_Camera,
											  totalSegmentsSaved));
						}
							

						try
						{
							if (!written)
								throw new IOException("The temporary segment index file was not written completely.");

							// Use more efficient Replace if we can
							//
							if (File.Exists(fileName))
								File.Replace(saveFileName, fileName, null, true);
							else
								File.Move(saveFileName, fileName);

							m_changeCountSinceLastSave = 0;
							m_timeOfLastSave = DateTime.Now;
						}
						catch (Exception e)
						{
							G.EvrotecEventLog.Write(LogLevel.Error,
								string.Format(CultureInfo.InvariantCulture,
											  "Failed to copy temp segment index file to destination '{0}'. {1}",
											  fileName,
											  e));
						}

						// Provide final progress callback
						//
						if (progressCallback != null)
						{
							progressCallback.OnEndCameraSegmentsIndexSave(m_camera, totalSegmentsSaved);
						}
					}
				}
			}

			return totalSegmentsSaved;
		}

		private int SaveSegmentsXmlFileCore(string fileName)
		{
			int segmentsSaved = 0;

			try
			{
				// Open and setup file
				//
				using (var writer = new XmlTextWriter(fileName, Encoding.UTF8))
				{
					writer.Formatting = Formatting.Indented;
					writer.Indentation = 1;
					writer.IndentChar = '\t';
					writer.Namespaces = true;
					writer.QuoteChar = '\"';
					writer.WriteStartDocument();

					// Some basics
					//
					writer.WriteStartElement("VideoSegments", _videoSegmentsNamespace);
					{
						// Lock the index while we're reading it
						//
						lock (m_lock)
						{
							// Write data to root
							//
							WriteRootXmlNodeAttributes(writer);

							int yearCount = m_yearIndexList.Count;
							for (int i = 0; i < yearCount; ++i)
							{
								// Write out the year index
								//
								VideoSegmentsYearIndex year = m_yearIndexList[i];
								segmentsSaved += year.Save(writer);
							}
						}
					}
					writer.WriteEndElement();

					// Close file out
					//
					writer.WriteEndDocument();
					writer.Flush();
				}
			}
			catch (Exception ex)
			{
				// Write an event.  The method will return -1 so the
				// incomplete file is not used.
				//
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Unhandled exception in {0}.  Aborting write. {1}",
								  MethodBase.GetCurrentMethod()?.Name,
								  ex));
				segmentsSaved = -1;
			}

			return segmentsSaved;
		}

		/// <summary>
		/// Reads the attributes of the root node of the segments index file: the
		/// version, the disk space used and the rebuild state.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private Syriren.Core.Types.StorageSpace ReadRootXmlNode(
			XmlReader reader,
			out Version version)
		{
			// Default version is 1.0
			//
			version = new Version(1, 0);

			// Here are the raw attributes as they exist in the file....
			// some of them will not be valid values.
			//
			string? unprotectedBytes = reader.GetAttribute("unprotectedBytes");
			string? protectedBytes = reader.GetAttribute("protectedBytes");
			string? needsRebuild = reader.GetAttribute("needsRebuild");
			string? segmentCount = reader.GetAttribute("segmentCount");

			// Parsing results
			//
			StorageSpace diskSpaceUsed = new StorageSpace(0, 0, 0);

			try
			{
				// Parse version number if we have one.  Otherwise leave version at input default.
				//
				string? ver = reader.GetAttribute("version");
				if (ver != null)
				{
					version = new Version(ver);
				}

				// Assign values to sub-vars, but only if we have them.  Not sure how we can not.
				//
				if (unprotectedBytes != null)
				{
					diskSpaceUsed.UnprotectedBytes = XmlConvert.ToInt64(unprotectedBytes);
				}
				else
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Camera {0} '{1}' ({2}), {3}, \"unprotectedBytes\" was null, /H{4}",
									  m_camera.s8CameraNumber,
									  m_camera.strCamNameNotNullOrEmpty,
									  m_camera.strMacAddress_Camera,
									  MethodBase.GetCurrentMethod()?.Name,
									  m_camera.s8Index));
				}

				if (protectedBytes != null)
				{
					diskSpaceUsed.ProtectedBytes = XmlConvert.ToInt64(protectedBytes);
				}
				else
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Camera {0} '{1}' ({2}), {3}, \"protectedBytes\" was null, /H{4}",
									  m_camera.s8CameraNumber,
									  m_camera.strCamNameNotNullOrEmpty,
									  m_camera.strMacAddress_Camera,
									  MethodBase.GetCurrentMethod()?.Name,
									  m_camera.s8Index));
				}

				// Need a rebuild?  global reset. If we don't need one already then only init if true was given
				//
				m_rebuildAction = RebuildAction.None;
				m_rebuildDay = DateTime.FromFileTime( 0 );

				if (needsRebuild != null)
				{
					if (string.Compare(needsRebuild, "true", true) == 0 ||
						string.Compare(needsRebuild, "1", true) == 0)
					{
						m_rebuildAction = RebuildAction.Full;
					}
					else if (string.Compare(needsRebuild, "false", true) == 0 ||
							  string.Compare(needsRebuild, "0", true) == 0)
					{
						m_rebuildAction = RebuildAction.None;
					}
					else
					{
						// Rebuild day, the first one in the list.
						//
						string[] tab = needsRebuild.Split(',');
						if (tab != null && tab.Length > 0 )
						{
							DateTime rebuildDay;
							if(DateTime.TryParse(tab[0], CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault|DateTimeStyles.AssumeLocal, out rebuildDay))
							{
								m_rebuildAction = RebuildAction.Day;
								m_rebuildDay = rebuildDay.Date;
							}
						}
					}
				}
				else
				{
					G.EvrotecEventLog.Write(LogLevel.Error,
						string.Format(CultureInfo.InvariantCulture,
									  "Camera {0} '{1}' ({2}), {3}, \"needsRebuild\" was null, /H{4}",
									  m_camera.s8CameraNumber,
									  m_camera.strCamNameNotNullOrEmpty,
									  m_camera.strMacAddress_Camera,
									  MethodBase.GetCurrentMethod()?.Name,
									  m_camera.s8Index));
				}
			}
			catch (Exception ex)
			{
				G.EvrotecEventLog.Write(LogLevel.Error,
					string.Format(CultureInfo.InvariantCulture,
								  "Camer {0} '{1}' ({2}), {3}, Unexpected exception reading root node: {4}",
								  m_camera.s8CameraNumber,
								  m_camera.strCamNameNotNullOrEmpty,
								  m_camera.strMacAddress_Camera,
								  MethodBase.GetCurrentMethod()?.Name,
								  ex));
			}

			return diskSpaceUsed;
		}

		private void WriteRootXmlNodeAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString("version", C.VideoSegmentVersion.ToString());
			writer.WriteAttributeString("macAddress", m_camera.strMacAddress_Camera);
			writer.WriteAttributeString("unprotectedBytes", XmlConvert.ToString(m_diskSpaceUsed.UnprotectedBytes));
			writer.WriteAttributeString("protectedBytes", XmlConvert.ToString(m_diskSpaceUsed.ProtectedBytes));

			// The segmentCount makes sure we don't have some sort of corrupt
			// segments index file and that everything got read and saved properly.
			//
			writer.WriteAttributeString("segmentCount", XmlConvert.ToString(m_totalSegmentCount));

			switch (m_rebuildAction)
			{
				case RebuildAction.Full:
					writer.WriteAttributeString("needsRebuild", XmlConvert.ToString(true));
					break;

				case RebuildAction.Day:
					writer.WriteAttributeString("needsRebuild", m_rebuildDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
					break;

				default:
				case RebuildAction.None:
					writer.WriteAttributeString("needsRebuild", XmlConvert.ToString(false));
					break;
			}
		}

		/// <summary>
		/// This method will return the VideoSegmentsYearIndex object for the year
		/// that contains this DateTime.  If the year does not exist then it will be created
		/// and added to the list of years maintained in this tracker object or set to null
		/// if the caller withholds permission to add items.
		/// 
		/// The lookAtLastItemFirst parameter exists because we
		/// expect new items to more often than not be added at the end of the list of years
		/// so we want to be able to shorten the search.  This function
		/// also will put the new year in the correct place in the list so that it stays sorted.
		/// </summary>
		/// <param name="startTimeForSegment"></param>
		/// <param name="lookAtLastItemFirst"></param>
		/// <param name="addIfMissing"></param>
		/// <returns>null if addIfMissing is false and the year is not found</returns>
		private VideoSegmentsYearIndex? FindYearForSegment(DateTime startTimeForSegment,
			bool lookAtLastItemFirst,
			bool addIfMissing)
		{
			VideoSegmentsYearIndex? year = null;

			// Find the year parts
			//
			int yearIndex = startTimeForSegment.Year;

			int yearCount = m_yearIndexList.Count;
			if (yearCount == 0)
			{
				// In this case the list is empty and so we need to add because
				// regardless of what's passed this should be added since it's
				// the empty list.
				//
				if (addIfMissing)
				{
					year = new VideoSegmentsYearIndex(yearIndex);
					m_yearIndexList.Add(year);
				}
			}
			else
			{
				// We have at least one item but is it the right item?
				//
				VideoSegmentsYearIndex lookAt;
				if (lookAtLastItemFirst)
					lookAt = m_yearIndexList[yearCount - 1];
				else
					lookAt = m_yearIndexList[0];

				int foundYear = lookAt.Year;
				if (yearIndex == foundYear)
				{
					// Found it, no need to add
					//
					year = lookAt;
				}
				else if (lookAtLastItemFirst && yearIndex > foundYear)
				{
					// In this case we've got at least one year
					// and the last in the list is not the one we're
					// looking for, and so we start by checking if
					// this new year is after the last year.  In other
					// words, we're appending to the list of years
					// and otherwise we will check for existence
					// using a binary search.
					//
					if (addIfMissing)
					{
						year = new VideoSegmentsYearIndex(yearIndex);
						m_yearIndexList.Add(year);
					}
				}
				else
				{
					// We have at least one item in the list but it's
					// not the last one in the list and so we have toi
					// do a binary search to see if it exists in the list
					// somewhere, or if not where it should be added.
					//
					VideoSegmentsYearIndex lookingFor = new VideoSegmentsYearIndex(yearIndex);
					int index = m_yearIndexList.BinarySearch(lookingFor, new VideoSegmentsYearIndexComparer());
					if (index >= 0)
					{
						// We found it
						//
						year = m_yearIndexList[index];
					}
					else if (~index >= yearCount)
					{
						// We didn't find it and we want to add and it
						// should be added after the last one
						//
						if (addIfMissing)
						{
							year = new VideoSegmentsYearIndex(yearIndex);
							m_yearIndexList.Add(year);
						}
					}
					else
					{
						// We didn't find it and we want to add, and the
						// insert index indicates that we should add this
						// year right before the 'next' item in the collection.
						//
						if (addIfMissing)
						{
							year = new VideoSegmentsYearIndex(yearIndex);
							m_yearIndexList.Insert(~index, year);
						}
					}
				}
			}

			return year;
		}

		private void OnAdded(VideoSegment segment)
		{
			// Commit change
			//
			++m_totalSegmentCount;
			++m_changeCountSinceLastSave;

			// Disk usage caches
			//
			OnAdded_UpdateDiskUsage(segment);

			// Element cache
			//
			OnAdded_UpdateEarliestCache(segment);
			OnAdded_UpdateLatestCache(segment);

			// Send notification
			//
			if (m_loadingSegmentsIndex == false)
			{
				// For the case where we're loading from disk, we don't want to bother
				// the video file manager because it's in the process of loading.
				//
				if (m_videoFileManagerCallback != null)
				{
					m_videoFileManagerCallback.OnVideoSegmentAdded(m_camera, segment);
				}

				// And for the case where we are loading this index by a rebuild
				// we don't fire events as we go along.
				//
				if (m_rebuildingSegmentsIndex == false)
				{
					VideoSegmentAdded.FireEventSync(this,
						new VideoSegmentEventArgs(segment, m_camera),
						G.EvrotecEventLog);
				}
			}

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		/// <summary>
		/// This function assumes that the input list of segments is sorted,
		/// and all of the segments in the list are from the same day.
		/// </summary>
		/// <param name="segments"></param>
		private void OnAddedSortedRange(List<VideoSegment> segments)
		{
			if (segments == null)
				return;

			int segmentCount = segments.Count;
			if (segmentCount <= 0)
				return;

			// Commit change
			//
			m_totalSegmentCount += segmentCount;
			++m_changeCountSinceLastSave;

			// Disk usage caches
			//
			foreach (VideoSegment segment in segments)
			{
				OnAdded_UpdateDiskUsage(segment);
			}

			// From here on, we depend on them being sorted and equal
			//
			VideoSegment segStart = segments[0];
			VideoSegment segEnd = segments[segmentCount - 1];

			// Element cache
			//
			OnAdded_UpdateEarliestCache(segStart);
			OnAdded_UpdateLatestCache(segEnd);

			// Send notification
			//
			if (m_loadingSegmentsIndex == false)
			{
				// For the case where we're loading from disk, we don't want to bother
				// the video file manager because it's in the process of loading.
				//
				if (m_videoFileManagerCallback != null)
				{
					m_videoFileManagerCallback.OnVideoSegmentsAdded(m_camera, segments);
				}

				// And for the case where we are loading this index by a rebuild
				// we don't fire events as we go along.
				//
				if (m_rebuildingSegmentsIndex == false)
				{
					VideoSegmentsAdded.FireEventSync(this,
						new VideoSegmentsEventArgs(segments),
						G.EvrotecEventLog);
				}
			}

			OnModifyIndex_UpdateRebuildAction(segEnd);
		}
		
		private void OnAdded_UpdateDiskUsage(VideoSegment segment)
		{
			if (segment.IsProtected)
			{
				m_diskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
			}
			else
			{
				m_diskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
			}
		}

		private void OnAdded_UpdateEarliestCache(VideoSegment segment)
		{
			// Update earliest
			//
			if (m_earliestVideoSegment != null)
			{
				if (segment.StartFileTime < m_earliestVideoSegment.StartFileTime)
					m_earliestVideoSegment = segment;
			}
			else
			{
				m_earliestVideoSegment = segment;
			}

			// Update earliest unprotected
			//
			if (!segment.IsProtected)
			{
				if (m_earliestUnprotectedVideoSegment != null)
				{
					if (segment.StartFileTime < m_earliestUnprotectedVideoSegment.StartFileTime)
						m_earliestUnprotectedVideoSegment = segment;
				}
				else
				{
					m_earliestUnprotectedVideoSegment = segment;
				}
			}
		}

		private void OnAdded_UpdateLatestCache(VideoSegment segment)
		{
			// Update latest
			//
			if (m_latestVideoSegment != null)
			{
				if (segment.StartFileTime > m_latestVideoSegment.StartFileTime)
					m_latestVideoSegment = segment;
			}
			else
			{
				m_latestVideoSegment = segment;
			}

			// Update latest unprotected
			//
			if (!segment.IsProtected)
			{
				if (m_latestUnprotectedVideoSegment != null)
				{
					if (segment.StartFileTime > m_latestUnprotectedVideoSegment.StartFileTime)
						m_latestUnprotectedVideoSegment = segment;
				}
				else
				{
					m_latestUnprotectedVideoSegment = segment;
				}
			}
		}

		private void OnRemoved(VideoSegment segment)
		{
			// Commit change
			//
			--m_totalSegmentCount;
			++m_changeCountSinceLastSave;

			// Disk usage caches
			//
			OnRemoved_UpdateDiskUsage(segment);

			// Element cache
			//
			OnRemoved_UpdateEarliestCache(segment);
			OnRemoved_UpdateLatestCache( segment);

			// Send notification
			//
			if (m_loadingSegmentsIndex == false)
			{
				// For the case where we're loading from disk, we don't want to bother
				// the video file manager because it's in the process of loading.
				//
				if (m_videoFileManagerCallback != null)
				{
					m_videoFileManagerCallback.OnVideoSegmentRemoved(m_camera, segment);
				}

				// And for the case where we are loading this index by a rebuild
				// we don't fire events as we go along.
				//
				if (m_rebuildingSegmentsIndex == false)
				{
					VideoSegmentRemoved.FireEventSync(this,
						new VideoSegmentEventArgs(segment, m_camera),
						G.EvrotecEventLog);
				}
			}

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		/// <summary>
		/// This function assumes that the input list of segments is sorted
		/// and that all segments are from the same day.
		/// </summary>
		/// <param name="segments"></param>
		private void OnRemovedSortedRange(List<VideoSegment> segments)
		{
			if (segments == null)
				return;

			int segmentCount = segments.Count;
			if (segmentCount <= 0)
				return;

			// Commit change
			//
			m_totalSegmentCount -= segmentCount;
			++m_changeCountSinceLastSave;

			// Disk usage caches
			//
			foreach (VideoSegment segment in segments)
			{
				OnRemoved_UpdateDiskUsage(segment);
			}

			// From here on we expect that the list is sorted
			//
			VideoSegment segStart = segments[0];
			VideoSegment segEnd = segments[segmentCount - 1];

			// Element cache
			//
			OnRemoved_UpdateEarliestCache(segStart);
			OnRemoved_UpdateLatestCache(segEnd);

			// Send notification
			//
			if (m_loadingSegmentsIndex == false)
			{
				// For the case where we're loading from disk, we don't want to bother
				// the video file manager because it's in the process of loading.
				//
				if (m_videoFileManagerCallback != null)
				{
					m_videoFileManagerCallback.OnVideoSegmentsRemoved(m_camera, segments);
				}

				// And for the case where we are loading this index by a rebuild
				// we don't fire events as we go along.
				//
				if (m_rebuildingSegmentsIndex == false)
				{
					VideoSegmentsRemoved.FireEventSync(this, new VideoSegmentsEventArgs(segments), G.EvrotecEventLog);
				}
			}

			OnModifyIndex_UpdateRebuildAction(segEnd);
		}
		
		private void OnRemoved_UpdateDiskUsage(VideoSegment segment)
		{
			if (segment.IsProtected)
			{
				m_diskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
			}
			else
			{
				m_diskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
			}
		}

		private void OnRemoved_UpdateEarliestCache(VideoSegment segment)
		{
			bool foundUnprotected = false;
			if (segment == m_earliestVideoSegment)
			{
				m_earliestVideoSegment = FindEarliestAfter(segment);
				if (m_earliestVideoSegment == null)
				{
					m_earliestUnprotectedVideoSegment = null;
					return;
				}
				else if (segment == m_earliestUnprotectedVideoSegment && !m_earliestVideoSegment.IsProtected)
				{
					m_earliestUnprotectedVideoSegment = m_earliestVideoSegment;
					foundUnprotected = true;
				}
			}
			if (!foundUnprotected && segment == m_earliestUnprotectedVideoSegment)
			{
				VideoSegment acc = FindEarliestAfter(segment);
				while (acc != null)
				{
					if (!acc.IsProtected)
						break;
					acc = FindEarliestAfter(acc);
				}

				m_earliestUnprotectedVideoSegment = acc;
			}
		}

		private void OnRemoved_UpdateLatestCache(VideoSegment segment)
		{
			bool foundUnprotected = false;
			if (segment == m_latestVideoSegment)
			{
				m_latestVideoSegment = FindLatestBefore(segment);
				if (m_latestVideoSegment == null)
				{
					m_latestUnprotectedVideoSegment = null;
					return;
				}
				else if (segment == m_latestUnprotectedVideoSegment && !m_latestVideoSegment.IsProtected)
				{
					m_latestUnprotectedVideoSegment = m_latestVideoSegment;
					foundUnprotected = true;
				}
			}
			if (!foundUnprotected && segment == m_latestUnprotectedVideoSegment)
			{
				VideoSegment acc = FindLatestBefore(segment);
				while (acc != null)
				{
					if (!acc.IsProtected)
						break;
					acc = FindLatestBefore(acc);
				}

				m_latestUnprotectedVideoSegment = acc;
			}
		}

		private void OnModifyIndex_UpdateRebuildAction(VideoSegment segment)
		{
			// Update rebuild settings such that the index is correctly marked
			// for rebuild if anyone finds it along the way, while still
			// attempting to minimize the amount of extra disk activity and
			// disk space overhead that we use at startup.  In other words
			// don't write the index every time one was added for this 
			// particular case.
			//
			if (m_loadingSegmentsIndex == true || m_rebuildingSegmentsIndex == true)
				return;

			// Set the needsRebuild flag to day mode if it's not already set at all.
			//
			if (m_rebuildAction == RebuildAction.None ||
				(m_rebuildAction == RebuildAction.Day && m_rebuildDay != segment.StartTime.Date))
			{
				// Set to day rebuild mode and remeber which day we've got invalid data for
				//
				m_rebuildAction = RebuildAction.Day;
				m_rebuildDay = segment.StartTime.Date;

				// Write out since this was modified
				//
				Save( false, null );
			}
		}

		/// <summary>
		/// Determines if the new item will overlap any existing items.
		/// </summary>
		/// <param name="fileName">FileName is returned so we can write out log events from the index.</param>
		/// <param name="startFileTime"></param>
		/// <param name="fileDuration100NS"></param>
		/// <returns></returns>
		private bool IntegrateVideoFile_CheckForOverlap(
			string fileName,
			VideoSegment.VideoSegmentType videoType,
			long startFileTime,
			long fileDuration100NS)
		{
			if (LatestVideoSegment != null)
			{
				// Check for overlap in any direction during insert
				//
				if (startFileTime > LatestVideoSegment.StartFileTime)
				{
					// A-start is between index-start and index-end (inside)
					if (startFileTime < LatestVideoSegment.EndFileTime)
					{
						// Overlap at the end of the most recent video file, change its
						// end time to the start of the new video file.. no turning back
						// when your server has crashed in the middle of the night!
						//
						DateTime adjStartTimeX = DateTime.FromFileTime( startFileTime );
						long oldDurationTicks = LatestVideoSegment.Duration100ns;
						long newDurationTicks = oldDurationTicks - (LatestVideoSegment.EndFileTime - startFileTime) - 1;

						// If the remaining duration is greater than 95% adjust
						// the duration, otherwise discard
						//
						if (newDurationTicks > (oldDurationTicks * 95) / 100)
						{
							G.EvrotecEventLog.Write(LogLevel.Error,
								string.Format(
									CultureInfo.InvariantCulture,
									"{0}: Overlap detected. The new video file '{1}' with start time {2:yyyy-MM-ddTHHmmss.fffffffzzzz}, duration {3} (100 ns) and end time {4:yyyy-MM-ddTHHmmss.fffffffzzzz} overlaps the latest video file: \r\n\tStart Time: {5:yyyy-MM-ddTHHmmss.fffffffzzzz}, Duration: {6} (100ns), End Time: {7:yyyy-MM-ddTHHmmss.fffffffzzzz}, File Name: {8}, Overlap: {9} (100 ns)\r\n\tThe overlap is only {10:p2} of the duration of the latest segment, so we'll adjust the duration from {11} to {12} (for a new end time of {13:yyyy-MM-ddTHHmmss.fffffffzzzz}).",
									MethodBase.GetCurrentMethod()?.Name,
									fileName,
									adjStartTimeX,
									fileDuration100NS,
									adjStartTimeX.AddTicks( fileDuration100NS ),
									LatestVideoSegment.StartTime,
									LatestVideoSegment.Duration100ns,
									LatestVideoSegment.EndTime,
									LatestVideoSegment.FileName,
									oldDurationTicks - newDurationTicks,
									1.0 * (oldDurationTicks - newDurationTicks) / oldDurationTicks,
									oldDurationTicks,
									newDurationTicks,
									LatestVideoSegment.StartTime.AddTicks(newDurationTicks)));

							// Update the duration of the most recent video segment
							//
							LatestVideoSegment.Duration100ns =  newDurationTicks;
							if (m_videoFileManagerCallback != null)
							{
								// Let the video file manager know about the new duration
								//
								m_videoFileManagerCallback.OnVideoSegmentDurationChanged(m_camera, LatestVideoSegment, oldDurationTicks);
							}
						}
						else
						{
							// The new video file should be discarded.
							//
							G.EvrotecEventLog.Write(LogLevel.Error,
								string.Format(
									CultureInfo.InvariantCulture,
									"{0}: Overlap detected. The new video file '{1}' with start time {2:yyyy-MM-ddTHHmmss.fffffffzzzz}, duration {3} (100 ns) and end time {4:yyyy-MM-ddTHHmmss.fffffffzzzz} would overlap the latest video file: \r\n\tStart Time: {5:yyyy-MM-ddTHHmmss.fffffffzzzz}, Duration: {6} (100ns), End Time: {7:yyyy-MM-ddTHHmmss.fffffffzzzz}, File Name: {8}, Overlap: {9} (100 ns)",
									MethodBase.GetCurrentMethod()?.Name,
									fileName,
									adjStartTimeX,
									fileDuration100NS,
									adjStartTimeX.AddTicks( fileDuration100NS ),
									LatestVideoSegment.StartTime,
									LatestVideoSegment.Duration100ns,
									LatestVideoSegment.EndTime,
									LatestVideoSegment.FileName,
									oldDurationTicks - newDurationTicks));

							// We refuse to integrate this video file because it doesn't fit
							//
							return false;
						}
					}
				}
				else
				{
					// The new video file starts at or before the latest video
					// file, so check it against the existing video files.
					//
					DateTime newStart = DateTime.FromFileTime( startFileTime );
					List<VideoSegment> overlapSegments = FindInDateRange(newStart,
																 newStart.AddTicks( fileDuration100NS ),
																 true);
					int overlapCount = overlapSegments.Count;
					if (overlapCount > 0)
					{
						StringBuilder detectedSegments = new StringBuilder();
						foreach (VideoSegment seg in overlapSegments)
						{
							detectedSegments.AppendFormat(
								CultureInfo.InvariantCulture,
								"\r\n\tStart Time: {0:yyyy-MM-ddTHHmmss.fffffffzzzz}, Duration: {1} (100ns), End Time: {2:yyyy-MM-ddTHHmmss.fffffffzzzz}, File Name: {3}",
								seg.StartTime,
								seg.Duration100ns,
								seg.EndTime,
								seg.FileName);
						}

						G.EvrotecEventLog.Write(LogLevel.Error,
							string.Format(
								CultureInfo.InvariantCulture,
								"{0}: Overlap detected. The new video file '{1}' with start time {2:yyyy-MM-ddTHHmmss.fffffffzzzz}, duration {3} (100 ns) and end time {4:yyyy-MM-ddTHHmmss.fffffffzzzz} would overlap the following existing video files: {5}",
								MethodBase.GetCurrentMethod()?.Name,
								fileName,
								newStart,
								fileDuration100NS,
								newStart.AddTicks( fileDuration100NS ),
								detectedSegments));

						// And the new video file will be discarded
						//
						return false;
					}
				}
			}

			return true;
		}

		private void OnVideoSegmentHasThumbnailChanged(VideoSegment segment)
		{
			++m_changeCountSinceLastSave;

			if (m_videoFileManagerCallback != null)
			{
				m_videoFileManagerCallback.OnVideoSegmentHasThumbnailChanged(m_camera, segment);
			}

			VideoSegmentHasThumbnailChanged.FireEventAsync(this,
				new VideoSegmentEventArgs(segment, m_camera),
				G.EvrotecEventLog);

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		private void OnVideoSegmentIsProtectedChanged(VideoSegment segment)
		{
			++m_changeCountSinceLastSave;

			// Cache values that we need to change... we use the boolean
			// because the segment gets changed earlier then we get called for
			// cleanup
			//
			bool isSegmentProtected = segment.IsProtected;

			OnVideoSegmentIsProtectedChanged_UpdateDiskUsage(segment, isSegmentProtected);
			OnVideoSegmentIsProtectedChanged_UpdateEarliestCache(segment, isSegmentProtected);
			OnVideoSegmentIsProtectedChanged_UpdateLatestCache(segment, isSegmentProtected);

			if (m_videoFileManagerCallback != null)
			{
				m_videoFileManagerCallback.OnVideoSegmentIsProtectedChanged(m_camera, segment);
			}

			VideoSegmentIsProtectedChanged.FireEventAsync(this,
				new VideoSegmentEventArgs(segment, m_camera),
				G.EvrotecEventLog);

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		private void OnVideoSegmentIsProtectedChanged_UpdateDiskUsage(
			VideoSegment segment,
			bool isSegmentProtected)
		{
			if (isSegmentProtected)
			{
				m_diskSpaceUsed.ProtectedBytes += segment.FileSizeBytes;
				m_diskSpaceUsed.UnprotectedBytes -= segment.FileSizeBytes;
			}
			else
			{
				m_diskSpaceUsed.ProtectedBytes -= segment.FileSizeBytes;
				m_diskSpaceUsed.UnprotectedBytes += segment.FileSizeBytes;
			}
		}

		private void OnVideoSegmentIsProtectedChanged_UpdateEarliestCache(
			VideoSegment segment,
			bool isSegmentProtected)
		{
			if (isSegmentProtected)
			{
				// The segment is newly protected
				//
				if (segment == m_earliestUnprotectedVideoSegment)
				{
					// This segment was formerly the earliest unprotected video
					// segment, and it is no longer unprotected.  We need to find
					// the next earliest unprotected video segment.
					//
					VideoSegment acc = FindEarliestAfter(segment);
					while (acc != null)
					{
						// If this video segment is unprotected, or there are no more
						// unprotected video segments, then stop.
						//
						if (!acc.IsProtected)
							break;
						acc = FindEarliestAfter(acc);
					}

					m_earliestUnprotectedVideoSegment = acc;
				}
			}
			else
			{
				// The segment is newly unprotect
				//
				if (m_earliestUnprotectedVideoSegment == null)
				{
					// There were no other unprotected segments so this has to
					// be the earliest unprotected segment.
					//
					m_earliestUnprotectedVideoSegment = segment;
				}
				else if (segment.StartFileTime < m_earliestUnprotectedVideoSegment.StartFileTime)
				{
					// This is an older video segment than the existing earliest
					// unprotected segment and it's unprotected so this must be the
					// new earliest unprotected video segment.
					//
					m_earliestUnprotectedVideoSegment = segment;
				}
			}
		}
		
		private void OnVideoSegmentIsProtectedChanged_UpdateLatestCache(
			VideoSegment segment,
			bool isSegmentProtected)
		{
			if (isSegmentProtected)
			{
				// The segment is newly protected
				//
				if (segment == m_latestUnprotectedVideoSegment)
				{
					// This segment was formerly the latest unprotected video
					// segment, and it is no longer unprotected.  We need to find
					// the next latest unprotected video segment.
					//
					VideoSegment acc = FindLatestBefore(segment);
					while (acc != null)
					{
						// If this video segment is unprotected, or there are no more
						// unprotected video segments, then stop.
						//
						if (!acc.IsProtected)
							break;
						acc = FindLatestBefore(acc);
					}

					m_latestUnprotectedVideoSegment = acc;
				}
			}
			else
			{
				// The segment is newly unprotected
				//
				if (m_latestUnprotectedVideoSegment == null)
				{
					// There were no other unprotected segments so this has to
					// be the latest unprotected segment.
					//
					m_latestUnprotectedVideoSegment = segment;
				}
				else if (segment.StartFileTime > m_latestUnprotectedVideoSegment.StartFileTime)
				{
					// This is a newer video segment than the existing latest
					// unprotected segment and it's unprotected so this must be the
					// new latest unprotected video segment.
					//
					m_latestUnprotectedVideoSegment = segment;
				}
			}
		}

		private void OnVideoSegmentTriggeredEmailAlertChanged(VideoSegment segment)
		{
			++m_changeCountSinceLastSave;

			if (m_videoFileManagerCallback != null)
			{
				m_videoFileManagerCallback.OnVideoSegmentTriggeredEmailAlertChanged(m_camera, segment);
			}

			VideoSegmentTriggeredEmailAlertChanged.FireEventAsync(this, 
				new VideoSegmentEventArgs(segment, m_camera), 
				G.EvrotecEventLog);

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		private void OnVideoSegmentIsUploadedOnlineChanged(VideoSegment segment)
		{
			++m_changeCountSinceLastSave;

			if (m_videoFileManagerCallback != null)
			{
				m_videoFileManagerCallback.OnVideoSegmentIsUploadedOnlineChanged(m_camera, segment);
			}

			VideoSegmentIsUploadedOnlineChanged.FireEventAsync(this, 
				new VideoSegmentEventArgs(segment, m_camera), 
				G.EvrotecEventLog);

			OnModifyIndex_UpdateRebuildAction(segment);
		}

		/// <summary>
		/// Index of the video segments that start on a single day, sorted by
		/// start time.  The year, month and day are packed into one integer.
		/// </summary>
		private class VideoSegmentsDayIndex : IVideoSegmentIndexSearch
		{
			public VideoSegmentsDayIndex(int year,
										  int month,
										  int day)
			{
				m_yearAndMonthAndDay = year + (month * 10000) + (day * 1000000);
			}

			/// <summary>
			/// YYYY, the lowest four decimal digits of m_yearAndMonthAndDay.
			/// </summary>
			public int Year
			{
				get
				{
					return m_yearAndMonthAndDay - (Month * 10000) - (Day * 1000000);
				}
				private set
				{
					m_yearAndMonthAndDay = value + (Month * 10000) + (Day * 1000000);
				}
			}

			/// <summary>
			/// MM, the middle two decimal digits of m_yearAndMonthAndDay.
			/// </summary>
			public int Month
			{
				get
				{
					return (m_yearAndMonthAndDay - (Day * 1000000)) / 10000;
				}
				private set
				{
					m_yearAndMonthAndDay = Year + (value * 10000) + (Day * 1000000);
				}
			}

			public int Day
			{
				get
				{
					return m_yearAndMonthAndDay / 1000000;
				}
				private set
				{
					m_yearAndMonthAndDay = Year + (Month * 10000) + (value * 1000000);
				}
			}

			public int SegmentCount
			{
				get
				{
					return m_segments.Count;
				}
			}

			/// <summary>
			/// This is the start time of the earliest video segment in this index.
			/// </summary>
			public DateTime EarliestStartTime
			{
				get
				{
					if (m_segments.Count > 0)
						return m_segments[0].StartTime;
					return DateTime.MinValue;
				}
			}

			public long EarliestStartTime100ns
			{
				get
				{
					if (m_segments.Count > 0)
						return m_segments[0].StartFileTime;
					return DateTime.MinValue.ToFileTime();
				}
			}

			/// <summary>
			/// This is the start time of the latest video segment in this index.
			/// </summary>
			public DateTime LatestStartTime
			{
				get
				{
					int count = m_segments.Count;
					if (count > 0)
						return m_segments[count - 1].StartTime;
					return DateTime.MaxValue;
				}
			}

			public long LatestStartTime100ns
			{
				get
				{
					int count = m_segments.Count;
					if (count > 0)
						return m_segments[count - 1].StartFileTime;
					return DateTime.MaxValue.ToFileTime();
				}
			}

			public bool Add(VideoSegment? segment)
			{
				bool added = false;

				// Make sure input is neither null
				//
				if (segment != null)
				{
					// Verify that the segment belongs in this index for sanity's sake.
					//
					DateTime segmentStart = segment.StartTime;
					if (segmentStart.Year != Year ||
						segmentStart.Month != Month ||
						segmentStart.Day != Day)
					{
						return false;
					}

					// See if this fits at the end of the current list of segments.  This
					// is a valid shortcut to make because we get the most segments per
					// day being added at the end instead of in the middle.  If this
					// doesn't succeed then we will fail to the slow version of the
					// operation in the interior of this if statement.
					//
					int count = m_segments.Count;
					if (count == 0)
					{
						m_segments.Add(segment);
						added = true;
					}
					else
					{
						VideoSegment last = m_segments[count - 1];
						DateTime lastStart = last.StartTime;
						if (segmentStart > lastStart)
						{
							// Just slap it in there at the end
							//
							m_segments.Add(segment);
							added = true;
						}
						else
						{
							// This belongs somewhere other than the end of the collection.  Either it belongs
							// in the beginning/middle or it's a duplicate time that this collection can't handle.
							//
							int index = m_segments.BinarySearch(segment, new VideoSegmentStartTimeComparer());
							if (index >= 0)
							{
								// Can't handle two segments that start at the same time and so we don't add and return false
								//
								added = false;
							}
							else if (~index >= count)
							{
								// This goes at the end of the array.
								//
								m_segments.Add(segment);
								added = true;
							}
							else
							{
								// This index is negative but it falls somewhere in the middle of the
								// list.  The ~ of the index tells us where it goes.  We've already checked to see if it
								// would appear at the end using the simple test so we can be sure we really
								// are in the middle of the list if we got this far.
								//
								m_segments.Insert(~index, segment);
								added = true;
							}
						}
					}
				}

				return added;
			}

			/// <summary>
			/// This function requires the input vector to be sorted, and
			/// all of the elements added must all be from the same day.
			/// </summary>
			/// <param name="segments"></param>
			/// <returns></returns>
			public bool AddSortedRange( List<VideoSegment> segments)
			{
				// Make sure we got something
				//
				if (segments == null)
					return false;

				int segmentCount = segments.Count;
				if (segmentCount < 1)
					return false;

				// Make sure the segments are all for this day
				//
				DateTime startTime = segments[0].StartTime;
				if (startTime.Date != segments[segmentCount - 1].StartTime.Date)
				{
					return false;
				}

				// Add it to the tracker
				//
				bool added = false;
				int existingCount = m_segments.Count;
				if (existingCount == 0)
				{
					// If we had no entries before then make sure our collection is empty
					//
					m_segments = new List<VideoSegment>(segments);

					// And the ones we added were added successfully
					//
					added = true;
				}
				else if (m_segments[existingCount - 1].StartTime < segments[0].StartTime)
				{
					// If all the input comes after what we have now, then add it to the end of the
					// list which is quick.
					//
					m_segments.AddRange(segments);
					added = true;
				}
				else if (m_segments[0].StartTime > segments[segmentCount - 1].StartTime)
				{
					// Add sorted at the start, quick
					//
					m_segments.InsertRange(0, segments);
					added = true;
				}
				else
				{
					// In this case the elements we're adding fall over ranges that
					// the index already has, or partially contain ranges that the
					// index already has, and so we just add them
					// into the index one by one and let the Add
					// function find the correct position.
					//
					foreach (VideoSegment segment in segments)
					{
						added = Add(segment);
						if (!added)
							break;
					}
				}

				// And we added all of the range of items, so this function succeeded
				//
				return added;
			}

			public bool Remove(VideoSegment? segment)
			{
				bool removed = false;
				if (segment != null)
				{
					removed = m_segments.Remove(segment);
				}
				return removed;
			}

			/// <summary>
			/// Remove segments in given date range.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <param name="videoSegmentsRemoved"></param>
			/// <returns>How many segments removed in the operation, videoSegmentsRemoved has information about which ones are removed from the index.</returns>
			public int RemoveDateRange(
				DateTime startTimeMinInclusive,
				DateTime startTimeMaxInclusive,
				ref List<VideoSegment> videoSegmentsRemoved)
			{
				int startIndex;
				int endIndex;
				int countInRange = FindVideoSegmentIndexesInDateRange(
					startTimeMinInclusive.ToFileTime(),
					startTimeMaxInclusive.ToFileTime(),
					out startIndex,
					out endIndex);

				if (countInRange > 0 && startIndex <= endIndex)
				{
					videoSegmentsRemoved.AddRange(m_segments.GetRange(startIndex, countInRange));

					// Remove those video segments from the index
					//
					m_segments.RemoveRange(startIndex, countInRange);
				}

				return countInRange;
			}

			/// <summary>
			/// This function returns the video segment that starts at
			/// the given time.
			/// 
			/// If no video segment starts at this time, the function
			/// returns null.
			/// </summary>
			/// <param name="startTimeExact"></param>
			/// <returns></returns>
			public VideoSegment Find(DateTime startTimeExact)
			{
				int count = m_segments.Count;
				if (count > 0)
				{
					long firstTicks = m_segments[0].StartFileTime;
					long lastTicks = m_segments[count - 1].StartFileTime;
					long requestTick = startTimeExact.ToFileTime();

					// Bounds check
					//
					if (requestTick >= firstTicks && requestTick <= lastTicks)
					{
						VideoSegment search = new VideoSegment( startTimeExact.ToFileTime() );
						search.StartFileTime = requestTick;
						int index = m_segments.BinarySearch(search, new VideoSegmentStartTimeComparer());
						if (index >= 0)
						{
							return m_segments[index];
						}
					}
				}

				return null;
			}

			/// <summary>
			/// Returns all segments that start within the given date/time range.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <returns></returns>
			public int FindInDateRange(DateTime startTimeMinInclusive,
										DateTime startTimeMaxInclusive,
										ref List<VideoSegment> segments)
			{
				int startIndex;
				int endIndex;
				int countInRange = FindVideoSegmentIndexesInDateRange(
					startTimeMinInclusive.ToFileTime(),
					startTimeMaxInclusive.ToFileTime(),
					out startIndex,
					out endIndex);

				if (countInRange > 0 && startIndex <= endIndex)
				{
					segments.AddRange(m_segments.GetRange(startIndex, countInRange));
				}

				return countInRange;
			}

			/// <summary>
			/// Private, general, non-locking helper method that returns
			/// the index range of the segments whose start times fall
			/// within the given range, and the number of segments in it.
			/// </summary>
			/// <param name="startTimeMinInclusive_FileTime"></param>
			/// <param name="startTimeMaxInclusive_FileTime"></param>
			/// <param name="startIndex"></param>
			/// <param name="endIndex"></param>
			/// <returns></returns>
			private int FindVideoSegmentIndexesInDateRange(
				long startTimeMinInclusive_FileTime,
				long startTimeMaxInclusive_FileTime,
				out int startIndex,
				out int endIndex)
			{
				// Default return value
				//
				int count = 0;
				startIndex = -1;
				endIndex = -1;

				// Get a count of elements in our tracker
				//
				int countTotal = m_segments.Count;

				// We presume the request overlaps our range with at least
				// one element.
				//
				if (countTotal > 0)
				{
					// We don't know which elements overlap the range, and so
					// we have to search the collection.
					//
					long startRangeTicks = m_segments[0].StartFileTime;
					long endRangeTicks = m_segments[countTotal - 1].StartFileTime;

					// Before we do this, make sure that the element that we're
					// looking for can be found in the subset of elements we're
					// tracking.
					//
					if (startRangeTicks > startTimeMaxInclusive_FileTime)
						return 0;

					if (endRangeTicks < startTimeMinInclusive_FileTime)
						return 0;

					// When we reach this point we know that there is
					// some overlap.  First we find the indexes, and then
					// we fill return results one by one while using a
					// special case for our element->start, and element->end.
					//

					// Start and end are both inside of our list intervals
					// and more specifically we know that our outer
					// elements overlap the ranges that we're looking for
					// because the testing above has covered all of these cases: 
					//
					//            Request       Request
					//    Begin     End         Begin     End        Overlap ?
					//  |------|            |------|                 No - 1
					//             |------|               |------|   No - 2
					//         |------------------------------|       Yes - 3
					//                |------|                       Yes - 4
					//               |-------|            |------|   Yes - 5
					//                   |----------|              |  Yes - 6
					//          |------|                  |------|    Yes - 7
					//  |--------------|                 |---------|  Yes - 8
					//                     |----------|              Yes - 9
					//  |--------|  |---------| |-------|  |------|  Yes - 10
					//
					//
					startIndex = 0;
					endIndex = countTotal - 1;

					// Find the *exact* start and end times that we're going to
					// search for matching elements in interior of our list
					// range.  Note that these will be the exact case of:
					//
					//                    OR
					//       Request     Request
					//    Begin     End    End       Overlap ?
					//             |------|  |------| Yes - 5, 6, 7
					//          |-----------------|    Yes - 8, 9
					//      |-----------------------|  Yes - 3, 4
					//  |--------|  |-------|    |--| Yes - 10
					// 
					//

					// No matter what the current subset looks like
					// there is some overlap that we need to tackle.
					// The leading overlap will need a new start time
					// to search for the start index, and the trailing
					// overlap needs a new end time to search for the
					// end index, and one or possibly both of these
					// ranges may extend past the range that we're
					// tracking.
					//
					if (startRangeTicks < startTimeMinInclusive_FileTime)
					{
						// Create a dummy segment that has the overlap start time
						//
						VideoSegment requestStartTimeSeg = new VideoSegment( (startTimeMinInclusive_FileTime - 1) );

						// Do a quick binary find for the requested start time using the dummy segment.  The
						// requested start time is just before the start time of the desired segment.
						//
						int startIndexResult = FindEarliestVideoSegmentIndexAfter(requestStartTimeSeg);
						if (startIndexResult >= 0)
						{
							// We have a new start index to use
							//
							startIndex = startIndexResult;
						}
						else
						{
							// We can't find the overlap start, so we push the
							// start index past the end and will return count = 0 later.
							//
							startIndex = countTotal;
						}
					}


					if (endRangeTicks > startTimeMaxInclusive_FileTime)
					{
						// Create a dummy segment that has the overlap end time
						//
						VideoSegment requestEndTimeSeg = new VideoSegment( (startTimeMaxInclusive_FileTime + 1) );

						// Do a quick binary find for the requested end time using the dummy segment.  
						//
						int endIndexResult = FindLatestVideoSegmentIndexBefore(requestEndTimeSeg);
						if (endIndexResult >= 0)
						{
							// We have a new end index to use
							//
							endIndex = endIndexResult;
						}
						else
						{
							// We can't find the overlap end time, so we 
							// set the end < start so the iteration will
							// do zero iterations.
							//
							endIndex = -1;
						}
					}

					// Count is the number of elements in the current range starting
					// at the startIndex and running through the endIndex.  We have to
					// check replacements because sometimes the original match surpasses
					// the start/end -> and so when we change them we have to check it.
					//
					if (startIndex <= endIndex)
					{
						count = (endIndex - startIndex) + 1;
					}
				}

				return count;
			}

			/// <summary>
			/// This function returns the video segment that occurs just
			/// after the given segment.  The given segment doesn't
			/// have to start at the same moment as a segment in this
			/// index, and so you can ask for the 'first segment after a 
			/// date'.  Your date gets converted into a segment and then
			/// passed to this method.
			/// </summary>
			/// <param name="segmentBeforeTarget"></param>
			/// <returns></returns>
			public VideoSegment FindEarliestAfter(VideoSegment segmentBeforeTarget)
			{
				// Find index to first segment after input time
				//
				int index = FindEarliestVideoSegmentIndexAfter(segmentBeforeTarget);
				if (index >= 0)
				{
					// Return the address of that segment
					//
					return m_segments[index];
				}

				// if not found, return null
				//
				return null;
			}

			private int FindEarliestVideoSegmentIndexAfter(VideoSegment segmentBeforeTarget)
			{
				// Assume an invalid segment
				//
				int segmentIndex = -1;

				// Get total segments in index
				//
				int segmentsCount = m_segments.Count;
				if (segmentsCount > 0)
				{
					// Check early-out at end of collection
					//
					if (m_segments[segmentsCount - 1].StartFileTime < segmentBeforeTarget.StartFileTime)
					{
						return segmentIndex;
					}

					// Find whoever starts at exactly that time
					//
					int foundIndex = m_segments.BinarySearch(segmentBeforeTarget, new VideoSegmentStartTimeComparer());
					if (foundIndex >= 0)
					{
						// If we're not at the last member in the array
						// the subsequent member is the first segment that
						// we're interested in.
						//
						if (foundIndex + 1 < segmentsCount)
						{
							// Return index of following segment
							//
							segmentIndex = (foundIndex + 1);
						}
					}
					else
					{
						// Found index is negative and in the bitwise complement the
						// index where the element would be inserted so we know that
						// there's at least the segment at the index that we should
						// return... unless the index is out of bounds.
						//
						if (~foundIndex >= segmentsCount)
						{
							// out of bounds
							//
							segmentIndex = -1; // required/don't undo
						}
						else
						{
							// Non negative index
							//
							segmentIndex = ~foundIndex;
						}
					}
				}

				// Return either -1 or the next index
				//
				return segmentIndex;
			}

			/// <summary>
			/// This function returns the very first video segment in this index.
			/// </summary>
			/// <returns></returns>
			public VideoSegment? FindEarliest()
			{
				if (m_segments.Count > 0)
				{
					// Segments are sorted so easy to find.
					//
					return m_segments[0];
				}

				// No segments to find
				//
				return null;
			}

			/// <summary>
			/// Return a given number of the segments from this index starting
			/// with the one that occurs earliest.
			/// 
			/// Returns zero, if there are no entries in this instance.
			/// </summary>
			/// <param name="count"></param>
			/// <param name="segments"></param>
			public int FindEarliest(int count, ref List<VideoSegment> segments)
			{
				int actualCount = m_segments.Count;

				int copied = 0;

				for (int i = 0; i < actualCount && copied < count; ++i)
				{
					++copied;
					segments.Add(m_segments[i]);
				}

				return copied;
			}

			/// <summary>
			/// This function returns the video segment that occurs just
			/// before the given one. The given one doesn't have to start
			/// on the exact time of a segment that the index is familiar
			/// with.
			/// </summary>
			/// <param name="segmentAfterTarget"></param>
			/// <returns></returns>
			public VideoSegment? FindLatestBefore(VideoSegment segmentAfterTarget)
			{
				// Find index of segment just before target start time
				//
				int index = FindLatestVideoSegmentIndexBefore(segmentAfterTarget);
				if (index >= 0)
				{
					// Return the address of that segment
					//
					return m_segments[index];
				}

				// if not found, return null
				//
				return null;
			}

			private int FindLatestVideoSegmentIndexBefore(VideoSegment segmentAfterTarget)
			{
				// Assume an invalid segment
				//
				int segmentIndex = -1;

				// Get total segments in index
				//
				int segmentsCount = m_segments.Count;
				if (segmentsCount > 0)
				{
					// Check early-out at beginning of collection
					//
					if (m_segments[0].StartFileTime > segmentAfterTarget.StartFileTime)
					{
						return segmentIndex;
					}

					// Find whoever starts at exactly that time
					//
					int foundIndex = m_segments.BinarySearch(segmentAfterTarget, new VideoSegmentStartTimeComparer());
					if (foundIndex >= 0)
					{
						// The preceding member is the last segment that
						// we're interested in, which is -1 when the
						// found segment is the first one.
						//
						if (foundIndex >= 0 && foundIndex < segmentsCount)
						{
							// Return index of preceding segment
							//
							segmentIndex = (foundIndex - 1);
						}
					}
					else
					{
						// Found index is negative and its bitwise complement is the index
						// of the first segment that starts after the target, so we
						// decrement after our conversion
						//
						if (~foundIndex >= segmentsCount)
						{
							// Every segment starts before the target, so the
							// last one is the one we want.
							//
							segmentIndex = (segmentsCount - 1);
						}
						else
						{
							// The bitwise complement of the target index is within the bounds of our
							// collection, and so we can get the element just before it.
							//
							segmentIndex = ~foundIndex - 1;
						}
					}
				}

				return segmentIndex;
			}

			/// <summary>
			/// Return the most recent video segment from this index, and
			/// null if no segments are in this index.
			/// </summary>
			/// <returns></returns>
			public VideoSegment? FindLatest()
			{
				// We're expecting the caller to have checked this, but it's cheap
				// so check again.
				//
				if (m_segments.Count > 0)
				{
					return m_segments[m_segments.Count - 1];
				}

				// No segments to find
				//
				return null;
			}

			/// <summary>
			/// Return a given number of the most recent segments from this
			/// camera index starting with the most recent in the camera index
			/// and moving backwards in time until we've found count segments
			/// or the index has run out of segments.
			/// 
			/// Often used to get segments for 'Recent' filters in user controls.
			/// </summary>
			/// <param name="count"></param>
			/// <param name="segments"></param>
			/// <returns>How many were copied in, which may be less than count, or zero if none in index.</returns>
			public int FindLatest(int count, ref List<VideoSegment> segments)
			{
				// Get total segments in index
				//
				int segmentsCount = m_segments.Count;

				// Number of segments returned
				//
				int returned = 0;

				// But we do make sure that our index is not empty
				//
				if (segmentsCount > 0)
				{
					if (count == 1)
					{
						// Special case at the latest member of the index
						//
						segments.Insert(0, m_segments[segmentsCount - 1]);
						++returned;
					}
					else
					{
						// We want more than one segment from the index, and
						// so we setup a new list, add the results from the latest
						// backwards, and then reverse the list so it is sorted.
						//
						List<VideoSegment> recent = new List<VideoSegment>(Math.Min(count, segmentsCount));
						for (int i = (segmentsCount - 1); i >= 0 && returned < count; --i)
						{
							++returned;
							recent.Add(m_segments[i]);
						}
						recent.Reverse();

						// We insert them at the start of the results.
						//
						segments.InsertRange(0, recent);
					}
				}

				// Return how big the list will grow
				//
				return returned;
			}

			/// <summary>
			/// Performs an 'and' search for ranges of segments based on date/time,
			/// size, duration and other factors.  The search is designed to return
			/// a list of segment records for all segments that match all of the criteria.
			/// </summary>
			/// <param name="startTimeMinInclusive100ns"></param>
			/// <param name="startTimeMaxInclusive100ns"></param>
			/// <param name="durationMinInclusive100ns"></param>
			/// <param name="durationMaxInclusive100ns"></param>
			/// <param name="amountOfMotionMinInclusive100ns"></param>
			/// <param name="amountOfMotionMaxInclusive100ns"></param>
			/// <param name="fileSizeMinInclusive"></param>
			/// <param name="fileSizeMaxInclusive"></param>
			/// <param name="amountOfMotionRatioMinInclusive"></param>
			/// <param name="amountOfMotionRatioMaxInclusive"></param>
			/// <param name="bytesPerSecondMinInclusive"></param>
			/// <param name="bytesPerSecondMaxInclusive"></param>
			/// <param name="isProtected"></param>
			/// <param name="triggeredEmailAlert"></param>
			/// <returns></returns>
			public int Find(long startTimeMinInclusive100ns,
							long startTimeMaxInclusive100ns,
							long durationMinInclusive100ns,
							long durationMaxInclusive100ns,
							long amountOfMotionMinInclusive100ns,
							long amountOfMotionMaxInclusive100ns,
							long fileSizeMinInclusive,
							long fileSizeMaxInclusive,
							Nullable<float> amountOfMotionRatioMinInclusive,
							Nullable<float> amountOfMotionRatioMaxInclusive,
							Nullable<float> bytesPerSecondMinInclusive,
							Nullable<float> bytesPerSecondMaxInclusive,
							Nullable<bool> isProtected,
							Nullable<bool> triggeredEmailAlert,
							CCamera camera,
							ref List<VideoSegmentWithCamera> results)
			{
				int foundCount = 0;

				// Find bounding indexes
				//
				int startIndex;
				int endIndex;
				int findCount = FindVideoSegmentIndexesInDateRange(
					startTimeMinInclusive100ns,
					startTimeMaxInclusive100ns,
					out startIndex,
					out endIndex);
				if (findCount > 0 && startIndex <= endIndex)
				{
					// Run through the range
					//
					for (int segmentIndex = startIndex; segmentIndex <= endIndex; ++segmentIndex)
					{
						// Get the segment
						//
						VideoSegment segment = m_segments[segmentIndex];

						// See if it matches all of the search criteria
						//
						bool matched = true;
						if (matched &&
							segment.Duration100ns >= durationMinInclusive100ns &&
							segment.Duration100ns <= durationMaxInclusive100ns &&
							segment.AmountOfMotion100ns >= amountOfMotionMinInclusive100ns &&
							segment.AmountOfMotion100ns <= amountOfMotionMaxInclusive100ns &&
							segment.FileSizeBytes >= fileSizeMinInclusive &&
							segment.FileSizeBytes <= fileSizeMaxInclusive)
						{
							matched = true;
						}
						else
						{
							matched = false;
						}
						if (matched && amountOfMotionRatioMinInclusive != null)
						{
							if (segment.AmountOfMotionRatio >= amountOfMotionRatioMinInclusive.Value)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}
						if (matched && amountOfMotionRatioMaxInclusive != null)
						{
							if (segment.AmountOfMotionRatio <= amountOfMotionRatioMaxInclusive.Value)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}
						if (matched && bytesPerSecondMinInclusive != null)
						{
							if (segment.BytesPerSecond >= bytesPerSecondMinInclusive.Value)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}
						if (matched && bytesPerSecondMaxInclusive != null)
						{
							if (segment.BytesPerSecond <= bytesPerSecondMaxInclusive.Value)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}
						if (matched && isProtected != null)
						{
							if (isProtected.Value == segment.IsProtected)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}
						if (matched && triggeredEmailAlert != null)
						{
							if (triggeredEmailAlert.Value == segment.TriggeredEmailAlert)
							{
								matched = true;
							}
							else
							{
								matched = false;
							}
						}

						// Return match -- set in code above
						//
						if (matched)
						{
							++foundCount;
							results.Add(new VideoSegmentWithCamera(camera, segment));
						}
					} // For all segments since they are sorted
				}

				// Return results
				//
				return foundCount;
			}

			public int Save(XmlTextWriter writer)
			{
				// Count of saves
				//
				int result = m_segments.Count;

				// Write all records for all segments
				//
				for (int i = 0; i < result; ++i)
				{
					VideoSegment segment = m_segments[i];
					segment.WriteToXml(writer);
				}

				// Return result for parent loop
				//
				return result;
			}

			int m_yearAndMonthAndDay;
			List<VideoSegment> m_segments = new List<VideoSegment>();
		} // VideoSegmentsDayIndex


		public class VideoSegmentStartTimeComparer : IComparer<VideoSegment>
		{
			// Sort by ascending start time
			//
			public int Compare(VideoSegment x, VideoSegment y)
			{
				long val = x.StartFileTime - y.StartFileTime;
				if (val == 0)
					return 0;
				else if (val < 0)
					return -1;
				else
					return 1;
			}
		}


		private class VideoSegmentsYearIndexComparer : IComparer<VideoSegmentsYearIndex>
		{
			// Sort by ascending year
			//
			public int Compare(VideoSegmentsYearIndex x, VideoSegmentsYearIndex y)
			{
				long val = x.Year - y.Year;
				if (val == 0)
					return 0;
				else if (val < 0)
					return -1;
				else
					return 1;
			}
		}

		private class VideoSegmentsMonthIndex :IVideoSegmentIndexSearch
		{
			public VideoSegmentsMonthIndex(int year, int month)
			{
				m_yearAndMonth = year + (month * 10000);
			}

			/// <summary>
			/// YYYY, the lowest four decimal digits of m_yearAndMonth.
			/// </summary>
			public int Year
			{
				get
				{
					return m_yearAndMonth - (Month * 10000);
				}
				private set
				{
					m_yearAndMonth = value + (Month * 10000);
				}
			}

			/// <summary>
			/// MM, the decimal digits of m_yearAndMonth above the year.
			/// </summary>
			public int Month
			{
				get
				{
					return m_yearAndMonth / 10000;
				}
				private set
				{
					m_yearAndMonth = Year + (value * 10000);
				}
			}

			public int DayCount
			{
				get
				{
					return m_dayIndexList.Count;
				}
			}

			public bool Add(VideoSegment segment)
			{
				bool added = false;

				if (segment != null)
				{
					// Verify that the segment belongs in this index for sanity's sake.
					//
					DateTime segmentStart = segment.StartTime;
					if (segmentStart.Year != Year || segmentStart.Month != Month)
					{
						return false;
					}

					// Get or create a day index for those days
					//
					VideoSegmentsDayIndex day = FindDayForSegment(
						segmentStart,
						true,
						true);
					if (day != null)
					{
						// Add this day
						//
						added = day.Add(segment);
					}
				}

				return added;
			}

			/// <summary>
			/// This function requires the input vector to be sorted, and
			/// all of the elements added to be from the same day.
			/// </summary>
			/// <param name="segments"></param>
			/// <returns></returns>
			public bool AddSortedRange(
				List<VideoSegment> segments)
			{
				// Can't process nulls or empty lists
				//
				if (segments == null || segments.Count < 1)
					return false;

				// Make sure the segments are all for this day
				//
				if (segments.Count > 1)
				{
					DateTime startTime = segments[0].StartTime;
					if (startTime.Date != segments[segments.Count - 1].StartTime.Date)
					{
						return false;
					}
				}

				// Default return value
				//
				bool added = false;

				// Get or create a day index for those days
				//
				VideoSegmentsDayIndex day = FindDayForSegment(
					segments[0].StartTime,
					true,
					true);
				if (day != null)
				{
					// Add this day
					//
					added = day.AddSortedRange(segments);
				}

				// And we added all of the range of items, so this function succeeded
				//
				return added;
			}

			public bool Remove(VideoSegment segment)
			{
				bool removed = false;

				// Verify input
				//
				if (segment != null)
				{
					// Find the day that this video belongs to
					//
					VideoSegmentsDayIndex day = FindDayForSegment(
						segment.StartTime,
						false,
						false);
					if (day != null)
					{
						// Remove the video from that day
						//
						removed = day.Remove(segment);
					}
				}

				// False if not fount/not added yet
				//
				return removed;
			}

			/// <summary>
			/// Remove segments in given date range.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <param name="videoSegmentsRemoved"></param>
			/// <returns>How many segments removed in the operation, videoSegmentsRemoved has information about which ones are removed from the index.</returns>
			public int RemoveDateRange(
				DateTime startTimeMinInclusive,
				DateTime startTimeMaxInclusive,
				ref List<VideoSegment> videoSegmentsRemoved)
			{
				// Default return value
				//
				int countRemoved = 0;

				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				// Only ask the day if the date is is our range at all
				//
				if (startTimeMaxInclusive >= thisMonthMin &&
					startTimeMinInclusive <= thisMonthMax)
				{
					// Make sure we have at least one day in this month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						for (int i = 0; i < dayCount; ++i)
						{
							// Add up number of segments removed
							//
							VideoSegmentsDayIndex day = m_dayIndexList[i];
							countRemoved += day.RemoveDateRange(
								startTimeMinInclusive,
								startTimeMaxInclusive,
								ref videoSegmentsRemoved);
						}
					}
				}

				// Total removed
				//
				return countRemoved;
			}

			public VideoSegment? Find(DateTime startTimeExact)
			{
				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				// Only ask the day if the date is is our range at all
				//
				if (startTimeExact >= thisMonthMin &&
					startTimeExact <= thisMonthMax)
				{
					// Make sure we have at least one day in this month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						for (int i = 0; i < dayCount; ++i)
						{
							// Find in that day
							//
							VideoSegment? segment = m_dayIndexList[i].Find(startTimeExact);
							if (segment != null)
								return segment;
						}
					}
				}

				// Not found
				//
				return null;
			}

			/// <summary>
			/// Returns all the segments in our tracker that start within
			/// the given date/time interval.
			/// 
			/// This function appends qualifying video segments to whatever
			/// is in the list at initial call.  Makes sense because you can
			/// search multiple indexes in ascending time order to build up
			/// the results without having to go to all of the loss of allocating
			/// and updating multiple lists.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <param name="segments"></param>
			/// <returns></returns>
			public int FindInDateRange(DateTime startTimeMinInclusive,
										DateTime startTimeMaxInclusive,
										ref List<VideoSegment> segments)
			{
				// Default return value
				//
				int countInRange = 0;

				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				// Only ask the day if the date is is our range at all
				//
				if (startTimeMaxInclusive >= thisMonthMin &&
					startTimeMinInclusive <= thisMonthMax)
				{
					// Make sure we have at least one day in this month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						// Select with the overlap for all days
						//
						for (int i = 0; i < dayCount; ++i)
						{
							// Add up number of segments found
							//
							VideoSegmentsDayIndex day = m_dayIndexList[i];
							countInRange += day.FindInDateRange(
								startTimeMinInclusive, 
								startTimeMaxInclusive, 
								ref segments);
						}
					}
				}

				// Total added
				//
				return countInRange;
			}

			public VideoSegment? FindEarliestAfter(VideoSegment segmentBeforeTarget)
			{
				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				// Only ask if the segment we're searching for could
				// conceivably sit in this map.
				//
				if (segmentBeforeTarget.StartTime <= thisMonthMax)
				{
					// Make sure we have at least one day in this month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						for (int i = 0; i < dayCount; ++i)
						{
							// Find in that day
							//
							VideoSegment? segment = m_dayIndexList[i].FindEarliestAfter(segmentBeforeTarget);
							if (segment != null)
								return segment;
						}
					}
				}

				// Not found
				//
				return null;
			}

			public VideoSegment? FindEarliest()
			{
				// We shortcut a little here and depend on the fact
				// that the array is sorted (and depend on that throughout)
				//
				if (m_dayIndexList.Count > 0)
				{
					return m_dayIndexList[0].FindEarliest();
				}

				// Nope not here.
				//
				return null;
			}

			/// <summary>
			/// Copies the given number of segments into the segments list
			/// until the index is empty or we have 'count' segments.
			/// 
			/// See VideoSegmentsIndex.FindEarliest(int count) for
			/// their 'documentation'.
			/// </summary>
			/// <param name="count"></param>
			/// <param name="segments"></param>
			/// <returns></returns>
			public int FindEarliest(int count, ref List<VideoSegment> segments)
			{
				int dayCount = m_dayIndexList.Count;
				int found = 0;

				for (int i = 0; i < dayCount && found < count; ++i)
				{
					found += m_dayIndexList[i].FindEarliest(count - found, ref segments);
				}

				return found;
			}

			public VideoSegment? FindLatestBefore(VideoSegment segmentAfterTarget)
			{
				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				if (segmentAfterTarget.StartTime >= thisMonthMin)
				{
					// Make sure we have at least one day in this month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						for (int i = dayCount - 1; i >= 0; --i)
						{
							// Find in that day
							//
							VideoSegment? segment = m_dayIndexList[i].FindLatestBefore(segmentAfterTarget);
							if (segment != null)
								return segment;
						}
					}
				}

				// Not found
				//
				return null;
			}

			public VideoSegment? FindLatest()
			{
				// We shortcut a little here and depend on the fact
				// that the array is sorted (and depend on that throughout)
				//
				if (m_dayIndexList.Count > 0)
				{
					return m_dayIndexList[m_dayIndexList.Count - 1].FindLatest();
				}

				// Nope not here.
				//
				return null;
			}

			public int FindLatest(
				int count,
				ref List<VideoSegment> segments)
			{
				int dayCount = m_dayIndexList.Count;
				int found = 0;

				for (int i = dayCount - 1; i >= 0 && found < count; --i)
				{
					found += m_dayIndexList[i].FindLatest(count - found, ref segments);
				}

				return found;
			}

			public int Find(long startTimeMinInclusive100ns,
							long startTimeMaxInclusive100ns,
							long durationMinInclusive100ns,
							long durationMaxInclusive100ns,
							long amountOfMotionMinInclusive100ns,
							long amountOfMotionMaxInclusive100ns,
							long fileSizeMinInclusive,
							long fileSizeMaxInclusive,
							Nullable<float> amountOfMotionRatioMinInclusive,
							Nullable<float> amountOfMotionRatioMaxInclusive,
							Nullable<float> bytesPerSecondMinInclusive,
							Nullable<float> bytesPerSecondMaxInclusive,
							Nullable<bool> isProtected,
							Nullable<bool> triggeredEmailAlert,
							CCamera camera,
							ref List<VideoSegmentWithCamera> results)
			{
				int segmentsFound = 0;

				// Quickly narrow our search to months that we really care about
				//
				DateTime thisMonthMin = new DateTime( Year, Month, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime thisMonthMax = thisMonthMin.AddMonths( 1 ).AddTicks( -1 );

				// Only ask the day if the date is is our range at all
				//
				if (startTimeMaxInclusive100ns >= thisMonthMin.ToFileTime() &&
					startTimeMinInclusive100ns <= thisMonthMax.ToFileTime())
				{
					// Make sure we have at least one day in the month
					//
					int dayCount = m_dayIndexList.Count;
					if (dayCount > 0)
					{
						// Select with the overlap for all days
						//
						for (int i = 0; i < dayCount; ++i)
						{
							VideoSegmentsDayIndex day = m_dayIndexList[i];
							segmentsFound += day.Find(startTimeMinInclusive100ns,
															startTimeMaxInclusive100ns,
															durationMinInclusive100ns,
															durationMaxInclusive100ns,
															amountOfMotionMinInclusive100ns,
															amountOfMotionMaxInclusive100ns,
															fileSizeMinInclusive,
															fileSizeMaxInclusive,
															amountOfMotionRatioMinInclusive,
															amountOfMotionRatioMaxInclusive,
															bytesPerSecondMinInclusive,
															bytesPerSecondMaxInclusive,
															isProtected,
															triggeredEmailAlert,
															camera,
															ref results);
						}
					}
				}

				// Total added
				//
				return segmentsFound;
			}

			public int Save(XmlTextWriter writer)
			{
				int result = 0;
				int dayCount = m_dayIndexList.Count;
				for (int i = 0; i < dayCount; ++i)
				{
					VideoSegmentsDayIndex day = m_dayIndexList[i];
					result += day.Save(writer);
				}
				return result;
			}

			private VideoSegmentsDayIndex FindDayForSegment(
				DateTime startTimeForSegment,
				bool lookAtLastItemFirst,
				bool addIfMissing)
			{
				VideoSegmentsDayIndex day = null;

				// Find the day parts
				//
				int dayIndex = startTimeForSegment.Day;

				int dayCount = m_dayIndexList.Count;
				if (dayCount == 0)
				{
					// In this case the list is empty and so we need to add because
					// regardless of what's passed this should be added since it's
					// the empty list.
					//
					if (addIfMissing)
					{
						day = new VideoSegmentsDayIndex(Year, Month, dayIndex);
						m_dayIndexList.Add(day);
					}
				}
				else
				{
					// We have at least one item but is it the right item?
					//
					VideoSegmentsDayIndex lookAt = (lookAtLastItemFirst) ? m_dayIndexList[dayCount - 1] : m_dayIndexList[0];

					int lookAtDayIndex = lookAt.Day;
					if (dayIndex == lookAtDayIndex)
					{
						// Found it, no need to add
						//
						day = lookAt;
					}
					else if (lookAtLastItemFirst &&
						dayIndex > lookAtDayIndex)
					{
						// In this case we've got at least one day
						// and the last in the list is not the one we're
						// looking for, and so we start by checking if
						// this new day is after the last day.  In other
						// words, we're appending to the list of days
						// and otherwise we will check for existence
						// using a binary search.
						//
						if (addIfMissing)
						{
							day = new VideoSegmentsDayIndex(Year, Month, dayIndex);
							m_dayIndexList.Add(day);
						}
					}
					else
					{
						// We have at least one item in the list but it's
						// not the last one in the list and so we have toi
						// do a binary search to see if it exists in the list
						// somewhere, or if not where it should be added.
						//
						VideoSegmentsDayIndex lookingFor = new VideoSegmentsDayIndex(Year, Month, dayIndex);

						int index = m_dayIndexList.BinarySearch(lookingFor, new VideoSegmentsDayIndexComparer());
						if (index >= 0)
						{
							// We found it
							//
							day = m_dayIndexList[index];
						}
						else if (~index >= dayCount)
						{
							// We didn't find it and we want to add and it
							// should be added after the last one
							//
							if (addIfMissing)
							{
								day = new VideoSegmentsDayIndex(Year, Month, dayIndex);
								m_dayIndexList.Add(day);
							}
						}
						else
						{
							// We didn't find it and we want to add, and the
							// insert index indicates that we should add this
							// day right before the 'next' item in the collection.
							//
							if (addIfMissing)
							{
								day = new VideoSegmentsDayIndex(Year, Month, dayIndex);
								m_dayIndexList.Insert(~index, day);
							}
						}
					}
				}

				return day;
			}
			
			int m_yearAndMonth;
			List<VideoSegmentsDayIndex> m_dayIndexList = new List<VideoSegmentsDayIndex>( 31 );
		} // VideoSegmentsMonthIndex


		private class VideoSegmentsDayIndexComparer : IComparer<VideoSegmentsDayIndex>
		{
			// Sort by ascending day
			//
			public int Compare(VideoSegmentsDayIndex x, VideoSegmentsDayIndex y)
			{
				long val = x.Day - y.Day;
				if (val == 0)
					return 0;
				else if (val < 0)
					return -1;
				else
					return 1;
			}
		}

		/// <summary>
		/// This class is an in-memory searchable system for video
		/// that is indexed by time, which is the most natural basic search
		/// criteria for recorded video.  This search system segregates video
		/// into hierarchical periods for fast lookup and insert/remove
		/// operation.  This collection is *not* thread safe and so there will
		/// be multi-threaded collections that use this collection extensively
		/// and that will include locking code around these methods.
		/// </summary>
		private class VideoSegmentsYearIndex : IVideoSegmentIndexSearch
		{
			public VideoSegmentsYearIndex(int year)
			{
				m_year = year;
			}

			public int Year
			{
				get
				{
					return m_year;
				}
				set
				{
					m_year = value;
				}
			}

			public int MonthCount
			{
				get
				{
					return m_monthIndexList.Count;
				}
			}

			public bool Add(VideoSegment segment)
			{
				bool added = false;

				// Safe to call on nulls
				//
				if (segment != null)
				{
					// Verify that the segment belongs in this index for sanity's sake.
					//
					DateTime segmentStart = segment.StartTime;
					if (segmentStart.Year != this.Year)
					{
						return false;
					}

					// Find the month that this segment's start time is in, and
					// add the video segment to it.
					//
					VideoSegmentsMonthIndex month = FindMonthForSegment(
						segmentStart,
						true,
						true);
					if (month != null)
					{
						// Add to the days/months structure
						//
						added = month.Add(segment);
					}
				}

				return added;
			}

			/// <summary>
			/// This function requires the input vector to be sorted, and
			/// all of the elements added to the index must be from the same
			/// day.
			/// </summary>
			/// <param name="segments"></param>
			/// <returns></returns>
			public bool AddSortedRange(List<VideoSegment> segments)
			{
				// Can't process nulls or empty lists
				//
				if (segments == null || segments.Count < 1)
					return false;

				// Make sure the segments are all for this day
				//
				if (segments.Count > 1)
				{
					DateTime startTime = segments[0].StartTime;
					if (startTime.Date != segments[segments.Count - 1].StartTime.Date)
					{
						return false;
					}
				}

				// Default return value
				//
				bool added = false;

				// Find the month that the segments' start time is in, and
				// add the video segments to it.
				//
				// Only supporting adds that are in one month.
				//
				VideoSegmentsMonthIndex month = FindMonthForSegment(
					segments[0].StartTime,
					true,
					true);
				if (month != null)
				{
					// Add to the days/months structure
					//
					added = month.AddSortedRange(segments);
				}

				// And we added all of the range of items, so this function succeeded
				//
				return added;
			}

			public bool Remove(VideoSegment segment)
			{
				bool removed = false;

				// Verify input
				//
				if (segment != null)
				{
					// Find the month that this video belongs to
					//
					VideoSegmentsMonthIndex month = FindMonthForSegment(
						segment.StartTime,
						false,
						false);
					if (month != null)
					{
						// Remove the video from that month
						//
						removed = month.Remove(segment);
					}
				}

				// False if not fount/not added yet
				//
				return removed;
			}

			/// <summary>
			/// Remove segments in given date range.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <param name="videoSegmentsRemoved"></param>
			/// <returns>How many segments removed in the operation, videoSegmentsRemoved has information about which ones are removed from the index.</returns>
			public int RemoveDateRange(
				DateTime startTimeMinInclusive,
				DateTime startTimeMaxInclusive,
				ref List<VideoSegment> videoSegmentsRemoved)
			{
				// Default return value
				//
				int countRemoved = 0;

				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );
				DateTime thisYearMin = filestart;
				DateTime thisYearMax = fileend.AddTicks( -1 );

				// Only ask if year is in our range, otherwise we have no segments to
				// worry about.
				//
				if (startTimeMaxInclusive >= thisYearMin &&
					startTimeMinInclusive <= thisYearMax)
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						// Run through the months in this year and add up the totals for
						// each month
						//
						for (int i = 0; i < monthCount; ++i)
						{
							// Remove for each month
							//
							VideoSegmentsMonthIndex month = m_monthIndexList[i];
							countRemoved += month.RemoveDateRange(
								startTimeMinInclusive,
								startTimeMaxInclusive,
								ref videoSegmentsRemoved);
						}
					}
				}

				// Total removed
				//
				return countRemoved;
			}

			public VideoSegment? Find(DateTime startTimeExact)
			{
				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );

				DateTime thisYearMin = filestart;
				DateTime thisYearMax = fileend.AddTicks( -1 );

				// Only ask if year is in our range, otherwise we have no segments to
				// worry about.
				//
				if (startTimeExact >= thisYearMin &&
					startTimeExact <= thisYearMax)
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						for (int i = 0; i < monthCount; ++i)
						{
							// Find in that month
							//
							VideoSegment? segment = m_monthIndexList[i].Find(startTimeExact);
							if (segment != null)
								return segment;
						}
					}
				}

				// Not found
				//
				return null;
			}

			/// <summary>
			/// Returns all the segments that start within a range of time.
			/// The search results will be added to the 'segments' variable in
			/// groups of days, sorted in ascending order by start time within
			/// that day.
			/// </summary>
			/// <param name="startTimeMinInclusive"></param>
			/// <param name="startTimeMaxInclusive"></param>
			/// <param name="segments"></param>
			public int FindInDateRange(DateTime startTimeMinInclusive,
										DateTime startTimeMaxInclusive,
										ref List<VideoSegment> segments)
			{
				// Default return value
				//
				int countInRange = 0;

				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );

				DateTime thisYearMin = filestart;
				DateTime thisYearMax = fileend.AddTicks( -1 );

				// Only ask if year is in our range, otherwise we have no segments to
				// worry about.
				//
				if (startTimeMaxInclusive >= thisYearMin &&
					startTimeMinInclusive <= thisYearMax)
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						// Run through the months in this year and add up the totals for
						// each month
						//
						for (int i = 0; i < monthCount; ++i)
						{
							// Add up number of segments found
							//
							VideoSegmentsMonthIndex month = m_monthIndexList[i];
							countInRange += month.FindInDateRange(
								startTimeMinInclusive,
								startTimeMaxInclusive,
								ref segments);
						}
					}
				}

				// Total added
				//
				return countInRange;
			}

			public VideoSegment? FindEarliestAfter(VideoSegment segmentBeforeTarget)
			{
				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );

				DateTime thisYearMin = filestart;
				DateTime thisYearMax = fileend.AddTicks( -1 );

				// Only ask the months if the date is is our range at all
				//
				if (segmentBeforeTarget.StartTime <= thisYearMax)
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						for (int i = 0; i < monthCount; ++i)
						{
							// Find in month
							//
							VideoSegment? segment = m_monthIndexList[i].FindEarliestAfter(segmentBeforeTarget);
							if (segment != null)
								return segment;
						}
					}
				}

				// return the results
				//
				return null;
			}

			public VideoSegment? FindEarliest()
			{
				// We can be sure that the collection is sorted since
				// we always place the items in the array sorted.
				//
				if (m_monthIndexList.Count > 0)
				{
					return m_monthIndexList[0].FindEarliest();
				}

				// Hmm... we don't have this member here
				//
				return null;
			}

			/// <summary>
			/// Copies segments into the given list until the index is empty or
			/// the number of copies reaches the requested number of copies.
			/// Presumes that the collection is sorted so this will copy
			/// items from earliest to latest members of the collection.
			/// </summary>
			/// <param name="count"></param>
			/// <param name="segments"></param>
			/// <returns></returns>
			public int FindEarliest(int count, ref List<VideoSegment> segments)
			{
				// Cache month count
				//
				int monthCount = m_monthIndexList.Count;

				// Set up search loop
				//
				int found = 0;
				for (int i = 0; i < monthCount && found < count; ++i)
				{
					found += m_monthIndexList[i].FindEarliest(count - found, ref segments);
				}

				// return search actual results
				//
				return found;
			}

			public VideoSegment? FindLatestBefore(VideoSegment segmentAfterTarget)
			{
				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );

				DateTime thisYearMin = filestart;

				// Only ask the months if the date is is our range at all
				//
				if (segmentAfterTarget.StartTime >= thisYearMin)
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						for (int i = monthCount - 1; i >= 0; --i)
						{
							// Find in month
							//
							VideoSegment? segment = m_monthIndexList[i].FindLatestBefore(segmentAfterTarget);
							if (segment != null)
								return segment;
						}
					}
				}

				// return the results
				//
				return null;
			}

			public VideoSegment? FindLatest()
			{
				// Presume sort order hasn't changed
				//
				if (m_monthIndexList.Count > 0)
				{
					// Latest is at the highest index in the collection when
					// we're sorted.
					//
					return m_monthIndexList[m_monthIndexList.Count - 1].FindLatest();
				}

				// Hmm... we don't have this member here
				//
				return null;
			}

			public int FindLatest(
				int count,
				ref List<VideoSegment> segments)
			{
				// Cache month count
				//
				int monthCount = m_monthIndexList.Count;

				// Set up search loop
				//
				int found = 0;
				for (int i = monthCount - 1; i >= 0 && found < count; --i)
				{
					found += m_monthIndexList[i].FindLatest(count - found, ref segments);
				}

				// return search actual results
				//
				return found;
			}

			public int Find(long startTimeMinInclusive100ns,
							long startTimeMaxInclusive100ns,
							long durationMinInclusive100ns,
							long durationMaxInclusive100ns,
							long amountOfMotionMinInclusive100ns,
							long amountOfMotionMaxInclusive100ns,
							long fileSizeMinInclusive,
							long fileSizeMaxInclusive,
							Nullable<float> amountOfMotionRatioMinInclusive,
							Nullable<float> amountOfMotionRatioMaxInclusive,
							Nullable<float> bytesPerSecondMinInclusive,
							Nullable<float> bytesPerSecondMaxInclusive,
							Nullable<bool> isProtected,
							Nullable<bool> triggeredEmailAlert,
							CCamera camera,
							ref List<VideoSegmentWithCamera> results)
			{
				int foundCount = 0;

				// Quickly narrow our search to years that we really care about
				//
				DateTime filestart = new DateTime( Year, 1, 1, CultureInfo.InvariantCulture.Calendar );
				DateTime fileend = filestart.AddYears( 1 );

				DateTime thisYearMin = filestart;
				DateTime thisYearMax = fileend.AddTicks( -1 );

				// Only ask if year is in our range, otherwise we have no segments to
				// worry about.
				//
				if (startTimeMaxInclusive100ns >= thisYearMin.ToFileTime() &&
					startTimeMinInclusive100ns <= thisYearMax.ToFileTime())
				{
					// Make sure we have at least one month in this year
					//
					int monthCount = m_monthIndexList.Count;
					if (monthCount > 0)
					{
						// Run through the months in this year and add up the totals for
						// each month
						//
						for (int i = 0; i < monthCount; ++i)
						{
							VideoSegmentsMonthIndex month = m_monthIndexList[i];
							foundCount += month.Find(startTimeMinInclusive100ns,
														 startTimeMaxInclusive100ns,
														 durationMinInclusive100ns,
														 durationMaxInclusive100ns,
														 amountOfMotionMinInclusive100ns,
														 amountOfMotionMaxInclusive100ns,
														 fileSizeMinInclusive,
														 fileSizeMaxInclusive,
														 amountOfMotionRatioMinInclusive,
														 amountOfMotionRatioMaxInclusive,
														 bytesPerSecondMinInclusive,
														 bytesPerSecondMaxInclusive,
														 isProtected,
														 triggeredEmailAlert,
														 camera,
														 ref results);
						}
					}
				}

				// Total added
				//
				return foundCount;
			}

			public int Save(XmlTextWriter writer)
			{
				int result = 0;
				int monthCount = m_monthIndexList.Count;
				for (int i = 0; i < monthCount; ++i)
				{
					VideoSegmentsMonthIndex month = m_monthIndexList[i];
					result += month.Save(writer);
				}
				return result;
			}
			
			/// <summary>
			/// This method will return the VideoSegmentsMonthIndex object for the month
			/// that contains this DateTime.  If the month does not exist then it will be created
			/// and added to the list of months maintained in this tracker object, or null is
			/// returned if the caller withholds permission to add items.
			/// 
			/// The lookAtLastItemFirst parameter exists because we
			/// expect new items to more often than not be added at the end of the list of months
			/// so we want to be able to shorten the search.  This function
			/// also will put the new month in the correct place in the list so that it stays sorted.
			/// </summary>
			/// <param name="startTimeForSegment"></param>
			/// <param name="lookAtLastItemFirst"></param>
			/// <param name="addIfMissing"></param>
			/// <returns>null if addIfMissing is false and the month is not found</returns>
			private VideoSegmentsMonthIndex FindMonthForSegment(DateTime startTimeForSegment,
				bool lookAtLastItemFirst,
				bool addIfMissing)
			{
				VideoSegmentsMonthIndex month = null;

				// Find the month parts
				//
				int monthIndex = startTimeForSegment.Month;

				int monthCount = m_monthIndexList.Count;
				if (monthCount == 0)
				{
					// In this case the list is empty and so we need to add because
					// regardless of what's passed this should be added since it's
					// the empty list.
					//
					if (addIfMissing)
					{
						month = new VideoSegmentsMonthIndex( Year, monthIndex );
						m_monthIndexList.Add(month);
					}
				}
				else
				{
					// We have at least one item but is it the right item?
					//
					VideoSegmentsMonthIndex lookAt;
					if (lookAtLastItemFirst)
						lookAt = m_monthIndexList[monthCount - 1];
					else
						lookAt = m_monthIndexList[0];

					int foundMonth = lookAt.Month;
					if (monthIndex == foundMonth)
					{
						// Found it, no need to add
						//
						month = lookAt;
					}
					else if (lookAtLastItemFirst &&
						monthIndex > foundMonth)
					{
						// In this case we've got at least one month
						// and the last in the list is not the one we're
						// looking for, and so we start by checking if
						// this new month is after the last month.  In other
						// words, we're appending to the list of months
						// and otherwise we will check for existence
						// using a binary search.
						//
						if (addIfMissing)
						{
							month = new VideoSegmentsMonthIndex( Year, monthIndex );
							m_monthIndexList.Add(month);
						}
					}
					else
					{
						// We have at least one item in the list but it's
						// not the last one in the list and so we have toi
						// do a binary search to see if it exists in the list
						// somewhere, or if not where it should be added.
						//
						VideoSegmentsMonthIndex lookingFor = new VideoSegmentsMonthIndex(Year, monthIndex);
						int index = m_monthIndexList.BinarySearch(lookingFor, new VideoSegmentsMonthIndexComparer());
						if (index >= 0)
						{
							// We found it
							//
							month = m_monthIndexList[index];
						}
						else if (~index >= monthCount)
						{
							// We didn't find it and we want to add and it
							// should be added after the last one
							//
							if (addIfMissing)
							{
								month = new VideoSegmentsMonthIndex(Year, monthIndex);
								m_monthIndexList.Add(month);
							}
						}
						else
						{
							// We didn't find it and we want to add, and the
							// insert index indicates that we should add this
							// month right before the 'next' item in the collection.
							//
							if (addIfMissing)
							{
								month = new VideoSegmentsMonthIndex(Year, monthIndex);
								m_monthIndexList.Insert(~index, month);
							}
						}
					}
				}

				return month;
			}

			int m_year;
			List<VideoSegmentsMonthIndex> m_monthIndexList = new List<VideoSegmentsMonthIndex>( 12 );
		} // VideoSegmentsYearIndex


		private class VideoSegmentsMonthIndexComparer : IComparer<VideoSegmentsMonthIndex>
		{
			// Sort by ascending month
			//
			public int Compare(VideoSegmentsMonthIndex x, VideoSegmentsMonthIndex y)
			{
				long val = x.Month - y.Month;
				if (val == 0)
					return 0;
				else if (val < 0)
					return -1;
				else
					return 1;
			}
		}

		private interface IVideoSegmentIndexSearch
		{
			VideoSegment? Find(DateTime startTimeExact);

			int FindInDateRange(DateTime startTimeMinInclusive,
								 DateTime startTimeMaxInclusive,
								 ref List<VideoSegment> segments);

			VideoSegment? FindEarliestAfter(VideoSegment segmentBeforeTarget);

			VideoSegment? FindEarliest();

			int FindEarliest(int count, ref List<VideoSegment> segments);

			VideoSegment? FindLatestBefore(VideoSegment segmentAfterTarget);

			VideoSegment? FindLatest();

			int FindLatest(int count, ref List<VideoSegment> segments);

			int Find(long startTimeMinInclusive100ns,
					  long startTimeMaxInclusive100ns,
					  long durationMinInclusive100ns,
					  long durationMaxInclusive100ns,
					  long amountOfMotionMinInclusive100ns,
					  long amountOfMotionMaxInclusive100ns,
					  long fileSizeMinInclusive,
					  long fileSizeMaxInclusive,
					  Nullable<float> amountOfMotionRatioMinInclusive,
					  Nullable<float> amountOfMotionRatioMaxInclusive,
					  Nullable<float> bytesPerSecondMinInclusive,
					  Nullable<float> bytesPerSecondMaxInclusive,
					  Nullable<bool> isProtected,
					  Nullable<bool> triggeredEmailAlert,
					  CCamera camera,
					  ref List<VideoSegmentWithCamera> results);
		}


		private enum RebuildAction
		{
			None = 0,
			Full = 1,
			Day = 2
		}

		private const string _videoSegmentsXmlFileName = "VideoSegments.xml";

		private const string _videoSegmentsNamespace = "urn:syriren-com:evrotec:video:segment-index";

		int m_totalSegmentCount;

		/// <summary>
		/// All the video segments are indexed by year here.  This container
		/// is truly indexed also.
		/// </summary>
		List<VideoSegmentsYearIndex> m_yearIndexList = new List<VideoSegmentsYearIndex>();

		/// <summary>
		/// Should reflect the actual values of what the index contains
		/// at all times.  Can be used to quicklt determine how much
		/// disk space is represented by all of the segments in the index.
		/// </summary>
		StorageSpace m_diskSpaceUsed = new StorageSpace(0, 0, 0);

		VideoSegment m_earliestVideoSegment;
		VideoSegment m_earliestUnprotectedVideoSegment;
		VideoSegment m_latestVideoSegment;
		VideoSegment m_latestUnprotectedVideoSegment;

		/// <summary>
		/// A change count is used to determine if we need to save the
		/// video segments index.  So if nothing changed we can skip
		/// writes and so we shortcut a lot of our disk I/O and flash
		/// drive 'disk' interface/weardown.
		/// </summary>
		int m_changeCountSinceLastSave;

		/// <summary>
		/// The time of the last save of the index.
		/// </summary>
		DateTime m_timeOfLastSave = DateTime.Now;

		/// <summary>
		/// Used to indicate that we are loading the segments from
		/// the segments index on disk, and that we should not be
		/// notifying the video file manager.
		/// </summary>
		bool m_loadingSegmentsIndex;

		/// <summary>
		/// Indicates that the index has been loaded.
		/// </summary>
		bool m_loadedSegmentsIndex;

		/// <summary>
		/// Used to indicate that we are rebuilding the index from
		/// the filesystem, and that we should not be firing
		/// events as segments are added.
		/// </summary>
		bool m_rebuildingSegmentsIndex;

		/// <summary>
		/// How we should handle rebuild filesystem (videos) vs
		/// index (segments).
		/// </summary>
		RebuildAction m_rebuildAction;

		/// <summary>
		/// This is the day that is marked for rebuild.
		/// </summary>
		DateTime m_rebuildDay = DateTime.FromFileTime(0);

		/// <summary>
		/// The camera whose recorded video this index covers.
		/// </summary>
		CCamera m_camera;

		/// <summary>
		/// Used to locate, move and delete the video files.
		/// </summary>
		VideoFileManager m_videoFileManager;

		/// <summary>
		/// This object callback gets called when certain events happen.  This
		/// is usually used to communicate specific events to manager components
		/// that are responsible for keeping a camera up-to-date within a media
		/// server context right now.
		/// </summary>
		IVideoFileManagerCallback m_videoFileManagerCallback;

		object m_lock = new object();
	}
}
