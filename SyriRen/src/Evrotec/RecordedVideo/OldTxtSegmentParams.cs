namespace SyriRen.Evrotec.RecordedVideo
{
    /// <summary>One line of an old format SegmentList.txt: number,start,duration,size,protected.</summary>
    public struct OldTxtSegmentParams
    {
        public int fileNumber;
        public long startTime;
        public long duration;
        public long size;
        public bool bProtected;
    }
}
