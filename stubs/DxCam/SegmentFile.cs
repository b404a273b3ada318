/*
 * Stand-in for the recorded video file format (the Windows Media .wmv files the native DirectShow
 * engine wrote). A segment file holds its frames as JPEG pictures plus the Windows Media style
 * attributes (title, description, thumbnail, motion...) in one file, so renames, moves, copies and
 * uploads keep them together:
 *   header  "SRVF", int version, long start FILETIME, int width, int height
 *   frames  "SRFR", long time (100 ns from the start), int length, JPEG bytes   (repeated)
 *   trailer long duration (100 ns), attributes, frame index, long trailer offset, "SRVE"
 * A file whose trailer is missing (recording cut off) is read by scanning its frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SyriRen.Evrotec.Interop
{
    internal sealed class SegmentFile : IDisposable
    {
        private const uint HeaderMagic = 0x46565253;  // "SRVF"
        private const uint FrameMagic = 0x52465253;   // "SRFR"
        private const uint TrailerMagic = 0x45565253; // "SRVE"
        private const int HeaderSize = 4 + 4 + 8 + 4 + 4;

        internal struct Frame
        {
            public long Time100ns;
            public long Offset;
            public int Length;
        }

        internal sealed class Attribute
        {
            public ushort Stream;
            public string Name;
            public ushort Type;
            public byte[] Value;
        }

        public string Path;
        public long StartFileTime;
        public int Width;
        public int Height;
        public long Duration100ns;
        public readonly List<Frame> Frames = new List<Frame>();
        public readonly List<Attribute> Attributes = new List<Attribute>();
        private FileStream m_writer;
        private long m_trailerOffset;

        private SegmentFile() { }

        public static SegmentFile Create(string path, long startFileTime, int width, int height)
        {
            SegmentFile f = new SegmentFile { Path = path, StartFileTime = startFileTime, Width = width, Height = height };
            f.m_writer = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            BinaryWriter bw = new BinaryWriter(f.m_writer);
            bw.Write(HeaderMagic);
            bw.Write(1);
            bw.Write(startFileTime);
            bw.Write(width);
            bw.Write(height);
            bw.Flush();
            return f;
        }

        public long Length { get { return m_writer != null ? m_writer.Length : new FileInfo(Path).Length; } }

        public void AppendFrame(long time100ns, byte[] jpeg)
        {
            BinaryWriter bw = new BinaryWriter(m_writer);
            long offset = m_writer.Position;
            bw.Write(FrameMagic);
            bw.Write(time100ns);
            bw.Write(jpeg.Length);
            bw.Write(jpeg);
            bw.Flush();
            Frames.Add(new Frame { Time100ns = time100ns, Offset = offset + 16, Length = jpeg.Length });
        }

        /// <summary>Writes the trailer and closes the file being recorded.</summary>
        public void Finish(long duration100ns)
        {
            Duration100ns = duration100ns;
            m_trailerOffset = m_writer.Position;
            WriteTrailer(m_writer);
            m_writer.Dispose();
            m_writer = null;
        }

        public static bool IsSegmentFile(string path)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return fs.Length >= HeaderSize && new BinaryReader(fs).ReadUInt32() == HeaderMagic;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads a segment file's header, trailer and frame index; throws if it is not one.</summary>
        public static SegmentFile Open(string path)
        {
            SegmentFile f = new SegmentFile { Path = path };
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                BinaryReader br = new BinaryReader(fs);
                if (fs.Length < HeaderSize || br.ReadUInt32() != HeaderMagic)
                {
                    throw new InvalidDataException("Not a segment file: " + path);
                }
                br.ReadInt32();
                f.StartFileTime = br.ReadInt64();
                f.Width = br.ReadInt32();
                f.Height = br.ReadInt32();
                if (fs.Length >= HeaderSize + 12)
                {
                    fs.Position = fs.Length - 12;
                    long trailer = br.ReadInt64();
                    if (br.ReadUInt32() == TrailerMagic && trailer >= HeaderSize && trailer < fs.Length)
                    {
                        fs.Position = trailer;
                        f.m_trailerOffset = trailer;
                        f.ReadTrailer(br);
                        return f;
                    }
                }
                // no trailer: recover the frames written so far
                fs.Position = HeaderSize;
                while (fs.Position + 16 <= fs.Length && br.ReadUInt32() == FrameMagic)
                {
                    Frame fr = new Frame { Time100ns = br.ReadInt64(), Length = br.ReadInt32(), Offset = fs.Position };
                    if (fr.Offset + fr.Length > fs.Length) break;
                    f.Frames.Add(fr);
                    fs.Position += fr.Length;
                }
                f.m_trailerOffset = -1;
                f.Duration100ns = f.Frames.Count > 0 ? f.Frames[f.Frames.Count - 1].Time100ns + DefaultFrameInterval100ns : 0;
            }
            return f;
        }

        public const long DefaultFrameInterval100ns = 2000000; // 5 frames a second

        private void ReadTrailer(BinaryReader br)
        {
            Duration100ns = br.ReadInt64();
            int n = br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                Attribute a = new Attribute { Stream = br.ReadUInt16(), Name = br.ReadString(), Type = br.ReadUInt16() };
                a.Value = br.ReadBytes(br.ReadInt32());
                Attributes.Add(a);
            }
            n = br.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                Frames.Add(new Frame { Time100ns = br.ReadInt64(), Offset = br.ReadInt64(), Length = br.ReadInt32() });
            }
        }

        private void WriteTrailer(Stream s)
        {
            BinaryWriter bw = new BinaryWriter(s, Encoding.UTF8);
            bw.Write(Duration100ns);
            bw.Write(Attributes.Count);
            foreach (Attribute a in Attributes)
            {
                bw.Write(a.Stream);
                bw.Write(a.Name);
                bw.Write(a.Type);
                bw.Write(a.Value.Length);
                bw.Write(a.Value);
            }
            bw.Write(Frames.Count);
            foreach (Frame fr in Frames)
            {
                bw.Write(fr.Time100ns);
                bw.Write(fr.Offset);
                bw.Write(fr.Length);
            }
            bw.Write(m_trailerOffset);
            bw.Write(TrailerMagic);
            bw.Flush();
        }

        /// <summary>Rewrites the trailer with the current attributes (the frames stay in place).</summary>
        public void SaveTrailer()
        {
            using (FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                if (m_trailerOffset < 0)
                {
                    m_trailerOffset = Frames.Count > 0 ? Frames[Frames.Count - 1].Offset + Frames[Frames.Count - 1].Length : HeaderSize;
                }
                fs.SetLength(m_trailerOffset);
                fs.Position = m_trailerOffset;
                WriteTrailer(fs);
            }
        }

        public byte[] ReadFrame(int index)
        {
            Frame fr = Frames[index];
            using (FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                fs.Position = fr.Offset;
                return new BinaryReader(fs).ReadBytes(fr.Length);
            }
        }

        /// <summary>The last frame at or before the given time from the start, or -1 if there is none.</summary>
        public int FrameIndexAt(long time100ns)
        {
            int lo = 0, hi = Frames.Count - 1, found = -1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (Frames[mid].Time100ns <= time100ns) { found = mid; lo = mid + 1; }
                else hi = mid - 1;
            }
            return found;
        }

        public Attribute FindAttribute(string name)
        {
            // Attributes match here by name alone, whatever their Stream, and SetAttribute leaves
            // Stream at 0 on any attribute it adds. The Windows Media header interfaces look an
            // attribute up by stream number and name. There, the same name on two streams is two
            // separate attributes.
            return Attributes.Find(a => a.Name == name);
        }

        /// <summary>Sets a string attribute the way the metadata editor stores one (UTF-16).</summary>
        public void SetStringAttribute(string name, string value)
        {
            SetAttribute(name, 1, Encoding.Unicode.GetBytes((value ?? string.Empty) + "\0"));
        }

        public void SetAttribute(string name, ushort type, byte[] value)
        {
            Attribute a = FindAttribute(name);
            if (a == null)
            {
                Attributes.Add(a = new Attribute { Name = name });
            }
            a.Type = type;
            a.Value = value;
        }

        /// <summary>Copies the frames from start to start+maxDuration (at most maxBytes) into a new file.</summary>
        public long CopyRange(string outPath, long start100ns, long maxDuration100ns, long maxBytes)
        {
            int first = Math.Max(0, FrameIndexAt(start100ns));
            SegmentFile o = Create(outPath, StartFileTime + (Frames.Count > 0 ? Frames[first].Time100ns : 0), Width, Height);
            try
            {
                o.Attributes.AddRange(Attributes);
                long t0 = Frames.Count > 0 ? Frames[first].Time100ns : 0, last = 0;
                for (int i = first; i < Frames.Count; i++)
                {
                    long t = Frames[i].Time100ns - t0;
                    if (i > first && (t >= maxDuration100ns || o.Length + Frames[i].Length > maxBytes)) break;
                    o.AppendFrame(t, ReadFrame(i));
                    last = t;
                }
                o.Finish(last + DefaultFrameInterval100ns);
                return o.Duration100ns;
            }
            finally
            {
                o.Dispose();
            }
        }

        public void Dispose()
        {
            if (m_writer != null)
            {
                m_writer.Dispose();
                m_writer = null;
            }
        }
    }
}
