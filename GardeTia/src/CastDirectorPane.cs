/*
 * Shows movie entries as toggle tiles in a scrollable flow panel. AddItem draws a 310 by 53 bitmap
 * with the title, year, provider, cast and directors. It wraps that bitmap in a ToggleButton whose
 * Tag keeps the MovieInfo and provider, then adds the button to the panel. Clicking a tile
 * unchecks the other tiles and raises OnButtonClick with that tile. Clicking empty panel space
 * unchecks every tile and raises OnButtonClick with null arguments. Mouse movement over tiles is
 * passed on through OnButtonMouseOver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GardeTia
{
    public class CastDirectorPane : UserControl
    {
        /// <summary>
        /// Raised with the tile as sender whenever the mouse moves over a tile.
        /// </summary>
        public event MouseEventHandler OnButtonMouseOver;
        /// <summary>
        /// Raised for tile clicks with the clicked tile, and for clicks on empty panel space with
        /// null event arguments, so handlers must accept null.
        /// </summary>
        public event PaneItemEventHandler OnButtonClick;

        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel flImageContainer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.flImageContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flImageContainer
            // 
            this.flImageContainer.AutoScroll = true;
            this.flImageContainer.BackColor = System.Drawing.Color.White;
            this.flImageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flImageContainer.Location = new System.Drawing.Point(0, 0);
            this.flImageContainer.Name = "flImageContainer";
            this.flImageContainer.Size = new System.Drawing.Size(245, 90);
            this.flImageContainer.TabIndex = 2;
            this.flImageContainer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.flImageContainer_MouseMove);
            this.flImageContainer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flImageContainer_MouseClick);
            // 
            // CastDirectorPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(238, 243, 250);
            this.Controls.Add(this.flImageContainer);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RatingPane";
            this.Size = new System.Drawing.Size(245, 90);
            this.ResumeLayout(false);

        }

        #endregion

        public CastDirectorPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the tile image and sizes the button 10 pixels larger each way, so the 310 by 53
        /// image gives a 320 by 63 button, then appends it after the existing tiles. The image Tag
        /// holds the file name and the button Tag a ToggleButtonTagInfo, which SelectItem later
        /// casts and reads. Layout is suspended so the panel lays out once per add.
        /// </summary>
        public void AddItem(String ProviderName, MovieInfo mi, string sImageFilename)
        {
            flImageContainer.SuspendLayout();
            Image imgButton = CreateImage(ProviderName, mi);

            imgButton.Tag = sImageFilename;

            ToggleButton tbi = new ToggleButton();
            tbi.Width = imgButton.Width+10;
            tbi.Height = imgButton.Height + 10;
            tbi.Image = imgButton;
            tbi.Tag = new ToggleButtonTagInfo(mi, ProviderName);
            tbi.Margin = new System.Windows.Forms.Padding(2);
            tbi.MouseMove+=new MouseEventHandler(btnImage_MouseMove);
            tbi.Click+=new EventHandler(btnImage_Click);

            flImageContainer.Controls.Add(tbi);

            flImageContainer.ResumeLayout();
        }

        /// <summary>
        /// Unchecks every checked tile except the sender and leaves the sender's own state as it
        /// is, so clicks keep at most one tile checked.
        /// </summary>
        private void btnImage_Click(object sender, EventArgs e)
        {
            foreach (ToggleButton cd in GetSelectedItems())
            {
                if (cd != (sender as ToggleButton))
                {
                    cd.Checked = false;
                }
            }

            if (OnButtonClick != null)
            {
                OnButtonClick(this, new PaneItemEventArgs(sender as ToggleButton));
	        }
        }

        /// <summary>
        /// Scrolls the flow panel so the given control, expected to be one of its tiles, comes into
        /// view.
        /// </summary>
        public void EnsureVisible(Control c)
        {
            flImageContainer.ScrollControlIntoView(c);
        }

        /// <summary>
        /// Draws onto a new bitmap a vertical gradient card with a grey border, with the bold
        /// "(year) title" at top left and the provider name right-aligned on the same row. Below
        /// these come cast and director lines formatted through localized templates. The Graphics
        /// is disposed here, but the returned bitmap goes to the caller, which hands it to the
        /// button.
        /// </summary>
        private Image CreateImage(String ProviderName, MovieInfo mi)
        {
            int width = 310, height = 53;

            Bitmap bm = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bm);

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle rtmp = new Rectangle(1, 1, width - 2, height - 2);

            using (LinearGradientBrush b1 = new LinearGradientBrush(rtmp,
                 Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                g.FillRectangle(b1, rtmp);
            }

            using (Pen p = new Pen(Color.FromArgb(170, 170, 170)))
            {
                g.DrawRectangle(p, rtmp);
            }

            g.DrawString("(" + mi.Year + ") " + mi.Title, new Font("Arial", 9, FontStyle.Bold),
                new SolidBrush(Color.Black), new Point(2, 2));

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Far;

                g.DrawString("(" + ProviderName + ")", new Font("Arial", 8), new SolidBrush(Color.Black), 
                    new Rectangle(2, 2, width - 3, 12), sf);

                // Names are joined with slashes and the trailing slash trimmed: Actors {"A", "B"}
                // gives "A/B/" and then "A/B". A null list leaves the string empty, so the
                // template still prints with no names.
                string sTmp = string.Empty;

                if (mi.Actors != null)
                {
                    foreach (string s in mi.Actors)
                    {
                        sTmp += s + "/";
                    }

                    sTmp = sTmp.TrimEnd('/');
                }

                // The cast text is laid out in a box 307 wide and 24 high starting at y 19, so a
                // long list wraps inside the card and text past the box is clipped.
                g.DrawString(String.Format(AppConfig.L["MOVIE_CASTDIRECTORPANE_CAST"], sTmp), new Font("Arial", 7), new SolidBrush(Color.Black), 
                    new Rectangle(2, 19, width - 3, 24));

                sTmp = string.Empty;

                if (mi.Directors != null)
                {
                    foreach (string s in mi.Directors)
                    {
                        sTmp += s + "/";
                    }

                    sTmp = sTmp.TrimEnd('/');
                }

                g.DrawString(String.Format(AppConfig.L["MOVIE_CASTDIRECTORPANE_DIRECTOR"], sTmp), new Font("Arial", 7), new SolidBrush(Color.Black), new Point(2, 40));
                g.Dispose(); 
                return bm;
            }
        }

        /// <summary>
        /// Iterates the list returned by GetItems rather than the live collection, because
        /// disposing a child control removes it from the panel's Controls while the loop runs.
        /// </summary>
        public void Clear()
        {
            // The removed tiles and the images drawn for them are released, as nothing else holds them.
            foreach (ToggleButton o in GetItems())
            {
                o.Dispose();
                o.Image.Dispose();
            }
            flImageContainer.Controls.Clear();
        }

        /// <summary>
        /// Unchecks every tile without raising OnButtonClick. Each child is cast to ToggleButton,
        /// matching what AddItem adds.
        /// </summary>
        public void ClearAllItems()
        {
            foreach (ToggleButton o in flImageContainer.Controls)
            {
                o.Checked = false;
            }
        }

        /// <summary>
        /// Checks the first tile whose MovieInfo has the same ToString text as the given one, then
        /// stops. Other tiles keep their state and no event is raised, and with no match nothing
        /// changes.
        /// </summary>
        public void SelectItem(ToggleButtonTagInfo tagInfo)
        {
            ToggleButton o;

            foreach (Control o1 in flImageContainer.Controls)
            {
                o = (ToggleButton)o1;

                if(((ToggleButtonTagInfo)o.Tag).MovieInfo.ToString() == tagInfo.MovieInfo.ToString())
                { 
                    o.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Checks the tile at the given position in panel order, which follows the order of AddItem
        /// calls; an index outside the collection throws.
        /// </summary>
        public void SelectItem(int index)
        {
            ((ToggleButton)flImageContainer.Controls[index]).Checked = true;
        }

        /// <summary>
        /// Returns a new list, so callers may change the panel's controls while walking it;
        /// children that are not ToggleButton are skipped by the as-cast.
        /// </summary>
        public List<ToggleButton> GetItems()
        {
            List<ToggleButton> list = new List<ToggleButton>();
            ToggleButton obj;

            foreach (Control o in flImageContainer.Controls)
            {
                obj = o as ToggleButton;

                if (obj != null) list.Add(obj);
            }

            return list;
        }

        /// <summary>
        /// Same filter as GetItems, keeping only checked tiles.
        /// </summary>
        public List<ToggleButton> GetSelectedItems()
        {
            List<ToggleButton> list = new List<ToggleButton>();
            ToggleButton obj;

            foreach (Control o in flImageContainer.Controls)
            {
                obj = o as ToggleButton;

                if (obj != null && obj.Checked) list.Add(obj);
            }

            return list;
        }

        private void btnImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (OnButtonMouseOver != null)
            {
                OnButtonMouseOver(sender, e);
            }
        }

        /// <summary>
        /// Re-raises mouse moves over empty panel space as this pane's own MouseMove, with
        /// coordinates still relative to the flow panel.
        /// </summary>
        private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void flImageContainer_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (ToggleButton cd in GetItems())
            {
                cd.Checked = false;
            }

            if (OnButtonClick != null)
            {
                // Null arguments are what let a handler tell a background click from a tile click.
                OnButtonClick(this, null);
            }
        }
    }
}
