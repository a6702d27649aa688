using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GardeTia.Common;

namespace GardeTia
{
  /// <summary>
  /// The music twin of frmMovieSelect: the found albums of one folder in a cover, an album info
  /// and a rating pane; frmMusicCollector reads the selected tiles after OK.
  /// </summary>
  public partial class frmMusicSelect : Form
  {
    public List<AlbumCollectorSearchResult> searchResult = new List<AlbumCollectorSearchResult>();
    public List<IMusicProvider> mpCovers = new List<IMusicProvider>();
    public List<IMusicProvider> mpAlbumInfo = new List<IMusicProvider>();
    public List<IMusicProvider> mpRating = new List<IMusicProvider>();

    private string albumTitle = string.Empty;

    public frmMusicSelect(string artist, string album)
    {
      InitializeComponent();
      albumTitle = album;
      Text = string.Format(AppConfig.L["MOVIE_SELECT_TEXT"], artist + " - " + album);
      SetLanguage();

      lstCovers.OnButtonMouseOver += lstCovers_OnButtonMouseOver;
      lstCovers.OnButtonClick += lst_SelectedIndexChanged;
      lstInfo.OnButtonMouseOver += lst_OnButtonMouseOver;
      lstInfo.OnButtonClick += lst_SelectedIndexChanged;
      lstRating.OnButtonMouseOver += lst_OnButtonMouseOver;
      lstRating.OnButtonClick += lst_SelectedIndexChanged;
    }

    private void SetLanguage()
    {
      lblSelectCover.Text = AppConfig.L["MOVIE_SELECT_SELECT_COVER"];
      lblSelectRating.Text = AppConfig.L["MOVIE_SELECT_SELECT_RATING"];
      chkShowExactTitleMatchesOnly.Text = AppConfig.L["MOVIE_SELECT_SHOW_EXACT_TITLE_MATCHES"];

      btnOK.Text = AppConfig.L["OK"];
      btnCancel.Text = AppConfig.L["CANCEL"];
    }

    private void frmMusicSelect_Load(object sender, EventArgs e)
    {
      PopulateSearchResult(chkShowExactTitleMatchesOnly.Checked);
      SelectDefaultValues();
      lst_SelectedIndexChanged(this, new PaneItemEventArgs());
    }

    private void chkShowExactTitleMatchesOnly_CheckedChanged(object sender, EventArgs e)
    {
      PopulateSearchResult(chkShowExactTitleMatchesOnly.Checked);
      SelectDefaultValues();
      lst_SelectedIndexChanged(this, new PaneItemEventArgs());
    }

    private void PopulateSearchResult(bool TitleMatch)
    {
      lstCovers.Clear();
      lstInfo.Clear();
      lstRating.Clear();
      lstCovers.Enabled = true;
      lstInfo.Enabled = true;
      lstRating.Enabled = true;

      foreach (AlbumCollectorSearchResult result in searchResult)
      {
        if (TitleMatch && !result.AlbumInfo.Title.Equals(albumTitle, StringComparison.CurrentCultureIgnoreCase))
          continue;

        // The cover key (the result's GUID) is passed to the info and rating tiles of the same
        // result, so their tooltips show its cover too; it stays empty without a cover.
        string first = "";

        #region Cover
        if (ProviderSelected(result.Provider, mpCovers) && result.AlbumInfo.GUID != "")
        {
          // A missing cover file skips only this cover; the result's other tiles are still added.
          try
          {
            Image thumb;
            using (Image img = Image.FromFile(Path.Combine(Path.GetTempPath(), "tmp_thumb_" + result.AlbumInfo.GUID + ".jpg")))
            {
              thumb = new Bitmap(img, 74, 100);
            }
            int width;
            int height;
            using (Image img = Image.FromFile(Path.Combine(Path.GetTempPath(), "tmp_" + result.AlbumInfo.GUID + ".jpg")))
            {
              width = img.Width;
              height = img.Height;
            }
            lstCovers.AddItem(thumb, result.AlbumInfo, result.Provider, width, height, result.AlbumInfo.GUID);
            first = result.AlbumInfo.GUID;
          }
          catch (Exception e)
          {
            Log.Write("Cover of '" + result.AlbumInfo.Title + "' from " + result.Provider.Name + " not shown (" + e.Message + ")");
          }
        }
        #endregion

        #region AlbumInfo
        if (ProviderSelected(result.Provider, mpAlbumInfo))
        {
          lstInfo.AddItem(result.Provider.Name, result.AlbumInfo, first);
        }
        #endregion

        #region Rating
        if (ProviderSelected(result.Provider, mpRating) && result.AlbumInfo.Rating.Length > 0)
        {
          lstRating.AddItem(result.Provider.Name, result.AlbumInfo, first);
        }
        #endregion
      }
    }

