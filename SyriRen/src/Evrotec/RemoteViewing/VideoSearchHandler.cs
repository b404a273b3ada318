/*
 * Answers three kinds of video search request against the recorded video of the cameras known to
 * G.CameraMgr: a camera summary with optional latest videos, a description of the searchable
 * fields, and a filtered, sorted, paged query. Each public method fills collections the caller
 * supplies by ref, returns a result code, and logs the request and how long it took. A query takes
 * this path: result fields are described and merged with the criteria, the criteria become min/max
 * bounds for each camera's segment search, and the matches from all cameras go into one list. That
 * list is then sorted by the requested sort levels, and a window of it is turned into result items
 * holding only the requested fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using Syriren.Core.Interfaces.VideoSearch;
using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.XMPP;
using SyriRen.WindowsMedia.MetaData;
using SyriRen.WindowsMedia.Common;

namespace SyriRen.Evrotec.RemoteViewing {
	/// <summary>
	/// Stateless apart from the static name format below; every method is static and reads cameras,
	/// video files and the log through the global G objects.
	/// </summary>
	internal class VideoSearchHandler {
		/// <summary>
		/// Composite format string taking the camera's s8CameraNumber as its argument; used for the
		/// camera name and title whenever strAssignedName is empty. It is public, static and not
		/// readonly, so other code can replace it for all later requests.
		/// </summary>
		public static String CameraNameFromNumber = Properties.Resources.LongCameraNameFromCameraNumber;

		/// <summary>
		/// Fills cameraResults with one entry per known camera, either every camera or only the
		/// requested MACs, then adds details and up to latestVideoRequestCount latest videos per
		/// camera. Unknown MACs are logged and skipped; the result is an error code only when no
		/// camera at all matched.
		/// </summary>
		public static VideoSearchCamerasResult CamerasGet(
				int latestVideoRequestCount,
				List<MacAddress> requestedCameras,
				ref VideoSearchCameraCollection cameraResults
			)
		{
			// Of the three public methods, only this one calls it; FieldsGet and QueryGet format
			// with whatever culture the thread already has.
			SyriRenCultureManager.SetThreadCulture();

			// Only the output collection is checked; a null requestedCameras is valid and means
			// "all cameras".
			if (cameraResults == null) {
				G.EvrotecEventLog.Write(LogLevel.Error, "Video Search Cameras Request: null argument passed in.  Returning UnexpectedError.");
				return VideoSearchCamerasResult.UnexpectedError;
			}

			String requestForLog = FormatCamerasRequestForLog(latestVideoRequestCount, requestedCameras);

			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search Cameras Request received, begin processing:\r\n{0}",
				requestForLog
			));

			// The timer serves only the finishing log line.
			Stopwatch requestTimer = Stopwatch.StartNew();
			VideoSearchCamerasResult exitResult = VideoSearchCamerasResult.Success;
			int validMacAddressCount = 0;

			// Camera numbers here run from 1 up to and including C.s8MaxSyriRenCams, unlike the
			// 0-based CameraIndex2Camera loop in CreateResultFieldInfo.
			if (requestedCameras == null || requestedCameras.Count == 0)
			{
				// No list of requested cameras provided.  Report all cameras we can search.
				for (sbyte s8CameraNumber = 1; s8CameraNumber <= C.s8MaxSyriRenCams; s8CameraNumber++)
				{
					CCamera aCam = G.CameraMgr.CameraNumber2Camera(s8CameraNumber);
					if (aCam != null)
					{
						validMacAddressCount++;
						// The camera's own MAC string is added here, whereas the requested branch
						// adds the caller's MacAddress object.
						cameraResults.AddNew(aCam.strMacAddress_Camera);
					}
				}

				// With no cameras configured the "all cameras" request reports NotFoundError,
				// distinct from the error for a requested list with no matches.
				if (validMacAddressCount == 0) {
					exitResult = VideoSearchCamerasResult.NotFoundError;
				}
			}
			else
			{
				// Process list of requested cameras
				foreach(MacAddress macAddress in requestedCameras) {
					// See if we know about this MacAddress
					CCamera aCam = G.CameraMgr.MacAddress2Camera(macAddress.ToString());
					// An unknown MAC does not fail the request; it only goes uncounted, so one
					// known MAC among several unknown ones still gives Success.
					if (aCam == null) {
						G.EvrotecEventLog.Write(LogLevel.Error, String.Format(
							CultureInfo.InvariantCulture,
							"Video Search Cameras Request: No camera found for requested mac address: {0}.",
							macAddress
						));
					}
					else
					{
						validMacAddressCount++;
						// validMacAddressCount counts only MACs that resolved to a camera, and
						// that count alone decides the error below.
						cameraResults.AddNew(macAddress);
					}
				}

				if (validMacAddressCount == 0) {
					exitResult = VideoSearchCamerasResult.RequestedCameraNotFoundError;
				}
			}

			// This second pass runs over every entry in cameraResults, including any the caller
			// placed there before the call, and looks each camera up again by its MAC.
			if (validMacAddressCount > 0) {
				Guid siteGuid = new Guid(G.GetSiteGuid());
				// Passed as ensureVideoFileHasThumbnail, so because Thumbnail is among the
				// requested fields, each latest video gets a thumbnail written into its file
				// before the picture is read; QueryGet passes false instead.
				bool thumbnailOptional = true;
				// Every field name is requested, so each latest-video item carries all fields,
				// including title and thumbnail.
				VideoSearchFieldCollection<VideoSearchField> allRequestFields = AllRequestFields();

				foreach (VideoSearchCamera cameraResult in cameraResults) {
					// See if we know about this MacAddress
					CCamera aCam = G.CameraMgr.MacAddress2Camera(cameraResult.Mac.ToString());
					if (aCam != null) {
						cameraResult.Name = aCam.strCamNameNotNullOrEmpty;
						cameraResult.ProductId = aCam.ProductId;
						cameraResult.Firmware = aCam.GetFwVersion().ToString();
						cameraResult.Online = aCam.bIsDetected_UPnP;
						cameraResult.SiteGuid = siteGuid;

						// Count and byte totals come from the camera's whole segment store, not
						// just the latest videos returned below.
						cameraResult.VideoCount = aCam.VideoSegments.Count;
						cameraResult.VideoBytesTotal = aCam.VideoSegments.DiskSpaceUsed.UsedBytes;
						cameraResult.VideoBytesProtected = aCam.VideoSegments.DiskSpaceUsed.ProtectedBytes;

						// FindLatest is skipped for a camera with no videos or when zero or a
						// negative count was asked for, leaving RequestedVideos untouched.
						if (cameraResult.VideoCount > 0 && latestVideoRequestCount > 0) {
							// Look for latest videos on this camera
							List<VideoSegment> latestVideoSegments = aCam.VideoSegments.FindLatest(latestVideoRequestCount);
							if (latestVideoSegments != null && latestVideoSegments.Count > 0) {
								// This local holds the same collection object as
								// cameraResult.RequestedVideos, so items added through the ref
								// parameter land on the camera result.
								VideoSearchResultItemCollection cameraVideoResults = cameraResult.RequestedVideos;
								foreach (VideoSegment latestVideoSegment in latestVideoSegments) {
									VideoSegmentWithCamera segmentWithCamera = new VideoSegmentWithCamera(aCam, latestVideoSegment);
									if (segmentWithCamera != null) {
										ExtractVideoResultItemFromSegmentWithCamera(allRequestFields, segmentWithCamera, thumbnailOptional, ref cameraVideoResults);
									}
								}
							}
						}
					}
				}
			}

			// We are finished.  Stop a clock and log it.
			requestTimer.Stop();

			// The count logged is the total size of cameraResults, which can include entries that
			// were present before the call.
			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search Cameras finished processing. Result: {0}. {1} cameras returned.  {2}.",
				exitResult,
				cameraResults.Count,
				requestTimer.Elapsed
			));

			// Return results
			return exitResult;
		}

		/// <summary>
		/// Describes every FieldName value, in Enum.GetValues order (ascending underlying value),
		/// by appending it to resultFieldsResponse. After the null check the result is always
		/// Success.
		/// </summary>
		public static VideoSearchFieldsResult FieldsGet(
				ref VideoSearchFieldCollection<VideoSearchDataField> resultFieldsResponse
			)
		{
			// Nothing is logged as received and no timer starts when the output collection is
			// missing.
			if(resultFieldsResponse == null) {
				G.EvrotecEventLog.Write(LogLevel.Error, "Video Search Fields Request: null argument passed in.  Returning UnexpectedError.");
				return VideoSearchFieldsResult.UnexpectedError;
			}

			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search Fields Request received, begin processing."
			));

			Stopwatch requestTimer = Stopwatch.StartNew();
			VideoSearchFieldsResult exitResult = VideoSearchFieldsResult.Success;

			// Each pass builds one field description, including the camera options list for
			// CameraMacAddress and the sort defaults.
			foreach(FieldName fieldName in Enum.GetValues(typeof(FieldName))) {
				CreateResultFieldInfo(fieldName, ref resultFieldsResponse);
			}

			// We are finished.  Stop a clock and log it.
			requestTimer.Stop();

			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search Fields finished processing. Result: {0}. {1} fields returned.  {2}.",
				exitResult,
				resultFieldsResponse.Count,
				requestTimer.Elapsed
			));

			// Return results
			return exitResult;
		}

		/// <summary>
		/// Runs a full search. It describes the requested result fields, collects the matching
		/// segments from every known camera in the CameraMacAddress criterion, sorts them, and
		/// returns one page of items plus paging info in resultSetResponse.
		/// </summary>
		public static VideoSearchQueryResult QueryGet(
				VideoSearchResultSet resultSetRequest,
				VideoSearchFieldCollection<VideoSearchField> resultFieldsRequest,
				VideoSearchFieldCollection<VideoSearchDataField> criteriaFieldsRequest,
				ref VideoSearchResultSet resultSetResponse,
				ref VideoSearchFieldCollection<VideoSearchDataField> resultFieldsResponse,
				ref VideoSearchResultItemCollection resultItemsResponse
			)
		{
			// All six arguments must be present; any null returns UnexpectedError before anything
			// is written to the outputs.
			if(resultSetRequest == null || resultFieldsRequest == null || criteriaFieldsRequest == null || resultSetResponse == null || resultFieldsResponse == null || resultItemsResponse == null) {
				G.EvrotecEventLog.Write(LogLevel.Error, "Video Search Query Request: null argument passed in.  Returning UnexpectedError.");
				return VideoSearchQueryResult.UnexpectedError;
			}

			String requestForLog = FormatQueryRequestForLog(resultSetRequest, resultFieldsRequest, criteriaFieldsRequest);

			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search Query Request received, begin processing.\r\n{0}",
				requestForLog
			));

			Stopwatch requestTimer = Stopwatch.StartNew();
			VideoSearchQueryResult exitResult = VideoSearchQueryResult.Success;
			// Reset so that a failure path reports zero matches; on success
			// ExtractResultItemSetFromVideoSegmentList overwrites it with the full match count.
			resultSetResponse.Count = 0;

			// Update info about fields requested for output
			foreach (VideoSearchField resultField in resultFieldsRequest) {
				// Result field names the enum helper cannot map are silently skipped, and they add
				// nothing to resultFieldsResponse.
				FieldName? resultFieldName = VideoSearchEnumHelpers.GetFieldNameFromName(resultField.Name);
				if(resultFieldName.HasValue) {
					VideoSearchDataField resultFieldResponse = CreateResultFieldInfo(resultFieldName.Value, ref resultFieldsResponse);
					// The criteria entry may be null when the field has no criterion;
					// UpdateResultFieldWithCriteriaInfo then leaves the description as
					// CreateResultFieldInfo made it.
					UpdateResultFieldWithCriteriaInfo(resultFieldResponse, criteriaFieldsRequest[resultFieldName.Value]);
				}
			}

			List<VideoSegmentWithCamera> allMatchingSegments = new List<VideoSegmentWithCamera>();
			int cameraParsedSuccessfully = 0;
			
			// The Camera is required
			VideoSearchDataField cameraCriteria = criteriaFieldsRequest[FieldName.CameraMacAddress];
			// A missing camera criterion leaves cameraParsedSuccessfully at zero, which yields
			// NoSearchableCamerasProvidedError below.
			if (cameraCriteria == null)
			{
				G.EvrotecEventLog.Write(LogLevel.Error, "Video Search Request: No cameras specified for search.");
			}
			else
			{
				// Each criterion value is treated as a MAC string and resolved with
				// MacAddress2Camera.
				foreach (string cameraMac in cameraCriteria.Values)
				{
					CCamera aCam = G.CameraMgr.MacAddress2Camera(cameraMac);
					if(aCam == null) {
						G.EvrotecEventLog.Write(LogLevel.Error, String.Format(
							CultureInfo.InvariantCulture,
							"Video Search Request: No camera found for requested mac address: {0}.",
							cameraMac
						));
						// Unknown MACs are skipped without failing the request, as in CamerasGet.
						continue;
					}

					cameraParsedSuccessfully++;
					G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
						CultureInfo.InvariantCulture,
						"Video Search finding results for camera {0} ({1}). {2}.",
						cameraMac,
						aCam.strAssignedName,
						requestTimer.Elapsed
					));
					// Matches from every camera are appended to one shared list; its order is
					// whatever Find produced until the sort below. The returned code is not used.
					FindVideoSegmentsForCamera(aCam, criteriaFieldsRequest, ref allMatchingSegments);
				}
			}
			// The error is chosen only when no camera resolved; a known camera with zero matching
			// videos still gives Success.
			if (cameraParsedSuccessfully == 0)
			{
				exitResult = VideoSearchQueryResult.NoSearchableCamerasProvidedError;
			}
			else
			{
				G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
					CultureInfo.InvariantCulture,
					"Video Search sorting results. {0}.",
					requestTimer.Elapsed
				));
				// Sorting must finish before extraction, because paging by index and by
				// After/Before ids relies on the sorted positions.
				SortVideoSegments(criteriaFieldsRequest, ref allMatchingSegments);

				G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
					CultureInfo.InvariantCulture,
					"Video Search extracting result set. {0}.",
					requestTimer.Elapsed
				));
				// resultSetResponse.Count, First, FirstIndex and Last are set in there.
				ExtractResultItemSetFromVideoSegmentList(resultSetRequest, resultFieldsRequest, allMatchingSegments, ref resultSetResponse, ref resultItemsResponse);
				
				exitResult = VideoSearchQueryResult.Success;
			}

			// We are finished.  Stop a clock and log it.
			requestTimer.Stop();

			// The log shows the total matches against the page size actually returned.
			G.EvrotecEventLog.Write(LogLevel.Debug, String.Format(
				CultureInfo.InvariantCulture,
				"Video Search finished processing. Result: {0}. {1} items matched criteria.  Returned {2} items. {3}.",
				exitResult,
				allMatchingSegments.Count,
				resultItemsResponse.Count,
				requestTimer.Elapsed
			));

			// Return results
			return exitResult;
		}

		/// <summary>
		/// Builds a tab-indented text such as "\tRequesting information for the following cameras:
		/// A, B\r\n\tRequesting the latest 3 videos for each camera." for the debug log.
		/// </summary>
		private static String FormatCamerasRequestForLog(int latestVideoRequestCount, List<MacAddress> requestedCameras)
		{
			StringBuilder requestForLog = new StringBuilder();

			if(requestedCameras == null || requestedCameras.Count == 0) {
				requestForLog.Append("\tRequesting all searchable cameras\r\n");
			}
			else if(requestedCameras != null) {
				requestForLog.Append("\tRequesting information for the following cameras: ");
				// The first MAC is written bare and each later one with a leading ", ", giving a
				// comma-separated list.
				for(int i = 0; i < requestedCameras.Count; i++) {
					if(i > 0) {
						requestForLog.AppendFormat(
							", {0}",
							requestedCameras[i]
						);
					} else {
						requestForLog.Append(requestedCameras[i].ToString());
					}
				}
				requestForLog.Append("\r\n");
			}

			// Written even when latestVideoRequestCount is zero or negative.
			requestForLog.AppendFormat(
				"\tRequesting the latest {0} videos for each camera.",
				latestVideoRequestCount
			);

			return requestForLog.ToString();
		}

		/// <summary>
		/// Formats the paging request, the requested field names and every criterion, with its
		/// values, sort settings and range bounds, as multi-line text for the debug log.
		/// </summary>
		private static String FormatQueryRequestForLog(VideoSearchResultSet resultSetRequest, VideoSearchFieldCollection<VideoSearchField> resultFieldsRequest, VideoSearchFieldCollection<VideoSearchDataField> criteriaFieldsRequest) {
			StringBuilder requestForLog = new StringBuilder();

			requestForLog.Append("Result Set Request: \r\n\t");
			// A disabled result set is logged as "Missing." and its individual members are not
			// shown.
			if(resultSetRequest.Enabled) {
				if(!String.IsNullOrEmpty(resultSetRequest.After)) {
					requestForLog.AppendFormat("After: {0}. ", resultSetRequest.After);
				}
				if(!String.IsNullOrEmpty(resultSetRequest.Before)) {
					requestForLog.AppendFormat("Before: {0}. ", resultSetRequest.Before);
				}
				if(resultSetRequest.Count != null) {
					requestForLog.AppendFormat("Count: {0}. ", resultSetRequest.Count);
				}
				if(!String.IsNullOrEmpty(resultSetRequest.First)) {
					requestForLog.AppendFormat("First: {0}. ", resultSetRequest.First);
				}
				if(resultSetRequest.FirstIndex != null) {
					requestForLog.AppendFormat("FirstIndex: {0}. ", resultSetRequest.FirstIndex);
				}
				if(resultSetRequest.Index != null) {
					requestForLog.AppendFormat("Index: {0}. ", resultSetRequest.Index);
				}
				if(!String.IsNullOrEmpty(resultSetRequest.Last)) {
					requestForLog.AppendFormat("Last: {0}. ", resultSetRequest.Last);
				}
				if(resultSetRequest.Max != null) {
					requestForLog.AppendFormat("Max: {0}. ", resultSetRequest.Max);
				}
			}
			else {
				requestForLog.AppendFormat("\tMissing. ");
			}

			requestForLog.Append("\r\n");
			requestForLog.Append("Fields Requested: \r\n\t");
			// Despite its name, "first" is true once something has been written, so a ", "
			// separator goes before every item after the first; for names A, B, C it gives "A, B,
			// C".
			bool first = false;
			foreach (VideoSearchField resultField in resultFieldsRequest) {
				requestForLog.AppendFormat("{0}{1}", first ? ", " : "", resultField.Name);
				first = true;
			}

			requestForLog.Append("\r\n");
			requestForLog.Append("Criteria Requested: ");
			foreach (VideoSearchDataField criteriaField in criteriaFieldsRequest) {
				requestForLog.AppendFormat("\r\n\t{0}: ", criteriaField.Name);
				// Reset per criteria field so that each field's line starts without a separator,
				// while its sort and range parts continue the same comma chain.
				first = false;
				foreach (string criteria in criteriaField.Values) {
					requestForLog.AppendFormat("{0}{1}", first ? ", " : "", criteria);
					first = true;
				}
				// Sort settings are logged only when sorting is allowed for the field and an order
				// was given; the direction is added only if set.
				if (criteriaField.Sort.Allowed && criteriaField.Sort.Order != null) {
					requestForLog.AppendFormat("{0}Sort Order: {1}", first ? ", " : "", criteriaField.Sort.Order.Value);
					first = true;
					if(criteriaField.Sort.Direction != null) {
						requestForLog.AppendFormat(", Sort Direction: {0}", criteriaField.Sort.Direction);
					}
				}
				// Only range-typed criteria have bounds; a bound is logged only when its string
				// form is non-null.
				if (criteriaField is IVideoSearchDataRangeField) {
					IVideoSearchDataRangeField rangeField = criteriaField as IVideoSearchDataRangeField;
					string minInclusive = rangeField.MinInclusiveToString();
					if(minInclusive != null) {
						requestForLog.AppendFormat("{0}MinInclusive: {1}", first ? ", " : "", minInclusive);
						first = true;
					}
					string maxInclusive = rangeField.MaxInclusiveToString();
					if (maxInclusive != null) {
						requestForLog.AppendFormat("{0}MaxInclusive: {1}", first ? ", " : "", maxInclusive);
						first = true;
					}
				}
			}

			return requestForLog.ToString();
		}

		/// <summary>
		/// Builds a request containing every field name with no data, so that any lookup by
		/// FieldName on it is non-null and every result field gets filled.
		/// </summary>
		private static VideoSearchFieldCollection<VideoSearchField> AllRequestFields()
		{
			var all = new VideoSearchFieldCollection<VideoSearchField>();
			foreach (FieldName field in Enum.GetValues(typeof(FieldName)))
				all.AddNewNameOnlyField(field);
			return all;
		}

		/// <summary>
		/// Builds a collection of full descriptions for every field name, the same set FieldsGet
		/// appends to a caller's collection.
		/// </summary>
		private static VideoSearchFieldCollection<VideoSearchDataField> AllResultFields()
		{
			var all = new VideoSearchFieldCollection<VideoSearchDataField>();
			foreach (FieldName field in Enum.GetValues(typeof(FieldName)))
				CreateResultFieldInfo(field, ref all);
			return all;
		}

		/// <summary>
		/// Appends a description for fieldName and configures it: the camera field is required and
		/// lists the known cameras, and the sortable fields get sorting enabled with a default
		/// direction. When AddNew returns null nothing is configured and null is returned, which
		/// callers pass on to UpdateResultFieldWithCriteriaInfo, where it is ignored.
		/// </summary>
		private static VideoSearchDataField CreateResultFieldInfo(FieldName fieldName, ref VideoSearchFieldCollection<VideoSearchDataField> resultFieldsResponse) {
			VideoSearchDataField newField = resultFieldsResponse.AddNew(fieldName);

			if (newField != null) {
				switch (fieldName) {
					// Each option pairs a display name with the MAC, built from camera indexes 0
					// through C.s8MaxSyriRenCams - 1; empty slots are skipped.
					case FieldName.CameraMacAddress:
						newField.Required = true;
						for (sbyte s8CameraIndex = 0; s8CameraIndex < C.s8MaxSyriRenCams; s8CameraIndex++) {
							// Grab the camera from the CameraIndex array
							CCamera aCam = G.CameraMgr.CameraIndex2Camera(s8CameraIndex);
							if (aCam != null) {
								newField.Options.Add(
									new KeyValuePair<String, String>(
										aCam.strCamNameNotNullOrEmpty,
										aCam.strMacAddress_Camera
									)
								);
							}
						}
						break;

					// CameraName is the only field whose default direction is Ascending. Names not
					// handled by any case, such as VideoTitle and Thumbnail, keep whatever sort
					// settings AddNew gives them.
					case FieldName.CameraName:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Ascending;
						break;
					case FieldName.StartTime:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.Duration:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.AmountOfMotion:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.AmountOfMotionRatio:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.FileSize:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.BytesPerSecond:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.Protected:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
					case FieldName.TriggeredAlert:
						newField.Sort.Allowed = true;
						newField.Sort.DefaultDirection = FieldSortDirection.Descending;
						break;
				}
			}

			return newField;
		}

		/// <summary>
		/// Copies the caller's criterion values and sort choice onto the result field description
		/// so the response echoes what was asked; either argument being null makes it a no-op.
		/// </summary>
		private static void UpdateResultFieldWithCriteriaInfo(VideoSearchDataField resultField, VideoSearchDataField criteriaField) {
			if (resultField == null || criteriaField == null) return;

			foreach (string criteria in criteriaField.Values) {
				resultField.Values.Add(criteria);
			}

			// The direction is copied as given, even when null; SortVideoSegments fills a missing
			// direction on the criteria field, not on this description.
			if (criteriaField.Sort.Order != null) {
				resultField.Sort.Order = criteriaField.Sort.Order;
				resultField.Sort.Direction = criteriaField.Sort.Direction;
			}
		}

		/// <summary>
		/// Turns the criteria into inclusive min/max bounds and flags, then calls the camera's
		/// Find, which appends the matches to allMatchingSegments. Any criterion that is absent or
		/// of another range type keeps the default, open bound.
		/// </summary>
		private static VideoSearchQueryResult FindVideoSegmentsForCamera(
			CCamera camera,
			VideoSearchFieldCollection<VideoSearchDataField> criteriaFieldsRequest,
			ref List<VideoSegmentWithCamera> allMatchingSegments
		)
		{
			VideoSearchQueryResult exitResult = VideoSearchQueryResult.Success;
			// Start times are compared as Windows FILETIME values (100 ns ticks since 1601 UTC);
			// the default window runs from 0 up to 100 years after the current time.
			long startTimeFileTimeMin = 0;
			long startTimeFileTimeMax = DateTime.Now.AddYears(100).ToFileTime();
			// Rebuilding a TimeSpan from MinValue.Ticks gives back Int64.MinValue ticks, so
			// duration and motion bounds default to the full long range.
			long durationMin = new TimeSpan(TimeSpan.MinValue.Ticks).Ticks;
			long durationMax = new TimeSpan(TimeSpan.MaxValue.Ticks).Ticks;
			long accumulatedMotionSecsMin = new TimeSpan(TimeSpan.MinValue.Ticks).Ticks;
			long accumulatedMotionSecsMax = new TimeSpan(TimeSpan.MaxValue.Ticks).Ticks;
			long sizeMin = Int64.MinValue;
			long sizeMax = Int64.MaxValue;
			// These nullable bounds and flags are passed to Find as null when their criteria are
			// absent; the ratio bounds are copied even when only one side is set.
			float? accumulatedMotionRatioMin = null;
			float? accumulatedMotionRatioMax = null;
			float? unusedDiskSpaceRatioMin = null;
			float? unusedDiskSpaceRatioMax = null;
			bool? isProtected = null;
			bool? alertedMail = null;

			VideoSearchDataRangeField<DateTime?> startTimeCriteria = criteriaFieldsRequest[FieldName.StartTime] as VideoSearchDataRangeField<DateTime?>;
			if (startTimeCriteria != null) {
				if (startTimeCriteria.MinInclusive != null) {
					try {
						// ToFileTime converts from local time to UTC and throws for results before
						// 1601; such a bound is logged and stays at its default.
						startTimeFileTimeMin = startTimeCriteria.MinInclusive.Value.ToFileTime();
					}
					catch (Exception ex) {
						G.EvrotecEventLog.Write(LogLevel.Error, String.Format(
							CultureInfo.InvariantCulture,
							"Video Search Request: Invalid MinInclusive value for StartTime. Ignoring MinInclusive. Error: {0}",
							ex.Message
						));
					}
				}
				if (startTimeCriteria.MaxInclusive != null) {
					try {
						startTimeFileTimeMax = startTimeCriteria.MaxInclusive.Value.ToFileTime();
					}
					catch (Exception ex) {
						G.EvrotecEventLog.Write(LogLevel.Error, String.Format(
							CultureInfo.InvariantCulture,
							"Video Search Request: Invalid MaxInclusive value for StartTime. Ignoring MaxInclusive. Error: {0}",
							ex.Message
						));
					}
				}
			}
			VideoSearchDataRangeField<TimeSpan?> timeSpanRange = criteriaFieldsRequest[FieldName.Duration] as VideoSearchDataRangeField<TimeSpan?>;
			if (timeSpanRange != null) {
				if (timeSpanRange.MinInclusive != null) durationMin = timeSpanRange.MinInclusive.Value.Ticks;
				if (timeSpanRange.MaxInclusive != null) durationMax = timeSpanRange.MaxInclusive.Value.Ticks;
			}
			// AmountOfMotion bounds are TimeSpan ticks, even though the variables are named for
			// seconds.
			timeSpanRange = criteriaFieldsRequest[FieldName.AmountOfMotion] as VideoSearchDataRangeField<TimeSpan?>;
			if (timeSpanRange != null) {
				if (timeSpanRange.MinInclusive != null) accumulatedMotionSecsMin = timeSpanRange.MinInclusive.Value.Ticks;
				if (timeSpanRange.MaxInclusive != null) accumulatedMotionSecsMax = timeSpanRange.MaxInclusive.Value.Ticks;
			}
			VideoSearchDataRangeField<float?> floatRange = criteriaFieldsRequest[FieldName.AmountOfMotionRatio] as VideoSearchDataRangeField<float?>;
			if (floatRange != null) {
				accumulatedMotionRatioMin = floatRange.MinInclusive;
				accumulatedMotionRatioMax = floatRange.MaxInclusive;
			}
			VideoSearchDataRangeField<Int64?> longRange = criteriaFieldsRequest[FieldName.FileSize] as VideoSearchDataRangeField<Int64?>;
			if (longRange != null) {
				if (longRange.MinInclusive != null) sizeMin = longRange.MinInclusive.Value;
				if (longRange.MaxInclusive != null) sizeMax = longRange.MaxInclusive.Value;
			}
			// The BytesPerSecond range fills the unusedDiskSpaceRatio bounds, which take that slot
			// in the Find call.
			floatRange = criteriaFieldsRequest[FieldName.BytesPerSecond] as VideoSearchDataRangeField<float?>;
			if (floatRange != null)
			{
				unusedDiskSpaceRatioMin = floatRange.MinInclusive;
				unusedDiskSpaceRatioMax = floatRange.MaxInclusive;
			}
			VideoSearchDataField boolCriteria = criteriaFieldsRequest[FieldName.Protected];
			// See ParseBoolCriteria: conflicting or unrecognised values leave the flag null.
			if (boolCriteria != null) isProtected = ParseBoolCriteria(boolCriteria.Values);
			boolCriteria = criteriaFieldsRequest[FieldName.TriggeredAlert];
			if (boolCriteria != null) alertedMail = ParseBoolCriteria(boolCriteria.Values);

			// allMatchingSegments is shared across cameras, so Find receives a list that may
			// already hold earlier cameras' matches.
			camera.VideoSegments.Find(startTimeFileTimeMin, startTimeFileTimeMax, durationMin, durationMax, accumulatedMotionSecsMin, accumulatedMotionSecsMax, sizeMin, sizeMax, accumulatedMotionRatioMin, accumulatedMotionRatioMax, unusedDiskSpaceRatioMin, unusedDiskSpaceRatioMax, isProtected, alertedMail, ref allMatchingSegments);

			return exitResult;
		}

		/// <summary>
		/// Reduces a list of strings to a tri-state filter. "0", "false" and "no" mean false, and
		/// "1", "true" and "yes" mean true, all compared case-insensitively; anything else is
		/// ignored. For example, ["No"] gives false, ["yes", "0"] gives null, and an empty list
		/// gives null.
		/// </summary>
		private static bool? ParseBoolCriteria(IList<string> values) {
			bool? result = null;
			bool hasFalse = false;
			bool hasTrue = false;

			foreach (string boolString in values) {
				if (boolString == "0" || String.Compare(boolString, Boolean.FalseString, true, CultureInfo.InvariantCulture) == 0 || String.Compare(boolString, "false", true, CultureInfo.InvariantCulture) == 0 || String.Compare(boolString, "no", true, CultureInfo.InvariantCulture) == 0)
					hasFalse = true;
				else if (boolString == "1" || String.Compare(boolString, Boolean.TrueString, true, CultureInfo.InvariantCulture) == 0 || String.Compare(boolString, "true", true, CultureInfo.InvariantCulture) == 0 || String.Compare(boolString, "yes", true, CultureInfo.InvariantCulture) == 0)
					hasTrue = true;
			}

			// Seeing both true and false, or neither, yields null, so that criterion does not
			// narrow the search.
			if(!(hasTrue && hasFalse)) {
				if (hasFalse)
					result = false;
				else if(hasTrue)
					result = true;
			}

			return result;
		}

		/// <summary>
		/// Collects one comparer per criteria field that has a Sort.Order, keyed by that order, and
		/// sorts the list in place. Two fields with the same order value make SortedList.Add throw
		/// ArgumentException, which nothing here catches.
		/// </summary>
		private static void SortVideoSegments(VideoSearchFieldCollection<VideoSearchDataField> criteriaFieldsRequest, ref List<VideoSegmentWithCamera> allMatchingSegments) {
			SortedList<int, IComparer<VideoSegmentWithCamera>> sortComparers = new SortedList<int, IComparer<VideoSegmentWithCamera>>(5);

			VideoSearchDataField field;
			field = criteriaFieldsRequest[FieldName.StartTime];
			if (field != null) {
				if (field.Sort.Order != null) {
					// A missing direction is filled from the field's default by writing into the
					// caller's criteria object, so the request is changed by this call.
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_StartTime(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.Duration];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_Duration(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.AmountOfMotion];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_AmountOfMotion(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.AmountOfMotionRatio];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_AmountOfMotionRatio(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.FileSize];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_FileSize(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.BytesPerSecond];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_BytesPerSecond(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.Protected];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_Protected(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.TriggeredAlert];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_TriggeredAlert(field.Sort.Direction));
				}
			}
			field = criteriaFieldsRequest[FieldName.CameraName];
			if (field != null) {
				if (field.Sort.Order != null) {
					if (field.Sort.Direction == null) field.Sort.Direction = field.Sort.DefaultDirection;
					sortComparers.Add(field.Sort.Order.Value, new VideoSegmentComparer_CameraName(field.Sort.Direction));
				}
			}

			// A single sort level uses its own comparer; multiple levels use the multi-level comparer
			if(sortComparers.Count == 0) {
				return;
			}
			else if(sortComparers.Count == 1) {
				// Comparer supports sort direction internally
				allMatchingSegments.Sort(sortComparers.Values[0]);
			}
			else {
				// The multi-level comparer receives the comparers ordered by ascending Sort.Order
				// value.
				allMatchingSegments.Sort(new MultiLevelVideoSegmentComparer(sortComparers));
			}
		}

		/// <summary>
		/// Picks the page to return from the sorted list. Index wins over After, and After wins
		/// over Before; Max caps the page size. With 10 matches and Max 3: Index 4 gives items 4 to
		/// 6, After pointing at item 4 gives 5 to 7, Before pointing at item 5 gives 2 to 4, and an
		/// empty Before gives the last page, 7 to 9.
		/// </summary>
		private static void ExtractResultItemSetFromVideoSegmentList(
				VideoSearchResultSet resultSetRequest,
				VideoSearchFieldCollection<VideoSearchField> resultFieldsRequest,
				List<VideoSegmentWithCamera> sortedVideoSegments,
				ref VideoSearchResultSet resultSetResponse,
				ref VideoSearchResultItemCollection resultItemsResponse
			)
		{
			// Count reports every match, not just the returned page.
			int totalCount = sortedVideoSegments.Count;
			// Update the foundCount
			resultSetResponse.Count = totalCount;

			int maxToExtract = Int32.MaxValue;
			int indexToExtract = 0;

			if (resultSetRequest.Max != null) {
				maxToExtract = resultSetRequest.Max.Value;
			}
			if(resultSetRequest.Index != null) {
				indexToExtract = resultSetRequest.Index.Value;
			} else if(!String.IsNullOrEmpty(resultSetRequest.After)) {
				// An After id that is not found gives -1 + 1 = 0, so the page starts from the
				// beginning.
				indexToExtract = FindIndexForVideoId(resultSetRequest.After, sortedVideoSegments) + 1;
			}
			else if(resultSetRequest.Before != null) {
				if(resultSetRequest.Before.Length > 0) {
					// An unknown Before id leaves the start at 0 and the size at Max. With Max
					// unset and Before at item 5, the size drops to 5 and the start to 0, giving
					// items 0 to 4.
					int beforeIndex = FindIndexForVideoId(resultSetRequest.Before, sortedVideoSegments);
					if (beforeIndex >= 0) {
						if (maxToExtract > beforeIndex) maxToExtract = beforeIndex;
						indexToExtract = beforeIndex - maxToExtract;
					}
				} else {
					// Here Max unset gives totalCount - Int32.MaxValue, which is negative and
					// clamped below, so everything is returned.
					indexToExtract = totalCount - maxToExtract;
				}
			}
			// The start is clamped at zero, but a start beyond the end falls through to return
			// nothing.
			if (indexToExtract < 0) indexToExtract = 0;

			if (indexToExtract < totalCount) {
				// The loop stops after maxToExtract items or at the end of the list, whichever
				// comes first.
				for(int i = indexToExtract; i - indexToExtract < maxToExtract && i < totalCount; i++) {
					VideoSegmentWithCamera segmentWithCamera = sortedVideoSegments[i];
					// Queries never write missing thumbnails into files; a requested thumbnail for
					// a file without a picture comes back as an empty array.
					bool ensureVideoFileHasThumbnail = false;

					ExtractVideoResultItemFromSegmentWithCamera(
						resultFieldsRequest,
						segmentWithCamera,
						ensureVideoFileHasThumbnail,
						ref resultItemsResponse
					);
				}
				// First, Last and FirstIndex are set only when items exist; First and Last are
				// read from the response collection's first and last entries.
				if(resultItemsResponse.Count > 0) {
					resultSetResponse.First = resultItemsResponse[0].Id;
					resultSetResponse.FirstIndex = indexToExtract;
					resultSetResponse.Last = resultItemsResponse[resultItemsResponse.Count - 1].Id;
				}
			}
		}

		/// <summary>
		/// Appends one result item keyed by the segment's video id and copies in only the fields
		/// present in resultFieldsRequest. Title and thumbnail are read from the video file's
		/// metadata, and when ensureVideoFileHasThumbnail is set a thumbnail is first written into
		/// the file.
		/// </summary>
		private static void ExtractVideoResultItemFromSegmentWithCamera(
				VideoSearchFieldCollection<VideoSearchField> resultFieldsRequest,
				VideoSegmentWithCamera segmentWithCamera,
				bool ensureVideoFileHasThumbnail,
				ref VideoSearchResultItemCollection resultItemsResponse
			)
		{
			CCamera camera = segmentWithCamera.Camera;
			VideoSegment segment = segmentWithCamera.Segment;
			String videoId = camera.VideoSegments.VideoIdFromVideoSegment(segment);

			// The id is always set, so an item is added even when no fields are requested.
			VideoSearchResultItem item = resultItemsResponse.AddNew(videoId);
			// We will always add Id and need MacAddress to do so, but we are only supposed to include it if requested, so let's ignore it in
			// the response if not requested
			if (resultFieldsRequest[FieldName.CameraMacAddress] != null) {
				item.Mac = camera.strMacAddress_Camera;
			}

			if (resultFieldsRequest[FieldName.CameraName] != null) {
				item.CameraName = camera.strAssignedName;
				if (String.IsNullOrEmpty(item.CameraName)) {
					// Cameras with no assigned name are shown using the CameraNameFromNumber
					// format with their number.
					item.CameraName = String.Format(CultureInfo.CurrentCulture, CameraNameFromNumber, camera.s8CameraNumber);
				}
			}
			if (resultFieldsRequest[FieldName.StartTime] != null) {
				item.StartTime = segment.StartTime;
			}
			if (resultFieldsRequest[FieldName.Duration] != null) {
				item.Duration = segment.Duration;
			}
			if (resultFieldsRequest[FieldName.AmountOfMotion] != null) {
				item.AmountOfMotion = segment.AmountOfMotion;
			}
			if (resultFieldsRequest[FieldName.AmountOfMotionRatio] != null) {
				item.AmountOfMotionRatio = segment.AmountOfMotionRatio;
			}
			if (resultFieldsRequest[FieldName.FileSize] != null) {
				item.FileSize = segment.FileSizeBytes;
			}
			if (resultFieldsRequest[FieldName.BytesPerSecond] != null) {
				item.BytesPerSecond = segment.BytesPerSecond;
			}
			if (resultFieldsRequest[FieldName.Protected] != null) {
				item.Protected = segment.IsProtected;
			}
			if (resultFieldsRequest[FieldName.TriggeredAlert] != null) {
				item.TriggeredAlert = segment.TriggeredEmailAlert;
			}

			// Only these two fields need the video file on disk, so the file is opened only when
			// one of them is requested.
			bool retrieveTitle = resultFieldsRequest[FieldName.VideoTitle] != null;
			bool retrieveThumbnail = resultFieldsRequest[FieldName.Thumbnail] != null;
			if (retrieveTitle || retrieveThumbnail) {
				try {
					string fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(camera, segment);
					
					// Need this for both
					if (ensureVideoFileHasThumbnail) {
						if (retrieveThumbnail) {
							// The AllowVideoFileWrite scope is disposed when the using block ends,
							// after the thumbnail is written and the segment is flagged.
							using (new AllowVideoFileWrite(camera, segment)) {
								// NOTE: The "Web Queries" thumbnail are at 2 seconds because 0 is often a solid color
								CDxCam.EnsureThumbnailIsPresent(fullFilePath, 2000 * C.s64_100NS_Per_Millisecond, 750 * C.s64_100NS_Per_Millisecond);
								// The segment record is updated to match the file after the
								// thumbnail step.
								camera.VideoSegments.SetVideoSegmentHasThumbnail(segment, true);
							}
						}
					}

					using (WMFSDKMetadataEditor metaEditor = new WMFSDKMetadataEditor(G.EvrotecEventLog)) {
						// If the file cannot be opened, the title and thumbnail are simply left
						// unset on the item.
						if (metaEditor.OpenFileForRead(fullFilePath)) {
							if (retrieveTitle) {
								string title;
								// With no Title attribute, the title is built from the camera name
								// (or numbered name) and the start time through a resource format.
								if (metaEditor.GetAttribute("Title", 0, out title)) {
									item.Title = title;
								} else if (String.IsNullOrEmpty(camera.strAssignedName)) {
									item.Title = String.Format(CultureInfo.CurrentCulture, Properties.Resources.VideoSegment_CameraNameAndStartTime, String.Format(CultureInfo.CurrentCulture, CameraNameFromNumber, camera.s8CameraNumber), segment.StartTime);
								} else {
									item.Title = String.Format(CultureInfo.CurrentCulture, Properties.Resources.VideoSegment_CameraNameAndStartTime, camera.strAssignedName, segment.StartTime);
								}
							}
							if (retrieveThumbnail) {
								WM_PICTURE picture;
								// A missing picture gives an empty array rather than null, so the
								// requested field is still present.
								if (metaEditor.GetAttribute(0, out picture)) {
									item.Thumbnail = picture.data;
								} 
								else {
									item.Thumbnail = new byte[0];
								}
							}
							
							// Read-only access; nothing in the metadata is saved back.
							metaEditor.CloseFileWithoutSavingChanges();
						}
					}
				}
				catch (Exception ex) {
					// Any failure while reading the file is logged and swallowed; the item keeps
					// the fields already set and the search goes on.
					G.EvrotecEventLog.Write(LogLevel.Error, String.Format(
						CultureInfo.InvariantCulture,
						"Unexpected exception in {0}: {1}",
						MethodInfo.GetCurrentMethod().Name,
						ex
					));
				}
			}
		}

		/// <summary>
		/// Linear scan that builds each segment's video id and returns the position of the first
		/// equal id, or -1 if none matches; this costs one id build per segment scanned.
		/// </summary>
		private static int FindIndexForVideoId(string videoIdToFind, List<VideoSegmentWithCamera> sortedVideoSegments) {
			int totalCount = sortedVideoSegments.Count;
			for(int i = 0; i < totalCount; i++) {
				VideoSegmentWithCamera segmentWithCamera = sortedVideoSegments[i];
				CCamera camera = segmentWithCamera.Camera;
				VideoSegment segment = segmentWithCamera.Segment;
				String videoId = camera.VideoSegments.VideoIdFromVideoSegment(segment);

				if (videoId == videoIdToFind) {
					return i;
				}
			}

			return -1;
		}
	}
}
