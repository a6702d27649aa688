using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Neodynamic.SDK;

namespace GardeTia.Common
{
    /// <summary>
    /// Image helpers: resizing, and the AAI format of some players (uint32 LE width, uint32 LE height, then
    /// B,G,R,A for each pixel, row by row from the top).
    /// </summary>
    public static class Gfx
    {
        /// <summary>
        /// Stretches the image to exactly width x height.
        /// </summary>
        public static Image ResizeImage(Image img, int width, int height)
        {
            return ResizeImage(img, width, height, LockAspectRatio.None);
        }

        public static Image ResizeImage(Image img, int width, int height, LockAspectRatio lockAspectRatio)
        {
            ImageDraw image = new ImageDraw();
            image.Canvas.Fill.BackgroundColor = Color.Transparent;
            image.Elements.Add(ImageElement.FromImage(img));
            image.Actions.Add(new Resize(width, height, lockAspectRatio, InterpolationMode.HighQualityBicubic));
            return image.GetOutputImage();
        }

        public static void ConvertToAAI(string srcJpg, string dstAai)
        {
            using (Bitmap bmp = LoadBitmap(srcJpg))
            {
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    // 32bppArgb lies in memory as B,G,R,A, the AAI order.
                    byte[] row = new byte[bmp.Width * 4];
                    using (BinaryWriter writer = new BinaryWriter(File.Create(dstAai)))
                    {
                        writer.Write((uint)bmp.Width);
                        writer.Write((uint)bmp.Height);
                        for (int y = 0; y < bmp.Height; y++)
                        {
                            Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, row.Length);
                            writer.Write(row);
                        }
                    }
                }
                finally
                {
                    bmp.UnlockBits(data);
                }
            }
        }

        /// <summary>
        /// Reads an AAI file into a bitmap.
        /// </summary>
        public static Image ConvertAaiToJpeg(string aaiFile)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(aaiFile)))
            {
                int width = (int)reader.ReadUInt32();
                int height = (int)reader.ReadUInt32();
                Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int y = 0; y < height; y++)
                    {
                        byte[] row = reader.ReadBytes(width * 4);
                        if (row.Length < width * 4)
                            throw new EndOfStreamException("AAI file too short: " + aaiFile);
                        Marshal.Copy(row, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row.Length);
                    }
                }
                finally
                {
                    bmp.UnlockBits(data);
                }
                return bmp;
            }
        }

        /// <summary>
        /// Loads an image without keeping its file open.
        /// </summary>
        internal static Bitmap LoadBitmap(string file)
        {
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
            using (Image img = Image.FromStream(stream))
            {
                return new Bitmap(img);
            }
        }
    }
}