    private void SelectDefaultValues()
    {
      // An item is picked automatically only when it is the only one; an empty pane is disabled.
      if (lstCovers.GetItems().Count == 1)
        lstCovers.SelectItem(0);
      else if (lstCovers.GetItems().Count == 0)
        lstCovers.Enabled = false;

      if (lstInfo.GetItems().Count == 1)
        lstInfo.SelectItem(0);
      else if (lstInfo.GetItems().Count == 0)
        lstInfo.Enabled = false;

      if (lstRating.GetItems().Count == 1)
        lstRating.SelectItem(0);
      else if (lstRating.GetItems().Count == 0)
        lstRating.Enabled = false;
    }

    private bool ProviderSelected(IMusicProvider mp, List<IMusicProvider> selected)
    {
      foreach (IMusicProvider p in selected)
      {
        // Providers are matched by name, ignoring case, not by reference.
        if (string.Compare(mp.Name, p.Name, true) == 0)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Checks the first tile showing the same album, unchecking the others; returns it or null.
    /// </summary>
    private static ToggleButton SelectSameAlbum(List<ToggleButton> items, AlbumInfo ai)
    {
      ToggleButton found = null;
      foreach (ToggleButton b in items)
      {
        b.Checked = found == null && ((ToggleButtonTagInfo)b.Tag).AlbumInfo.ToString() == ai.ToString();
        if (b.Checked)
          found = b;
      }
      return found;
    }

    private void lst_SelectedIndexChanged(object sender, PaneItemEventArgs e)
    {
      // <ctrl> while selecting selects the same album in the other panes as well.
      if (ModifierKeys == Keys.Control && e != null && e.ButtonClicked != null)
      {
        ToggleButtonTagInfo newTag = e.ButtonClicked.Tag as ToggleButtonTagInfo;
        if (newTag != null && newTag.AlbumInfo != null)
        {
          ToggleButton b;
          if (!(sender is CoverPane))
          {
            b = SelectSameAlbum(lstCovers.GetItems(), newTag.AlbumInfo);
            if (b != null) lstCovers.EnsureVisible(b);
          }
          if (!(sender is MovieInfoPane))
          {
            b = SelectSameAlbum(lstInfo.GetItems(), newTag.AlbumInfo);
            if (b != null) lstInfo.EnsureVisible(b);
          }
          if (!(sender is RatingPane))
          {
            b = SelectSameAlbum(lstRating.GetItems(), newTag.AlbumInfo);
            if (b != null) lstRating.EnsureVisible(b);
          }
        }
      }

      // OK is enabled as soon as any pane has a selection.
      btnOK.Enabled = lstCovers.GetSelectedItems().Count > 0 ||
                      lstInfo.GetSelectedItems().Count > 0 ||
                      lstRating.GetSelectedItems().Count > 0;
    }

    private void ShowTooltip(ToggleButton tb, bool showCoverOriginalSize)
    {
      if (tb == null)
        return;

      if (toolTip == null)
      {
        toolTip = new CustomControls.CustomTooltip();
      }

      // only create new tooltip if we are dealing with a different item
      if (toolTip.Tag != tb)
      {
        toolTip.Tag = tb;
        ToggleButtonTagInfo ti = tb.Tag as ToggleButtonTagInfo;
        if (ti != null && ti.AlbumInfo != null)
        {
          toolTip.CreateBackground(ti.AlbumInfo, showCoverOriginalSize, tb.Image == null ? "" : tb.Image.Tag as string);
        }
      }

      toolTip.Left = Cursor.Position.X + 5;
      toolTip.Top = Cursor.Position.Y + 20;
      if (!toolTip.Visible) toolTip.Show(this);
    }

    private void HideTooltip()
    {
      if (toolTip != null)
      {
        toolTip.Close();
        toolTip = null;
      }
    }

    // clean up tooltip if mouse has moved
    private void lst_MouseMove(object sender, MouseEventArgs e)
    {
      HideTooltip();
    }

    private void lst_OnButtonMouseOver(object sender, MouseEventArgs e)
    {
      ShowTooltip(sender as ToggleButton, false);
    }

    private void lstCovers_OnButtonMouseOver(object sender, MouseEventArgs e)
    {
      // Only covers honour the real-size setting.
      ShowTooltip(sender as ToggleButton, AppConfig.Instance.Settings.showCoverRealSize);
    }

    private void frmMusicSelect_FormClosed(object sender, FormClosedEventArgs e)
    {
      HideTooltip();
    }
  }
}
