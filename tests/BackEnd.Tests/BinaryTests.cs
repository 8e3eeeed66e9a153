/*
 * Pins BinHelpers' integer, currency and date conversions and the copying in StreamHelpers and
 * Binary to fixed values and round trips.
 */
using System;
using System.IO;
using DNAFusionData;
using Xunit;

namespace BackEnd.Tests
{
    public class BinaryTests
    {
        [Fact]
        public void IntegersRoundTripLittleAndBigEndian()
        {
            // Only the low 16 bits of 0x12345 are kept, 0x2345, written low byte first.
            Assert.Equal(new byte[] { 0x45, 0x23 }, BinHelpers.Int16ToBuffer(0x12345));
            // 65535 rather than -1: the two bytes are read as unsigned.
            Assert.Equal(65535, BinHelpers.Int16FromBuffer(new byte[] { 0xFF, 0xFF }));
            Assert.Equal(-2, BinHelpers.Int32FromBuffer(BinHelpers.Int32ToBuffer(-2)));
            Assert.Equal(long.MinValue + 5, BinHelpers.Int64FromBuffer(BinHelpers.Int64ToBuffer(long.MinValue + 5)));

            var big = new byte[4];
            BinHelpers.Int32ToBigEndianBuffer(0x01020304, big);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, big);
            Assert.Equal(0x01020304, BinHelpers.Int32FromBigEndianBuffer(big));
        }

        [Fact]
        public void WrongSizedBuffersThrow()
        {
            // Assert.Throws<Exception> passes only for exactly System.Exception, so a buffer of
            // the wrong length must raise that type, not a subclass.
            Assert.Throws<Exception>(() => BinHelpers.Int16FromBuffer(new byte[3]));
            Assert.Throws<Exception>(() => BinHelpers.Int32FromBigEndianBuffer(new byte[8]));
            Assert.Throws<Exception>(() => BinHelpers.Int64FromBuffer(new byte[4]));
        }

        [Fact]
        public void CurrencyKeepsFourDecimalPlaces()
        {
            // Stored scaled by 10000: 12.345 becomes the integer 123450.
            Assert.Equal(123450, BinHelpers.Int64FromBuffer(BinHelpers.CurrencyToBuffer(12.345m)));
            Assert.Equal(-12.345m, BinHelpers.CurrencyFromBuffer(BinHelpers.CurrencyToBuffer(-12.345m)));
            // 1.23459 returns as 1.2345, not 1.2346, so digits past four places are cut, not
            // rounded.
            Assert.Equal(1.2345m, BinHelpers.CurrencyFromBuffer(BinHelpers.CurrencyToBuffer(1.23459m)));
        }

        [Fact]
        public void DelphiDatesCountDaysFromTheZeroDate()
        {
            // Day 0 is 1899-12-30, so 1.5 is noon on 1899-12-31.
            var date = new DateTime(1899, 12, 31, 12, 0, 0);
            Assert.Equal(date, BinHelpers.DelphiDateToDateTime(1.5));
            Assert.Equal(1.5, BinHelpers.DateTimeToDelphiDate(date));
            Assert.Equal(0, BinHelpers.DateTimeToDelphiDate(new DateTime(1899, 12, 30)));
        }

        [Fact]
        public void StreamsCopyExactCountsAndBinaryLoadReplaces()
        {
            // Asking for 11 bytes from a 10-byte stream throws rather than copying fewer.
            Assert.Throws<Exception>(() => StreamHelpers.CopyStreamToStream(new MemoryStream(new byte[10]), new MemoryStream(), 11));

            var destination = new MemoryStream();
            Assert.Equal(5000, StreamHelpers.CopyStreamToStream(new MemoryStream(new byte[10000]), destination, 5000));
            Assert.Equal(5000, destination.Length);

            using (var binary = new Binary("a longer content"))
            {
                // "ab", not "ab longer content", shows that loading replaces the old contents.
                binary.LoadFromString("ab");
                Assert.Equal("ab", binary.ToString());
            }
        }
    }
}
