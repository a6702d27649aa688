/*
 * Shows a borderless, topmost splash window, held in the static Instance, that fades in and out by
 * stepping Opacity by 0.05. ShowSplash creates the window and fades it in on the calling thread,
 * blocking with sleeps. It stores the step delay in the timer's Interval, where an Interval of 1
 * means no fading. SetStatusText updates the label while startup work runs. SplashClose posts
 * Close, and the FormClosing handler turns each close request into one fade-out step until Opacity
 * reaches 0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace GardeTia
{
    public class SplashScreen : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;	
		private Label lblStatus;
        private System.Windows.Forms.Timer timer;
		#endregion
		
		#region Static Members
        /// <summary>
        /// The one splash shared by the static methods; null until ShowSplash runs, and set back to
        /// null when a fade-out finishes.
        /// </summary>
        internal static SplashScreen Instance;
        internal static Thread splashThread = null;
		#endregion
		
		#region Construtor/Destructor
		public SplashScreen()
        {
			//Required for Win Form Designer Support
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.lblStatus = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblStatus.Location = new System.Drawing.Point(0, 126);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(396, 17);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Status Text";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(395, 143);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSplashScreen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSplashScreen_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSplashScreen_FormClosing);
            this.ResumeLayout(false);

		}
		#endregion

        #region Form Events

		/// <summary>
		/// Draws a semi-transparent green border two pixels wide straight into the background
		/// image, so the border stays on that image for the life of the form.
		/// </summary>
		private void frmSplashScreen_Load(object sender, EventArgs e)
		{
			Graphics g = Graphics.FromImage(BackgroundImage);
            g.DrawRectangle(new Pen(Color.FromArgb(100, Color.Green), 2), new Rectangle(0, 0, Width-1, Height-1));
			g.Dispose();
		}

        private void timer_Tick(object sender, EventArgs e)
        {
            Close();
        }

        private void frmSplashScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            base.OnClosing(e);

            // Interval 1 is set only when ShowSplash had no fade-in, so the window closes at once
            // without fading out.
            if (timer.Interval == 1)
            {
                e.Cancel = false;
                return;
            }

            // With other forms open, the close is cancelled, Opacity drops one step and the
            // timer's Tick calls Close again, so the fade runs through the message loop. Removing
            // the handler before adding it keeps exactly one Tick handler attached.
            if (Application.OpenForms.Count > 1)
            {
                if (Opacity > 0)
                {
                    e.Cancel = true;
                    Opacity -= 0.05;
                    timer.Tick -= new EventHandler(timer_Tick);
                    timer.Tick += new EventHandler(timer_Tick);
                    timer.Start();
                }
                else
                {
                    e.Cancel = false;
                    timer.Stop();
                    Instance = null;
                }
            }
            else
            {
                // When the splash is the last open form, each step sleeps one interval on this
                // thread and calls Close again directly instead of waiting for a tick.
                if (Opacity > 0)
                {
                    Thread.Sleep(timer.Interval);
                    Instance.Opacity -= 0.05;
                    Close();
                }
                else
                {
                    e.Cancel = false;
                    Instance = null;
                }
            }
        
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Needs a shown splash, because it reads Instance directly; DoEvents lets the label
        /// repaint while the calling thread is busy.
        /// </summary>
        public static void SetStatusText(string Text)
        {
            Instance.lblStatus.Text = Text;
            Application.DoEvents();
        }

        public static void ShowSplash()
        {
            ShowSplash(0);
        }

		public static void ShowSplash(int fadeinTime)
        {
            if (Instance == null)
            {
                Instance = new SplashScreen();
                Instance.Opacity = 0;
                Instance.Show();
                Application.DoEvents();

                if (fadeinTime > 0)
                {
                    // The fade is split into about 20 steps of 0.05: a fadeinTime of 1000 gives a
                    // 50 ms sleep, and the same value later paces the fade-out.
                    int sleep = (int)Math.Round((double)fadeinTime / 20);

                    Instance.timer.Interval = sleep;

                    for (int i = 0; i <= fadeinTime; i += sleep)
                    {
                        Thread.Sleep(sleep);
                        Instance.Opacity += 0.05;
                    }
                }
                else
                {
                    Instance.timer.Interval = 1;
                }

                // Ends fully opaque whatever value the loop reached.
                Instance.Opacity = 1;
            }
        }

		public static void SplashClose()
        {
            if (Instance != null)
            {
                // BeginInvoke queues Close on the thread that owns the splash window, so this can
                // be called from another thread; the fade-out then runs on that thread.
                Instance.BeginInvoke(new MethodInvoker(Instance.Close));
                Application.DoEvents();
            }
        }
		#endregion
    }
}
