/*
 * Checks three Utility helpers on inputs built in the tests: tag stripping with and without entity
 * decoding, cropping a cover's white margin, and JPEG quality.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace GardeTia.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void RemovesTagsAndDecodesEntities()
        {
            // The first call strips tags and decodes &amp;; the second only strips, leaving the
            // entity as written.
            Assert.Equal("Tom & Jerry", Utility.RemoveHTMLTagsAndDecodeHTML("<a href=\"x\">Tom</a> &amp; <b>Jerry</b>"));
            Assert.Equal("a &amp; b", Utility.RemoveHTMLTags("<p>a &amp; b</p>"));
        }

        [Fact]
        public void AmazonCoverLosesItsWhiteBorder()
        {
            using (Bitmap bmp = new Bitmap(40, 60))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    // A 40x60 white image with a 30x40 navy block at (5,10) leaves margins of 5
                    // and 10 pixels, so the crop should be exactly 30x40.
                    g.FillRectangle(Brushes.Navy, 5, 10, 30, 40);
                }
                Image cover = Utility.AdjustAmazonCover(bmp);
                Assert.Equal(new Size(30, 40), cover.Size);
            }
        }

        [Fact]
        public void SavesJpegWithTheGivenQuality()
        {
            string low = Path.Combine(Path.GetTempPath(), "q10.jpg"), high = Path.Combine(Path.GetTempPath(), "q95.jpg");
            using (Bitmap bmp = new Bitmap(64, 64))
            {
                // A gradient gives the encoder detail to lose; x*4 and y*4 stay within 0..252, and
                // the product is wrapped into 0..255.
                for (int x = 0; x < 64; x++)
                    for (int y = 0; y < 64; y++)
                        bmp.SetPixel(x, y, Color.FromArgb(x * 4, y * 4, (x * y) % 256));
                Utility.SaveJpeg(low, bmp, 10);
                Utility.SaveJpeg(high, bmp, 95);
            }
            // Lower quality must give the smaller file, and the format is checked by its GUID, not
            // the extension.
            Assert.True(new FileInfo(low).Length < new FileInfo(high).Length);
            using (Image img = Image.FromFile(high))
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
        }
    }
}
