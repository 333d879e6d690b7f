/*
 * Tests picOper's EXIF reading, code lookup, resizing and watermarking on images made here with
 * System.Drawing. To get EXIF data into a JPEG, Ifd lays out one little-endian TIFF image file
 * directory at a known offset. WriteExifJpeg chains IFD0 to an Exif IFD and splices the block as
 * an APP1 segment right after the JPEG start marker. The resize tests read output sizes back with
 * Image.FromFile, and the watermark tests inspect pixels of the photowatered copy written beside
 * the source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using King;
using Xunit;

namespace Tests
{
    public class PicOperTests
    {
        // One EXIF entry: tag, TIFF type (2 ASCII, 3 SHORT, 4 LONG, 5 RATIONAL, 10 SRATIONAL) and value bytes.
        class Tag
        {
            public ushort Id, Type;
            public byte[] Value;
            public Tag(ushort id, ushort type, byte[] value) { Id = id; Type = type; Value = value; }
        }

        /// <summary>
        /// Lays out one IFD as it will sit at file offset offset: a 2-byte count, 12 bytes per
        /// entry, a 4-byte zero link, then the values too long to fit in an entry.
        /// </summary>
        static byte[] Ifd(List<Tag> tags, int offset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            MemoryStream data = new MemoryStream();
            // Out-of-line values start right after the directory: 3 entries at offset 8 give 8 + 2
            // + 36 + 4 = 50.
            int dataOffset = offset + 2 + tags.Count * 12 + 4;
            w.Write((ushort)tags.Count);
            foreach (Tag t in tags)
            {
                // Bytes per value by type, so the count field counts values, not bytes: an 8-byte
                // RATIONAL counts 1, an ASCII string counts its bytes including the NUL.
                int unit = t.Type == 3 ? 2 : t.Type == 4 ? 4 : t.Type == 5 || t.Type == 10 ? 8 : 1;
                w.Write(t.Id);
                w.Write(t.Type);
                w.Write(t.Value.Length / unit);
                // Values of up to 4 bytes go in the entry itself, padded with zeros to 4; longer
                // ones are stored after the directory and the entry holds their offset.
                if (t.Value.Length <= 4)
                {
                    byte[] inline = new byte[4];
                    t.Value.CopyTo(inline, 0);
                    w.Write(inline);
                }
                else
                {
                    // BinaryWriter writes little-endian, which matches the II byte-order mark in
                    // the header.
                    w.Write(dataOffset + (int)data.Length);
                    data.Write(t.Value, 0, t.Value.Length);
                }
            }
            // A zero link ends the chain: no further IFD follows.
            w.Write(0);
            data.WriteTo(ms);
            return ms.ToArray();
        }

        static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s + "\0"); }

        /// <summary>
        /// A RATIONAL is numerator then denominator as two 32-bit values; BitConverter uses the
        /// machine's byte order, which matches the II header on a little-endian machine.
        /// </summary>
        static byte[] Rational(int n, int d)
        {
            byte[] b = new byte[8];
            BitConverter.GetBytes(n).CopyTo(b, 0);
            BitConverter.GetBytes(d).CopyTo(b, 4);
            return b;
        }

        static void WriteImage(string path, int width, int height, Color color)
        {
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(color);
                bmp.Save(path, ImageFormat.Jpeg);
            }
        }

        // libgdiplus cannot set property items, so the EXIF block is written into the JPEG here.
        static void WriteExifJpeg(string path)
        {
            MemoryStream jm = new MemoryStream();
            using (Bitmap bmp = new Bitmap(64, 48))
                bmp.Save(jm, ImageFormat.Jpeg);
            byte[] jpg = jm.ToArray();
            List<Tag> exif = new List<Tag> {
                new Tag(0x829a, 5, Rational(1, 100)), new Tag(0x829d, 5, Rational(28, 10)),
                new Tag(0x8827, 3, BitConverter.GetBytes((ushort)200)), new Tag(0x9003, 2, Ascii("2026:12:13 10:20:30")),
                new Tag(0x9207, 3, BitConverter.GetBytes((ushort)2)), new Tag(0x9209, 3, BitConverter.GetBytes((ushort)1)),
                new Tag(0x9201, 10, Rational(6906891, 1000000)), new Tag(0x9202, 5, Rational(297, 100)), new Tag(0x920a, 5, Rational(50, 1)) };
            List<Tag> ifd0 = new List<Tag> { new Tag(0x10f, 2, Ascii("KingCam")), new Tag(0x110, 2, Ascii("Model 7")), new Tag(0x8769, 4, new byte[4]) };
            // The Exif IFD follows IFD0 directly. IFD0's length does not depend on the pointer's
            // value, so it is measured while the pointer still holds four zero bytes: 2 + 36 + 4
            // plus two 8-byte strings is 58, and exifOffset = 66.
            int exifOffset = 8 + Ifd(ifd0, 8).Length;
            ifd0[2].Value = BitConverter.GetBytes(exifOffset);
            MemoryStream tiff = new MemoryStream();
            // TIFF header: II for little-endian, the magic number 42 (0x2a) and the offset 8 of
            // IFD0.
            tiff.Write(new byte[] { 0x49, 0x49, 0x2a, 0, 8, 0, 0, 0 }, 0, 8);
            // Both directories are laid out with the offsets they will really have, so the offsets
            // of their out-of-line values are correct.
            byte[] first = Ifd(ifd0, 8), second = Ifd(exif, exifOffset);
            tiff.Write(first, 0, first.Length);
            tiff.Write(second, 0, second.Length);
            // APP1 payload: the Exif identifier with two NUL bytes, then the TIFF data.
            byte[] payload = new byte[6 + tiff.Length];
            Encoding.ASCII.GetBytes("Exif\0\0").CopyTo(payload, 0);
            tiff.ToArray().CopyTo(payload, 6);
            using (FileStream o = File.Create(path))
            {
                // The first two bytes are the JPEG start-of-image marker; the APP1 segment goes
                // between them and the rest of the saved JPEG.
                o.Write(jpg, 0, 2);
                // The segment length counts its own two length bytes but not the FF E1 marker, and
                // is written high byte first.
                int len = payload.Length + 2;
                o.Write(new byte[] { 0xFF, 0xE1, (byte)(len >> 8), (byte)len }, 0, 4);
                o.Write(payload, 0, payload.Length);
                o.Write(jpg, 2, jpg.Length - 2);
            }
        }

        /// <summary>
        /// The image is disposed before returning, so the file is not held open when a later call
        /// writes the same path.
        /// </summary>
        static Size SizeOf(string path)
        {
            using (Image i = Image.FromFile(path))
                return i.Size;
        }

        [Fact]
        public void ReadsTheExifTagsAndSizeOfAJpeg()
        {
            string path = Path.Combine(TestSupport.TempDir(), "photo.jpg");
            WriteExifJpeg(path);
            picOper.Metadata m = new picOper().GetEXIFMetaData(path);
            // ASCII values come back with the trailing NUL that Ascii wrote.
            Assert.Equal("KingCam\0", m.EquipmentMake.DisplayValue);
            Assert.Equal("Model 7\0", m.CameraModel.DisplayValue);
            Assert.Equal("2026:12:13 10:20:30\0", m.DatePictureTaken.DisplayValue);
            Assert.Equal("Center Weighted Average", m.MeteringMode.DisplayValue);
            // The Flash value 1 maps to a fixed label.
            Assert.Equal("闪光", m.Flash.DisplayValue);
            Assert.Equal("1/100", m.ExposureTime.DisplayValue);
            // FNumber 28/10 is shown as F 2.8; ExposureTime 1/100 keeps its fraction form.
            Assert.Equal("F 2.8", m.FNumber.DisplayValue);
            Assert.Equal("200", m.ISOSpeed.DisplayValue);
            // ShutterSpeed is the signed rational 6906891/1000000, about 6.907, and 2 to that
            // power is about 120, matching the expected 1/120s.
            Assert.Equal("1/120s", m.ShutterSpeed.DisplayValue);
            // Aperture 297/100 and focal length 50/1 are shown with two decimals.
            Assert.Equal("2.97", m.Aperture.DisplayValue);
            Assert.Equal("50.00", m.FocalLength.DisplayValue);
            // No width or height tag is written, so the expected 64 and 48 are the bitmap's own
            // size.
            Assert.Equal("64", m.ImageWidth.DisplayValue);
            Assert.Equal("48", m.ImageHeight.DisplayValue);
            Assert.False(string.IsNullOrEmpty(m.XResolution.DisplayValue));
        }

        [Fact]
        public void LookupGivesLabelsAndNullForUnknownCodes()
        {
            picOper p = new picOper();
            Assert.Equal("Spot", p.LookupEXIFValue("MeteringMode", "3"));
            Assert.Equal("Centimeter", p.LookupEXIFValue("ResolutionUnit", "3"));
            Assert.Equal("光圈优先", p.LookupEXIFValue("ExposureProg", "3"));
            // A field with no code table gives the value back unchanged.
            Assert.Equal("5.6", p.LookupEXIFValue("Aperture", "5.6"));
            // An unknown code or an unknown field name gives null, not the raw value.
            Assert.Null(p.LookupEXIFValue("MeteringMode", "42"));
            Assert.Null(p.LookupEXIFValue("NoSuchField", "1"));
        }

        [Fact]
        public void ResizingHelpersGiveTheSizesTheirNamesSay()
        {
            string dir = TestSupport.TempDir();
            string src = Path.Combine(dir, "src.jpg");
            WriteImage(src, 800, 600, Color.Green);
            string outPath = Path.Combine(dir, "out.jpg");
            // From an 800 by 600 source, a target within both sides is used as given (400 by 400),
            // and a side larger than the source is capped at the source's side, so 1000 by 500
            // gives 800 by 500 and 900 by 900 gives 800 by 600.
            picOper.picResized(src, outPath, 400, 400);
            Assert.Equal(new Size(400, 400), SizeOf(outPath));
            picOper.picResized(src, outPath, 1000, 500);
            Assert.Equal(new Size(800, 500), SizeOf(outPath));
            picOper.picResized(src, outPath, 500, 1000);
            Assert.Equal(new Size(500, 600), SizeOf(outPath));
            picOper.picResized(src, outPath, 900, 900);
            Assert.Equal(new Size(800, 600), SizeOf(outPath));

            // SmallPic takes both sizes exactly, ignoring the 4:3 ratio; SmallPicWidth keeps it,
            // so 200 wide gives 600 * 200 / 800 = 150 high, and SmallPicHeight 300 high gives 400
            // wide.
            picOper.SmallPic(src, Path.Combine(dir, "small.png"), 120, 30);
            Assert.Equal(new Size(120, 30), SizeOf(Path.Combine(dir, "small.png")));
            picOper.SmallPicWidth(src, Path.Combine(dir, "w.png"), 200);
            Assert.Equal(new Size(200, 150), SizeOf(Path.Combine(dir, "w.png")));
            picOper.SmallPicHeight(src, Path.Combine(dir, "h.png"), 300);
            Assert.Equal(new Size(400, 300), SizeOf(Path.Combine(dir, "h.png")));
        }

        [Fact]
        public void WaterMarksAreDrawnIntoTheWateredCopy()
        {
            string dir = TestSupport.TempDir();
            string photo = Path.Combine(dir, "photo.png");
            using (Bitmap bmp = new Bitmap(200, 100))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Black);
                bmp.Save(photo, ImageFormat.Png);
            }
            // The marked copy is written beside the source with watered added before the
            // extension, so photo.png gives photowatered.png.
            picOper.addWordWaterMark("King", photo);
            using (Bitmap marked = new Bitmap(Path.Combine(dir, "photowatered.png")))
            {
                bool white = false;
                // The text must leave at least one bright pixel between (10,10) and (120,60); the
                // loops stop at the first one found.
                for (int x = 10; x < 120 && !white; x++)
                    for (int y = 10; y < 60 && !white; y++)
                        white = marked.GetPixel(x, y).R > 200;
                Assert.True(white);
                // The bottom-right corner stays black, so the text has not covered the whole
                // image.
                Assert.Equal(Color.Black.ToArgb(), marked.GetPixel(199, 99).ToArgb());
            }

            string mark = Path.Combine(dir, "mark.png");
            using (Bitmap m = new Bitmap(20, 10))
            {
                using (Graphics g = Graphics.FromImage(m))
                    g.Clear(Color.Red);
                m.Save(mark, ImageFormat.Png);
            }
            // The picture mark is applied to the unmarked photo.png, and its result replaces
            // photowatered.png.
            picOper.addPicWaterMark(mark, photo);
            using (Bitmap marked = new Bitmap(Path.Combine(dir, "photowatered.png")))
            {
                // The 20 by 10 red mark must fill the bottom-right corner: (180,90) to (199,99) is
                // red, and the pixel just outside at (179,89) is still black.
                Assert.Equal(Color.Red.ToArgb(), marked.GetPixel(199, 99).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), marked.GetPixel(180, 90).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), marked.GetPixel(179, 89).ToArgb());
            }
        }
    }
}
