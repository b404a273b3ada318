/*
 * One search hit, and a list of hits. AddNew creates a hit with its id, appends it, and returns
 * it.
 */
using System;
using System.Collections.Generic;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// One video found by a search, with the values of the requested result fields.
    /// </summary>
    public class VideoSearchResultItem
    {
        public VideoSearchResultItem(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Id is set by the constructor. Every other value is nullable or a reference, so null
        /// marks a value that was not set.
        /// </summary>
        public string Id { get; set; }
        public MacAddress Mac { get; set; }
        public string CameraName { get; set; }
        public DateTime? StartTime { get; set; }
        public TimeSpan? Duration { get; set; }
        public TimeSpan? AmountOfMotion { get; set; }
        public float? AmountOfMotionRatio { get; set; }
        public long? FileSize { get; set; }
        public float? BytesPerSecond { get; set; }
        public bool? Protected { get; set; }
        public bool? TriggeredAlert { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// The thumbnail is kept as a byte array; null means there is none.
        /// </summary>
        public byte[] Thumbnail { get; set; }
    }

    public class VideoSearchResultItemCollection : List<VideoSearchResultItem>
    {
        public VideoSearchResultItem AddNew(string id)
        {
            VideoSearchResultItem item = new VideoSearchResultItem(id);
            Add(item);
            return item;
        }
    }
}
