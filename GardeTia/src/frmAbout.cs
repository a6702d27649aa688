/*
 * Shows an About dialog that paints itself as an animation: each frame is drawn into a bitmap used
 * as the form's BackgroundImage, and the form is then invalidated. A 5 ms timer drives the frames,
 * but a Stopwatch check limits redraws to about 40 per second. Each frame draws stars from a Stars
 * object, a logo and a donate image from embedded resources, and centred version and contact
 * lines. Fixed pixel rectangles over those lines and the donate image act as links: they change
 * the cursor on hover and open a mail, web or donate address on click.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

namespace GardeTia
{
    /// <summary>
    /// frmAbout
    /// </summary>
    internal class frmAbout : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Star positions and colours come from this object, which Load sizes to the form.
        /// </summary>
        private Stars stars = new Stars();
        private Font fntHeader = new Font("Arial", 12, FontStyle.Regular);
        private Font fntNormal = new Font("Arial", 10, FontStyle.Regular);
        private Font fntGreetings = new Font("Arial", 10, FontStyle.Regular);
        private const double FPS = 40.0;
        /// <summary>
        /// Stopwatch ticks per frame at 40 frames per second: with a 10,000,000 Hz Stopwatch this
        /// is 250,000 ticks, or 25 ms.
        /// </summary>
        private double interval = Stopwatch.Frequency / FPS;

        private Image imgLogo;
        private Image imgDonate;
        // GDI+ reads an image's stream for as long as the image lives, so these close in Dispose.
        private Stream stmLogo;
        private Stream stmDonate;
        /// <summary>
        /// Timestamp of the last drawn frame; because it starts at 0, the first tick draws at once.
        /// </summary>
        private long ticks1;
        private long ticks2;
        /// <summary>
        /// Counts frames drawn, one per redraw.
        /// </summary>
        private int fpsCount = 0;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                fntHeader.Dispose();
                fntNormal.Dispose();
                fntGreetings.Dispose();
            }
            // The images, streams and background bitmap exist only after Load has run, so a
            // non-null imgLogo guards disposing them.
            if (disposing && (imgLogo != null))
            {
                imgLogo.Dispose();
                stmLogo.Close();
                imgDonate.Dispose();
                stmDonate.Close();
                BackgroundImage.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 5;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 312);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmAbout";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.frmAbout_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAbout_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAbout_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public frmAbout()
        {
            InitializeComponent();
            // Double buffering keeps the frequent Invalidate calls from flickering.
            DoubleBuffered = true;

            SetLanguage();
        }

        /// <summary>
        /// SetLanguage
        /// </summary>
        private void SetLanguage()
        {
            // The localized title text gets the assembly title appended after a space.
            this.Text = String.Format(AppConfig.L["ABOUT_TITLE"] + " {0}", AssemblyTitle);
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // The frame bitmap takes the form's outer Width and Height, the same size the stars
            // are given, and every drawn frame repaints it completely.
            BackgroundImage = new Bitmap(Width, Height);
            
            Assembly asm = Assembly.GetExecutingAssembly();

            // Resource names must match the manifest names of the embedded files.
            stmLogo = asm.GetManifestResourceStream("GardeTia.Icons.AboutLogo.png");
            imgLogo = Image.FromStream(stmLogo);

            stmDonate = asm.GetManifestResourceStream("GardeTia.Icons.paypal_donate.gif");
            imgDonate = Image.FromStream(stmDonate);

            //Init Stars
            stars.Initialize(Width, Height);

            //Start animation
            timer.Enabled = true;
        }

        /// <summary>
        /// Uses the AssemblyTitle attribute when it is present and non-empty, and otherwise the
        /// executable's file name without extension, taken from CodeBase.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// This and the following Assembly properties each read one attribute and return an empty
        /// string when it is absent.
        /// </summary>
        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        private void lnkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShellExecute.Run("http://www.mediashelf.example/");
        }

        private void lnkMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShellExecute.Run("mailto:contact@mediashelf.example");
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ticks2 = Stopwatch.GetTimestamp();

            // Redraws only once at least one frame interval has passed since ticks1. With a 5 ms
            // timer and a 25 ms interval, about every fifth tick draws and the early ticks do
            // nothing.
            if (ticks2 >= ticks1 + interval)
            {
                fpsCount++;

                ticks1 = Stopwatch.GetTimestamp();

                Graphics g = Graphics.FromImage(BackgroundImage);
                // Each frame starts from a black background, so nothing from the previous frame
                // remains.
                g.Clear(Color.Black);

                //Draw Stars
                stars.CalculateStars();
                Pen p;
                // Each star is a 1 by 1 ellipse in its own colour; a new pen is made and disposed
                // per star because the colour changes.
                for (int i = 0; i < stars.NumberOfStars; i++)
                {
                    p = new Pen(stars.StarPosition[i].color);
                    g.DrawEllipse(p, stars.StarPosition[i].x, stars.StarPosition[i].y, 1, 1);
                    p.Dispose();
                }
                // MoveStars runs after drawing, so the next frame's CalculateStars works from the
                // new positions.
                stars.MoveStars();

                //Draw logo
                g.DrawImage(imgLogo, 30, 10);

                //Draw Donate button
                g.DrawImage(imgDonate, 170, 253);

                using (SolidBrush brush = new SolidBrush(Color.White))
                {
                    // Each line is centred by subtracting half its measured width from half the
                    // form width: with Width 465 and a 200-pixel text, x is 232 - 100 = 132. The
                    // lines sit at y 150, 175, 200 and 225.
                    g.DrawString(AppConfig.L["ABOUT_VERSION"] + " " + Program.GetVersionString(), fntHeader, brush, Width / 2 - (int)g.MeasureString(AppConfig.L["ABOUT_VERSION"] + " " + Program.GetVersionString(), fntHeader).Width / 2, 150);
                    g.DrawString("E-Mail: contact@mediashelf.example", fntHeader, brush, Width / 2 - (int)g.MeasureString("E-Mail: contact@mediashelf.example", fntHeader).Width / 2, 175);
                    g.DrawString("www.mediashelf.example", fntHeader, brush, Width / 2 - (int)g.MeasureString("www.mediashelf.example", fntHeader).Width / 2, 200);
                    g.DrawString("(C) Copyright 2008-2010 Alex Sample", fntHeader, brush, Width / 2 - (int)g.MeasureString("(C) Copyright 2008-2010 Alex Sample", fntHeader).Width / 2, 225);
                }

                g.Dispose();
                // Invalidate makes the form repaint from the updated BackgroundImage.
                Invalidate();
            }
        }

        private void frmAbout_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is marked handled and closes the dialog; other keys are ignored.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        private void frmAbout_MouseMove(object sender, MouseEventArgs e)
        {
            // The three rectangles lie over the e-mail line drawn at y 175, the web line at y 200
            // and the donate image drawn at (170, 253); any other point restores the default
            // cursor.
            if ((e.X >= 185 && e.X <= 327) && (e.Y >= 172 && e.Y <= 193))
            {
                Cursor = Cursors.Hand;
            }
            else if ((e.X >= 172 && e.X <= 289) && (e.Y >= 202 && e.Y <= 216))
            {
                Cursor = Cursors.Hand;
            }
            else if ((e.X >= 170 && e.X <= 285) && (e.Y >= 253 && e.Y <= 300))
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        private void frmAbout_MouseClick(object sender, MouseEventArgs e)
        {
            // The first two areas react only to the left button, while the donate area opens its
            // page for any button.
            if ((e.X >= 185 && e.X <= 327) && (e.Y >= 172 && e.Y <= 193) && e.Button == MouseButtons.Left)
            {
                ShellExecute.Run("mailto:contact@mediashelf.example");
            }
            else if ((e.X >= 172 && e.X <= 289) && (e.Y >= 202 && e.Y <= 216) && e.Button == MouseButtons.Left)
            {
                ShellExecute.Run("http://www.mediashelf.example/");
            }
            else if ((e.X >= 170 && e.X <= 285) && (e.Y >= 253 && e.Y <= 300))
            {
                ShellExecute.Run("http://www.mediashelf.example/donate.html");
            }
        }
    }
}
