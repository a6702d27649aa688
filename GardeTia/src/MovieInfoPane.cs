/*
 * Shows movie or album records as a scrollable list of toggle-button tiles, each carrying a drawn
 * bitmap and tagged with its record and provider name. AddItem draws the tile image, wraps it in a
 * ToggleButton added to the flow panel, and hooks the tile's mouse-move and click handlers.
 * Clicking a tile unchecks the other checked tiles and raises OnButtonClick with that tile, while
 * clicking empty panel space unchecks every tile and raises it with null arguments. GetItems and
 * GetSelectedItems read the panel's controls, and Clear disposes the tiles and their images before
 * emptying the panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GardeTia
{
  public class MovieInfoPane : UserControl
  {
    /// <summary>
    /// Raised with the hovered tile, not this pane, as sender.
    /// </summary>
    public event MouseEventHandler OnButtonMouseOver;
    public event PaneItemEventHandler OnButtonClick;

    public MovieInfoPane()
    {
      InitializeComponent();

    }
    /// <summary>
    /// The tile's image carries the file name in its Tag, and the button is 10 pixels larger than
    /// the 250x56 image each way, giving 260x66; layout is suspended so the panel reflows once per
    /// added tile.
    /// </summary>
    public void AddItem(string ProviderName, MovieInfo mi, string sImageFilename)
    {
      flImageContainer.SuspendLayout();
      Image image = CreateImage(ProviderName, mi);
      image.Tag = sImageFilename;

      ToggleButton button = new ToggleButton();
      button.Width = image.Width + 10;
      button.Height = image.Height + 10;
      button.Image = image;
      button.Tag = new ToggleButtonTagInfo(mi, ProviderName);
      button.Margin = new Padding(1);
      button.MouseMove += new MouseEventHandler(btnImage_MouseMove);
      button.Click += new EventHandler(btnImage_Click);
      flImageContainer.Controls.Add(button);

      flImageContainer.ResumeLayout();
    }

    /// <summary>
    /// Same as the movie overload, but the album image has no plot text.
    /// </summary>
    public void AddItem(string ProviderName, AlbumInfo ai, string sImageFilename)
    {
      flImageContainer.SuspendLayout();
      Image image = CreateImage(ProviderName, ai);
      image.Tag = sImageFilename;

      ToggleButton button = new ToggleButton();
      button.Width = image.Width + 10;
      button.Height = image.Height + 10;
      button.Image = image;
      button.Tag = new ToggleButtonTagInfo(ai, ProviderName);
      button.Margin = new Padding(1);
      button.MouseMove += new MouseEventHandler(btnImage_MouseMove);
      button.Click += new EventHandler(btnImage_Click);
      flImageContainer.Controls.Add(button);

      flImageContainer.ResumeLayout();
    }

    /// <summary>
    /// The clicked tile is skipped so its own checked state is left as it is; subscribers get it
    /// wrapped in PaneItemEventArgs.
    /// </summary>
    void btnImage_Click(object sender, EventArgs e)
    {
      foreach (ToggleButton button in GetSelectedItems())
        if (button != sender)
          button.Checked = false;

      if (OnButtonClick != null)
        OnButtonClick(this, new PaneItemEventArgs(sender as ToggleButton));
    }
    public void Clear()
    {
      // The removed tiles and the images drawn for them are released, as nothing else holds them.
      foreach (ToggleButton button in GetItems())
      {
        button.Dispose();
        button.Image.Dispose();
      }
      flImageContainer.Controls.Clear();
    }
    /// <summary>
    /// Unlike GetItems, every child is cast directly, so a non-ToggleButton child would throw
    /// InvalidCastException here.
    /// </summary>
    public void ClearAllItems()
    {
      foreach (Control c in flImageContainer.Controls)
        ((ToggleButton)c).Checked = false;
    }

    public void EnsureVisible(Control c)
    {
      flImageContainer.ScrollControlIntoView(c);
    }
    /// <summary>
    /// Draws on a 250x56 ARGB bitmap: a 248x54 rectangle inset by one pixel gets a vertical
    /// light-blue to near-white gradient and a gray border. The bold title row reads "(Year)
    /// Title", e.g. Year 1999 and Title "X" give "(1999) X", and the provider name is right-aligned
    /// on that same top row. Plot text starts at y=20 in a 54-pixel-high box, so anything past the
    /// bitmap's bottom edge is cut off.
    /// </summary>
    Image CreateImage(string ProviderName, MovieInfo mi)
    {
      int width = 250;
      int height = 56;
      Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);

      Graphics gfx = System.Drawing.Graphics.FromImage(bmp);
      gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

      Rectangle rect = new Rectangle(1, 1, width - 2, height - 2);

      using (LinearGradientBrush brush = new LinearGradientBrush(rect, Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), LinearGradientMode.Vertical))
        gfx.FillRectangle(brush, rect);

      using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
        gfx.DrawRectangle(pen, rect);

      gfx.DrawString("(" + mi.Year + ") " + mi.Title, new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Bold), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new Point(2, 2));

      using (StringFormat sf = new StringFormat())
      {
        sf.Alignment = StringAlignment.Far;
        gfx.DrawString("(" + ProviderName + ")", new System.Drawing.Font("Arial", 8), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new Rectangle(2, 2, width - 3, 12), sf);
      }
      gfx.DrawString(mi.Plot, new System.Drawing.Font("Arial", 7), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new Rectangle(2, 20, width - 2, height - 2));
      gfx.Dispose();
      return bmp;
    }

    Image CreateImage(string ProviderName, AlbumInfo ai)
    {
      int width = 250;
      int height = 56;
      Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);

      Graphics gfx = System.Drawing.Graphics.FromImage(bmp);
      gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

      Rectangle rect = new Rectangle(1, 1, width - 2, height - 2);

      using (LinearGradientBrush brush = new LinearGradientBrush(rect, Color.FromArgb(223, 236, 250), Color.FromArgb(250, 250, 250), LinearGradientMode.Vertical))
        gfx.FillRectangle(brush, rect);

      using (Pen pen = new Pen(Color.FromArgb(170, 170, 170)))
        gfx.DrawRectangle(pen, rect);

      gfx.DrawString("(" + ai.Year + ") " + ai.Title, new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Bold), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new Point(2, 2));

      using (StringFormat sf = new StringFormat())
      {
        sf.Alignment = StringAlignment.Far;
        gfx.DrawString("(" + ProviderName + ")", new System.Drawing.Font("Arial", 8), new System.Drawing.SolidBrush(System.Drawing.Color.Black), new Rectangle(2, 2, width - 3, 12), sf);
      }
      gfx.Dispose();
      return bmp;
    }
    /// <summary>
    /// The index must be valid for the panel's controls; other tiles keep their checked state.
    /// </summary>
    public void SelectItem(int index)
    {
      ((ToggleButton)flImageContainer.Controls[index]).Checked = true;
    }
    /// <summary>
    /// Tiles match when their MovieInfo strings are equal; only the first match is checked and no
    /// other tile is unchecked.
    /// </summary>
    public void SelectItem(ToggleButtonTagInfo tagInfo)
    {
      foreach (Control c in flImageContainer.Controls)
      {
        ToggleButton b = (ToggleButton)c;
        if (((ToggleButtonTagInfo)b.Tag).MovieInfo.ToString() == tagInfo.MovieInfo.ToString())
        {
          b.Checked = true;
          break;
        }
      }
    }
    /// <summary>
    /// Returns a new list, so callers such as Clear can dispose tiles without enumerating the
    /// panel's own collection.
    /// </summary>
    public List<ToggleButton> GetItems()
    {
      List<ToggleButton> items = new List<ToggleButton>();
      foreach (Control c in flImageContainer.Controls)
      {
        ToggleButton button = c as ToggleButton;
        if (button != null)
          items.Add(button);
      }
      return items;
    }
    /// <summary>
    /// Selected tiles come back in panel order; an empty list means nothing is checked.
    /// </summary>
    public List<ToggleButton> GetSelectedItems()
    {
      List<ToggleButton> items = new List<ToggleButton>();
      foreach (Control c in flImageContainer.Controls)
      {
        ToggleButton button = c as ToggleButton;
        if (button != null)
          if (button.Checked)
            items.Add(button);
      }
      return items;
    }
    void btnImage_MouseMove(object sender, MouseEventArgs e)
    {
      if (OnButtonMouseOver != null)
        OnButtonMouseOver(sender, e);
    }

    /// <summary>
    /// Re-raises the panel's mouse moves as this pane's MouseMove, with coordinates relative to the
    /// panel, so subscribers also see moves over empty space.
    /// </summary>
    private void flImageContainer_MouseMove(object sender, MouseEventArgs e)
    {
      this.OnMouseMove(e);
    }

    /// <summary>
    /// A click on the panel outside any tile deselects everything, and OnButtonClick handlers must
    /// accept null event arguments for this case.
    /// </summary>
    private void flImageContainer_MouseClick(object sender, MouseEventArgs e)
    {
      foreach (ToggleButton button in GetItems())
        button.Checked = false;

      if (OnButtonClick != null)
        OnButtonClick(this, null);
    }

    #region Component Designer generated code
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Docked to fill the pane with auto-scroll, so tiles that do not fit the 245x90 area can be
    /// scrolled to.
    /// </summary>
    private System.Windows.Forms.FlowLayoutPanel flImageContainer;
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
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
      // RatingPane
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(243)))), ((int)(((byte)(250)))));
      this.Controls.Add(this.flImageContainer);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "RatingPane";
      this.Size = new System.Drawing.Size(245, 90);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
