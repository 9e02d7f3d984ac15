/*
 * Encodes two records back to back into one buffer sized from both lengths, prints each record as
 * hex, then reads tag, datalen and height back from fixed offsets.
 */
using System;
using Test_CSharp;

namespace Example
{
    class Program
    {
        static void Main()
        {
            var first = new BufferCodec.TUserData { tag = 1, datalen = 80, ImageWidth = 640, ImageHeight = -480, FirstText = "hello", SecondText = "world" };
            var second = new BufferCodec.TUserData { tag = 2, datalen = -1, FirstText = "a text longer than its forty-byte slot is cut there" };
            byte[] buf = new byte[first.length() + second.length()];
            // The return value is the offset just past the first record, so the second record
            // starts there.
            int off = first.CopyToBuf_C(buf, 0);
            second.CopyToBuf_C(buf, off);

            Console.WriteLine("record 1: " + Convert.ToHexString(buf, 0, off));
            Console.WriteLine("record 2: " + Convert.ToHexString(buf, off, second.length()));
            // Offsets 4 and 14 hold datalen as an int and ImageHeight as a short, so -480 should
            // read back as a negative number.
            Console.WriteLine("tag " + BufferCodec.buf2short(buf, 0) + ", datalen " + BufferCodec.buf2int(buf, 4) + ", height " + BufferCodec.buf2short(buf, 14));
            Console.WriteLine("tag " + BufferCodec.buf2short(buf, off) + ", datalen " + BufferCodec.buf2int(buf, off + 4));
        }
    }
}
