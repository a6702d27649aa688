/*
 * Simulates a starfield of 200 stars. Initialize seeds them and must run first so width and height
 * are set. MoveStars brings each star nearer and brightens it. CalculateStars projects the stars
 * into StarPosition for drawing. A star that passes the viewer or leaves the screen is reseeded in
 * its own slot.
 */
using System;
using System.Drawing;

namespace GardeTia
{
    public class Stars
    {
        Star[] star = new Star[numberOfStars] ;
        public StarPos[] StarPosition = new StarPos[numberOfStars];
        const double PI = 3.14f;
        const int numberOfStars = 200;

        Random rnd = new Random();

        private int width;
        private int height;
        int speed = 4;
        public void Initialize(int Width, int Height)
        {
            width = Width;
            height = Height;
            for (int c = 0; c < numberOfStars; c++)
            {
                // Subtracting half the size puts the screen centre at 0, so projection can scale
                // outward from it.
                star[c].x = rnd.Next(0, width) - width / 2;
                star[c].y = rnd.Next(0, height) - height / 2;
                star[c].z = 255;
                star[c].color = Color.FromArgb(0, 0, 0);
            }
        }
        public int NumberOfStars
        {
            get { return numberOfStars;}
        }
        public void CalculateStars()
        {
            for (int c = 0; c < numberOfStars; c++)
            {
                // Shifting left by 8 multiplies by 256. At the starting depth 255, x 100 maps to
                // 100*256/255 = 100 plus the centre. At depth 128 it maps to 200, so stars spread
                // outward as they approach.
                StarPosition[c].x = (star[c].x << 8) / star[c].z + width / 2;
                StarPosition[c].y = (star[c].y << 8) / star[c].z + height / 2;
                StarPosition[c].color = star[c].color ;
                if (StarPosition[c].x < 0 || StarPosition[c].x > width || StarPosition[c].y < 0 || StarPosition[c].y > height)
                {
                    CreateStar(c);
                }
            }
        }
        public void CreateStar(int index)
        {
            star[index].x = rnd.Next(0, width) - width / 2;
            star[index].y = rnd.Next(0, height) - height / 2;
            star[index].z = 255;
            star[index].color = Color.FromArgb(0, 0, 0);
        }
        public void MoveStars()
        {
            for (int c = 0; c < numberOfStars; c++)
            {
                // With speed 4, z runs 255, 251, … 3, -1, so a star is reseeded after 64 moves.
                // This keeps z at least 1 for the division in CalculateStars.
                star[c].z -= speed;
                // Brightness rises by (int)6.4 = 6 grey levels per move from black and reaches the
                // cap of 200 after 34 moves.
                int cint = star[c].color.R  + (int)(speed  * 1.6f);

                if (cint > 200)
                    cint = 200;
                star[c].color = Color.FromArgb(cint, cint, cint);
                if (star[c].z < 1)
                {
                    CreateStar(c);
                }
            }
        }
        public struct Star
        {
            public int x;
            public int y;
            public int z;
            public Color color;

        }
        public struct StarPos
        {
            public int x;
            public int y;
            public Color color;
        }
    }
}
