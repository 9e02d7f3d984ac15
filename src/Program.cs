/*
 * Writes a record into a fixed-layout, little-endian byte buffer and reads integers back out of
 * such a buffer. Each write helper stores a value at an offset and returns the offset just past
 * it, so CopyToBuf_C chains the calls field by field. The caller must supply a buffer with room
 * for every write.
 */
using System;

namespace Test_CSharp
{
    public class BufferCodec
    {
        //int to buf of C++
        private static int int2bufc(int n,byte[] buf,int off)
        {
            // Low byte first, so n = 0x01020304 is written as 04 03 02 01.
            buf[off] = (byte)((n >> 0) & 0xff);
            buf[off + 1] = (byte)((n >> 8) & 0xff);
            buf[off + 2] = (byte)((n >> 16) & 0xff);
            buf[off + 3] = (byte)((n >> 24) & 0xff);
            return (off + 4);
        }

        private static int short2bufc(short n,byte[] buf, int off)
        {
            buf[off] = (byte)((n >> 0) & 0xff);
            buf[off + 1] = (byte)((n >> 8) & 0xff);
            return (off + 2);
        }

        public static int buf2int(byte[] buf, int off)
        {
            // Reads the bytes back in the same little-endian order. The last byte, shifted by 24,
            // carries the sign, so FF FF FF FF yields -1.
            return (buf[off + 0] & 0xff)+((buf[off + 1] & 0xff) << 8) + ((buf[off + 2] & 0xff) << 16) + ((buf[off + 3] & 0xff) << 24);
        }

        public static short buf2short(byte[] buf, int off)
        {
            // The cast keeps 16 bits, so bytes FF FF give -1.
            return (short)((buf[off + 0] & 0xff) + ((buf[off + 1] & 0xff) << 8));
        }

        public static int byte2bufc(byte b,byte[] buf, int off)
        {
            buf[off] = b;
            return (off + 1);
        }

        public static int string2utf8(string s, byte[] buf, int off,int max)
        {
            byte[] bRet = System.Text.Encoding.UTF8.GetBytes(s);
            if (bRet == null)
            {
                return (off + max);
            }
            int len = bRet.Length;
            // Text longer than max bytes is cut at max bytes, which can split a multibyte UTF-8
            // character.
            if (len > max)
            {
                len = max;
            }
            // Bytes after the copied text keep whatever buf already held there.
            Array.Copy(bRet, 0, buf,off, len);
            // Advances by max whatever the text length, so later fields keep fixed offsets.
            return (off + max);
        }

        public class TUserData
        {
            public short tag;
            public short headlen;
            public int datalen;
            public byte datatype;
            public byte datafmt;
            public byte PrimaryTag;
            public byte SecondaryTag;
            public short ImageWidth;
            public short ImageHeight;
            public string FirstText = "";
            public string SecondText = "";

            public int CopyToBuf_C(byte[] buf,int off)
            {
                // Layout: a 16-byte header (2+2+4+1+1+1+1+2+2), then two 40-byte text slots, 96
                // bytes in all.
                off = BufferCodec.short2bufc(tag, buf, off);
                off = BufferCodec.short2bufc(headlen, buf, off);
                off = BufferCodec.int2bufc(datalen, buf, off);
                off = BufferCodec.byte2bufc(datatype, buf, off);
                off = BufferCodec.byte2bufc(datafmt, buf, off);
                off = BufferCodec.byte2bufc(PrimaryTag, buf, off);
                off = BufferCodec.byte2bufc(SecondaryTag, buf, off);
                off = BufferCodec.short2bufc(ImageWidth, buf, off);
                off = BufferCodec.short2bufc(ImageHeight, buf, off);
                off = BufferCodec.string2utf8(FirstText, buf, off, 40);
                off = BufferCodec.string2utf8(SecondText, buf, off, 40);
                return off;
            }

            public int length()
            {
                // 16 header bytes plus 40 plus 40, matching the span CopyToBuf_C advances.
                return (96);
            }
        }
    }
}
