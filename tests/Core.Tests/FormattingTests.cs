/*
 * Checks how byte sizes and bit rates become text under the invariant culture, and how a MAC
 * address is parsed from mixed delimiters and printed with each delimiter.
 */
using System.Globalization;
using System.Threading;
using Syriren.Core.Tools;
using Syriren.Core.Types;
using Xunit;

namespace Core.Tests
{
    public class FormattingTests
    {
        [Fact]
        public void SizesAndBitRatesFormatWithTheResourceTexts()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes '.' as the decimal separator; the previous culture is
            // put back in finally because this thread may run other tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("512 bytes", StringFormatting.FormatByteSize(512));
                // 1536 is 1.5 × 1024, so sizes step by 1024.
                Assert.Equal("1.5 KB", StringFormatting.FormatByteSize(1536));
                Assert.Equal("3 MB", StringFormatting.FormatByteSize(3L << 20));
                Assert.Equal("2 GB", StringFormatting.FormatByteSize(2L << 30));
                Assert.Equal("4 TB", StringFormatting.FormatByteSize(4L << 40));
                Assert.Equal("999/s", new Bitrate(999).ToString());
                // Bit rates step by 1000: 1500 becomes 1.50 kb/s with two decimals by default,
                // while 999 stays below the first step and gets no prefix.
                Assert.Equal("1.50 kb/s", new Bitrate(1500).ToString());
                // The format string replaces the default: 2,500,000 prints as 2.5 Mb/s with '0.#'.
                Assert.Equal("2.5 Mb/s", new Bitrate(2500000).ToString("0.#"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void MacAddressParsesAnyDelimiterAndPrintsWithEach()
        {
            // Colon, dash, space and dot all separate bytes here, in mixed case.
            MacAddress mac = new MacAddress("00:1a:2B-3c 4d.5E");
            Assert.Equal("00-1A-2B-3C-4D-5E", mac.Address);
            mac.Delimiter = ByteDelimiter.Colon;
            Assert.Equal("00:1A:2B:3C:4D:5E", mac.ToString());
            mac.Delimiter = ByteDelimiter.None;
            Assert.Equal("001A2B3C4D5E", mac.ToString());
            // This form stays dash-separated even with Delimiter set to None.
            Assert.Equal("00-1A-2B-3C-4D-5E", mac.ToEvrotecString());
            // Comparison with a string ignores letter case and the missing delimiters.
            Assert.True(mac == "001a2b3c4d5e");
            Assert.Equal(mac, new MacAddress(0x001A2B3C4D5EL));
            // Unparsable text gives an empty address instead of an exception.
            Assert.True(new MacAddress("not a mac").IsEmpty);
        }
    }
}
