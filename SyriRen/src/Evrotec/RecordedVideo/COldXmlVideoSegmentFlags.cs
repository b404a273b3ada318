/*
 * Wraps a segment's raw 32-bit flag word and exposes five of its bits as boolean properties. The
 * constructor stores the value unchanged, and each setter sets or clears only its own bit, so all
 * other bits are kept, including the state field and any undefined bits.
 */
using System;


namespace SyriRen.Evrotec.RecordedVideo 
{
    internal class COldXmlVideoSegmentFlags
    {
        /// <summary>
        /// Casts the raw value directly, with no validation.
        /// </summary>
        public COldXmlVideoSegmentFlags(UInt32 flags)
        {
            m_flags = (SegmentFlags)flags;
        }

        /// <summary>
        /// Clearing uses AND with the complement, so 0x43 with Protected set to false becomes 0x03
        /// and the state bits survive.
        /// </summary>
        public bool bProtected
        {
            get
            {
                return (m_flags & SegmentFlags.Protected) == SegmentFlags.Protected;
            }
            set
            {
                if (value)
                    m_flags |= SegmentFlags.Protected;
                else
                    m_flags &= ~SegmentFlags.Protected;
            }
        }

        public bool bDisplayAltSegmentColor
        {
            get
            {
                return (m_flags & SegmentFlags.DisplayAltSegmentColor) == SegmentFlags.DisplayAltSegmentColor;
            }
            set
            {
                if (value)
                    m_flags |= SegmentFlags.DisplayAltSegmentColor;
                else
                    m_flags &= ~SegmentFlags.DisplayAltSegmentColor;
            }
        }

        public bool bTriggeredEmailAlert
        {
            get
            {
                return (m_flags & SegmentFlags.TriggeredEmailAlert) == SegmentFlags.TriggeredEmailAlert;
            }
            set
            {
                if (value)
                    m_flags |= SegmentFlags.TriggeredEmailAlert;
                else
                    m_flags &= ~SegmentFlags.TriggeredEmailAlert;
            }
        }

        public bool bHasThumbnail
        {
            get
            {
                return (m_flags & SegmentFlags.HasThumbnail) == SegmentFlags.HasThumbnail;
            }
            set
            {
                if (value)
                    m_flags |= SegmentFlags.HasThumbnail;
                else
                    m_flags &= ~SegmentFlags.HasThumbnail;
            }
        }

        /// <summary>
        /// 0x400 is the highest defined bit; no property reads or writes the bits above it.
        /// </summary>
        public bool bUploadedOnline
        {
            get
            {
                return (m_flags & SegmentFlags.UploadedOnline) == SegmentFlags.UploadedOnline;
            }
            set
            {
                if (value)
                    m_flags |= SegmentFlags.UploadedOnline;
                else
                    m_flags &= ~SegmentFlags.UploadedOnline;
            }
        }

        /// <summary>
        /// Also holds the state nibble and the Active and RemoveFromListView bits, which no
        /// property exposes.
        /// </summary>
        private SegmentFlags m_flags;

        [Flags]
        private enum SegmentFlags : uint
        {
            /// <summary>
            /// The low four bits hold one state number, not separate flags. For example, 0x13
            /// masked with 0x0F gives 0x03, which is StateCompleted. Because 0x03 shares bits with
            /// StateIdle and StateRecording, state has to be compared after masking, not tested bit
            /// by bit.
            /// </summary>
            StateMask = 0x0F,
            StateOffset = 0x00,
            StateIdle = 0x01,
            StateRecording = 0x02,
            StateCompleted = 0x03,
            Active = 0x10,
            RemoveFromListView = 0x20,
            Protected = 0x40,
            DisplayAltSegmentColor = 0x80,
            TriggeredEmailAlert = 0x100,
            HasThumbnail = 0x200,
            UploadedOnline = 0x400,
        };
    }
}
