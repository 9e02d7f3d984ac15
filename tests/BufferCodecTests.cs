/*
 * Pins down the record layout the codec writes: each header field's byte offset, little-endian
 * ints and shorts, 40-byte text slots at 16 and 56, a 96-byte record, and write helpers that
 * return the next free offset.
 */
using Xunit;

namespace Test_CSharp.Tests
{
    public class BufferCodecTests
    {
        // Encode: records back to back in one zeroed buffer
        [Fact]
        public void EncodesRecordsBackToBack()
        {
            var a = new BufferCodec.TUserData { tag = 1, FirstText = "one" };
            var b = new BufferCodec.TUserData { tag = 2, SecondText = "two" };
            byte[] buf = new byte[a.length() + b.length()];
            int off = a.CopyToBuf_C(buf, 0);
            Assert.Equal(buf.Length, b.CopyToBuf_C(buf, off));
            Assert.Equal(1, BufferCodec.buf2short(buf, 0));
            // One record is 96 bytes long, so b's tag starts at 96.
            Assert.Equal(2, BufferCodec.buf2short(buf, 96));
            Assert.Equal((byte)'o', buf[16]);
            // The SecondText slot starts 56 bytes into a record.
            Assert.Equal((byte)'t', buf[96 + 56]);
        }

        // Decode: little-endian int and short
        [Fact]
        public void DecodesLittleEndianFields()
        {
            byte[] buf = { 0x78, 0x56, 0x34, 0x12 };
            Assert.Equal(0x12345678, BufferCodec.buf2int(buf, 0));
            // Offset 2 reads the upper pair 0x34 and 0x12, which little-endian gives 0x1234.
            Assert.Equal(0x1234, BufferCodec.buf2short(buf, 2));
        }

        // Single fields: a byte, and a short text in a fixed slot
        [Fact]
        public void WritesSingleFields()
        {
            byte[] buf = new byte[8];
            Assert.Equal(2, BufferCodec.byte2bufc(0xAB, buf, 1));
            // 'é' takes two UTF-8 bytes, so "hé" fills 3 bytes of the 5-byte slot, the last two
            // stay zero, and the return is 2 + 5.
            Assert.Equal(7, BufferCodec.string2utf8("hé", buf, 2, 5));
            Assert.Equal(new byte[] { 0, 0xAB, (byte)'h', 0xC3, 0xA9, 0, 0, 0 }, buf);
        }

        [Fact]
        public void HeaderFieldsLandAtTheirOffsets()
        {
            var d = new BufferCodec.TUserData
            {
                tag = 0x0102, headlen = 0x0304, datalen = 0x05060708, datatype = 9, datafmt = 10,
                PrimaryTag = 11, SecondaryTag = 12, ImageWidth = 0x0D0E, ImageHeight = 0x0F10
            };
            byte[] buf = new byte[3 + d.length()];
            // Writing at offset 3 shows that field offsets are counted from the start argument.
            Assert.Equal(3 + d.length(), d.CopyToBuf_C(buf, 3));
            Assert.Equal(new byte[] { 2, 1, 4, 3, 8, 7, 6, 5, 9, 10, 11, 12, 0x0E, 0x0D, 0x10, 0x0F },
                buf[3..19]);
        }

        [Fact]
        public void LongTextIsCutAtItsSlot()
        {
            var d = new BufferCodec.TUserData { FirstText = new string('x', 50), SecondText = "y" };
            byte[] buf = new byte[d.length()];
            d.CopyToBuf_C(buf, 0);
            Assert.Equal(new string('x', 40), System.Text.Encoding.UTF8.GetString(buf, 16, 40));
            Assert.Equal((byte)'y', buf[56]);
            // Past the single text byte, the rest of the slot stays zero.
            Assert.Equal(0, buf[57]);
        }

        [Fact]
        public void TopByteFFReadsNegative()
        {
            byte[] buf = { 0xFE, 0xFF, 0xFF, 0xFF };
            Assert.Equal(-2, BufferCodec.buf2int(buf, 0));
            // The short reads only the low pair FE FF, which is also -2.
            Assert.Equal(-2, BufferCodec.buf2short(buf, 0));
        }
    }
}
