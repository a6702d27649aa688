/*
 * Shows a movie's search results in five panes (fan art, covers, movie info, rating, cast and
 * directors) and lets the user choose from each. The public lists are read on Load and again on
 * every toggle of the exact-title checkbox. Each of those passes clears and refills the panes,
 * picks defaults, then recomputes whether OK is enabled. Cover tiles come from JPEG files in the
 * temp folder, named by GUID or URL hash. Ctrl-clicking an item selects matching items in the
 * other panes. One shared tooltip window follows the hovered button and is closed on any mouse
 * move over a pane or the form, and on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GardeTia;

namespace GardeTia
{
  public partial class frmMovieSelect : Form
  {
    /// <summary>
    /// Entries must be in place before the form loads to appear in the first pass.
    /// </summary>
    public List<MovieCollectorSearchResult> searchResult = new List<MovieCollectorSearchResult>();
    public List<FanArtCollectorSearchResult> searchResultFanArt = new List<FanArtCollectorSearchResult>();
    /// <summary>
    /// A result feeds a pane only if its provider's name matches, ignoring case, one in that pane's
    /// list, so an empty list leaves the pane empty.
    /// </summary>
    public List<IMovieProviderExt> mpCovers = new List<IMovieProviderExt>();
    public List<IMovieProviderExt> mpMovieInfo = new List<IMovieProviderExt>();
    public List<IMovieProviderExt> mpRating = new List<IMovieProviderExt>();
    public List<IMovieProviderExt> mpCastDirector = new List<IMovieProviderExt>();

    private string movieSearch = string.Empty;
    private string providerName = string.Empty;
    /// <summary>
    /// Target for exact-title filtering and the value formatted into the caption.
    /// </summary>
    private string movieTitle = string.Empty;

    /// <summary>
    /// Every pane's click goes to the same handler. Covers use their own hover handler so the
    /// original-size setting applies to them alone.
    /// </summary>
    public frmMovieSelect(string Title)
    {
      InitializeComponent();
      movieTitle = Title;
      Text = string.Format(AppConfig.L["MOVIE_SELECT_TEXT"], Title);
      SetLanguage();

      // Fan art gets a click handler but no hover tooltip.
      lstFanArt.OnButtonClick += lst_SelectedIndexChanged;

      lstCovers2.OnButtonMouseOver += lst2_OnButtonMouseOver;
      lstCovers2.OnButtonClick += lst_SelectedIndexChanged;
      lstRating2.OnButtonMouseOver += lst_OnButtonMouseOver;
      lstRating2.OnButtonClick += lst_SelectedIndexChanged;
      lstCastDirector2.OnButtonMouseOver += lst_OnButtonMouseOver;
      lstCastDirector2.OnButtonClick += lst_SelectedIndexChanged;
      lstMovieInfo2.OnButtonMouseOver += lst_OnButtonMouseOver;
      lstMovieInfo2.OnButtonClick += lst_SelectedIndexChanged;
      // Under Mono the tooltip window outlives its closed owner.
      FormClosed += delegate { HideTooltip(); };
    }

    /// <summary>
    /// Only these controls are relabelled, so the fan-art label keeps its designer text.
    /// </summary>
    private void SetLanguage()
    {
      lblSelectCover.Text = AppConfig.L["MOVIE_SELECT_SELECT_COVER"];
      lblSelectMovieInfo.Text = AppConfig.L["MOVIE_SELECT_SELECT_MOVIEINFO"];
      lblSelectCastDirectors.Text = AppConfig.L["MOVIE_SELECT_SELECT_CASTDIRECTORS"];
      lblSelectRating.Text = AppConfig.L["MOVIE_SELECT_SELECT_RATING"];
      chkShowExactTitleMatchesOnly.Text = AppConfig.L["MOVIE_SELECT_SHOW_EXACT_TITLE_MATCHES"];

      btnOK.Text = AppConfig.L["OK"];
      btnCancel.Text = AppConfig.L["CANCEL"];
    }

    /// <summary>
    /// The empty event args serve only to recompute OK from the defaults just chosen.
    /// </summary>
    private void frmMovieSelect_Load(object sender, EventArgs e)
    {
      PopulateSearchResult(chkShowExactTitleMatchesOnly.Checked);
      SelectDefaultValues();
      lst_SelectedIndexChanged(this, new PaneItemEventArgs());
    }
    
    /// <summary>
    /// The rebuild clears every pane, so the user's earlier picks are lost when the filter changes.
    /// </summary>
    private void chkShowExactTitleMatchesOnly_CheckedChanged(object sender, EventArgs e)
    {
      PopulateSearchResult(chkShowExactTitleMatchesOnly.Checked);
      SelectDefaultValues();
      lst_SelectedIndexChanged(this, new PaneItemEventArgs());
    }

    /// <summary>
    /// The outer catch ends the whole pass on the first exception, keeping whatever was added
    /// before it.
    /// </summary>
    private void PopulateSearchResult(bool TitleMatch)
    {
      try
      {
        lstFanArt.Clear();
        lstCovers2.Clear();
        lstMovieInfo2.Clear();
        lstCastDirector2.Clear();
        lstRating2.Clear();
        // A pane left empty by an earlier pass was disabled; it may fill again now.
        lstCovers2.Enabled = lstMovieInfo2.Enabled = lstCastDirector2.Enabled = lstRating2.Enabled = true;

        //FanArt
        foreach (FanArtCollectorSearchResult fasr in searchResultFanArt)
        {
          // Fan art is labelled "Title (Year)", e.g. "Alien (1979)". When filtering, only Title is
          // compared, not OriginalTitle.
          if (!TitleMatch || fasr.FanArtInfo.Title.Equals(movieTitle, StringComparison.CurrentCultureIgnoreCase))
          {  lstFanArt.AddItem(fasr.ImageThumb, fasr.FanArtInfo.Title + " (" + fasr.FanArtInfo.Year + ")", fasr.BackDrop); }
        }   
       
        

        foreach (MovieCollectorSearchResult result in searchResult)
        {
          if (!TitleMatch || result.MovieInfo.Title.Equals(movieTitle, StringComparison.CurrentCultureIgnoreCase) || result.MovieInfo.OriginalTitle.Equals(movieTitle, StringComparison.CurrentCultureIgnoreCase))
          {
            // first holds the key of this result's first cover tile ("" if it has none). It is
            // reset for every result and handed to the text panes so their items share a key with
            // the cover.
            string first = "";
            string tmpImageFile;

            #region Covers
            if (ProviderSelected(result.Provider, mpCovers))
            {
              // A front cover whose download failed has no temp files; its tile is skipped, so the
              // result's other tiles and the later results are still listed.
              if (result.MovieInfo.GUID != "" && File.Exists(Path.Combine(Path.GetTempPath(), "tmp_thumb_" + result.MovieInfo.GUID + ".jpg")))
              {
                tmpImageFile = Path.Combine(Path.GetTempPath(), "tmp_thumb_" + result.MovieInfo.GUID + ".jpg");
                Image imgThumb = Image.FromFile(tmpImageFile);
                imgCovers.Images.Add(imgThumb);
                Image temp = Image.FromFile(Path.Combine(Path.GetTempPath(), "tmp_" + result.MovieInfo.GUID + ".jpg"));
                int width = temp.Width;
                int height = temp.Height;
                temp.Dispose();
                // The newest imgCovers entry is this thumbnail. The tile's key is the GUID.
                lstCovers2.AddItem(imgCovers.Images[imgCovers.Images.Count - 1], result.MovieInfo, result.Provider, width, height, result.MovieInfo.GUID);
                if (first == "")
                {
                  first = result.MovieInfo.GUID;
                }
              }

              // Add covers
              if (result.MovieInfo.Covers != null)
                foreach (string url in result.MovieInfo.Covers)
                {
                  // Extra covers are keyed by the URL string's hash, e.g. hash -12345 gives
                  // tmp_thumb_-12345.jpg and key "-12345". The file must have been named with the
                  // same hash.
                  tmpImageFile = Path.Combine(Path.GetTempPath(), "tmp_thumb_" + url.GetHashCode() + ".jpg");
                  // A cover whose download failed has no temp files; it is skipped, so the
                  // result's other tiles and the later results are still listed.
                  if (!File.Exists(tmpImageFile))
                    continue;
                  Image imgThumb = Image.FromFile(tmpImageFile);
                  imgCovers.Images.Add(imgThumb);
                  Image temp = Image.FromFile(Path.Combine(Path.GetTempPath(), "tmp_" + url.GetHashCode() + ".jpg"));
                  int width = temp.Width;
                  int height = temp.Height;
                  temp.Dispose();
                  lstCovers2.AddItem(imgCovers.Images[imgCovers.Images.Count - 1], result.MovieInfo, result.Provider, width, height, url.GetHashCode().ToString());
                  if (first == "")
                  {
                    first = url.GetHashCode().ToString();
                  }
                }
            }
            #endregion
            #region MovieInfo
            // The item carries first, which links it to this result's cover tile for
            // Ctrl-selection.
            if (ProviderSelected(result.Provider, mpMovieInfo))
            {
              lstMovieInfo2.AddItem(result.Provider.Name, result.MovieInfo, first);
            }
            #endregion
            #region Rating
            if (ProviderSelected(result.Provider, mpRating))
            {                
              // Ratings are listed only when non-empty. The inner catch keeps a failure here from
              // skipping this result's cast and directors.
              try
              {
                if (result.MovieInfo.Rating.Length > 0)
                {
                  lstRating2.AddItem(result.Provider.Name, result.MovieInfo, first);
                }
              }
              catch (Exception) { }
            }
            #endregion
            #region CastDirector
            if (ProviderSelected(result.Provider, mpCastDirector))
            {
              lstCastDirector2.AddItem(result.Provider.Name, result.MovieInfo, first);
            } 
            #endregion
          }
        }
      }
      catch (Exception){}
    }

    /// <summary>
    /// A pane with exactly one item has it chosen. A cover or text pane with none is disabled, and
    /// PopulateSearchResult re-enables it next pass. With two or more, nothing is chosen. Fan art
    /// is never disabled.
    /// </summary>
    private void SelectDefaultValues()
    {
      #region FanArt
      if (lstFanArt.GetItems().Count == 1)
        lstFanArt.SelectItem(0);
      #endregion

      #region Covers
      if (lstCovers2.GetItems().Count == 1)
      {
        lstCovers2.SelectItem(0);
      }
      else if (lstCovers2.GetItems().Count == 0)
      {
        lstCovers2.Enabled = false;
      }
      #endregion

      #region MovieInfo
      if (lstMovieInfo2.GetItems().Count == 1)
      {
        lstMovieInfo2.GetItems()[0].Checked = true;
      }
      else if (lstMovieInfo2.GetItems().Count == 0)
      {
        lstMovieInfo2.Enabled = false;
      }
      #endregion

      #region Rating
      if (lstRating2.GetItems().Count == 1)
      {
        lstRating2.GetItems()[0].Checked = true;
      }
      else if (lstRating2.GetItems().Count == 0)
      {
        lstRating2.Enabled = false;
      }
      #endregion

      #region CastDirector
      if (lstCastDirector2.GetItems().Count == 1)
      {
        lstCastDirector2.GetItems()[0].Checked = true;
      }
      else if (lstCastDirector2.GetItems().Count == 0)
      {
        lstCastDirector2.Enabled = false;
      } 
      #endregion
    }

    /// <summary>
    /// Linear, case-insensitive match on provider name only.
    /// </summary>
    private bool ProviderSelected(IMovieProviderExt mp, List<IMovieProviderExt> selected)
    {
      foreach (IMovieProviderExt p in selected)
      {
        if (string.Compare(mp.Name, p.Name, true) == 0)
         return true;
      }
      return false;
    }

    /// <summary>
    /// Runs for every pane click and after each rebuild. Afterwards OK is enabled exactly when some
    /// pane has a selection.
    /// </summary>
    private void lst_SelectedIndexChanged(object sender, PaneItemEventArgs e)
    {
      try
      {
        // check if <ctrl> key was pressed during selection
        // the next active listview should also select the same item
        if (ModifierKeys == Keys.Control)
        {
          // The clicked button's tag is the key passed to SelectItem in the other panes.
          ToggleButtonTagInfo newTag = e.ButtonClicked.Tag as ToggleButtonTagInfo;
          if (newTag != null)
          {
            // The cover pane is resynced only when the click came from elsewhere. Fan art is never
            // resynced.
            if (!(sender is CoverPane))
            {
              // Clearing first leaves at most the matching item selected in each pane.
              lstCovers2.ClearAllItems();
              lstCovers2.SelectItem(newTag);
              if (lstCovers2.GetSelectedItems().Count > 0)
                lstCovers2.EnsureVisible(lstCovers2.GetSelectedItems()[0]);
            }

            lstMovieInfo2.ClearAllItems();
            lstMovieInfo2.SelectItem(newTag);
            if (lstMovieInfo2.GetSelectedItems().Count > 0)
              lstMovieInfo2.EnsureVisible(lstMovieInfo2.GetSelectedItems()[0]);

            lstCastDirector2.ClearAllItems();
            lstCastDirector2.SelectItem(newTag);
            if (lstCastDirector2.GetSelectedItems().Count > 0)
              lstCastDirector2.EnsureVisible(lstCastDirector2.GetSelectedItems()[0]);

            lstRating2.ClearAllItems();
            lstRating2.SelectItem(newTag);
            if (lstRating2.GetSelectedItems().Count > 0)
              lstRating2.EnsureVisible(lstRating2.GetSelectedItems()[0]);
          }
        }

        if (lstMovieInfo2.GetSelectedItems().Count > 0 ||
            lstCastDirector2.GetSelectedItems().Count > 0 ||
            lstRating2.GetSelectedItems().Count > 0 ||
            lstCovers2.GetSelectedItems().Count > 0 ||
            lstFanArt.GetSelectedItems().Count > 0)
          btnOK.Enabled = true;
        else
          btnOK.Enabled = false;
      }
      catch (Exception){}
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
    }

    private void ShowTooltip2(ToggleButton tb, int x, int y)
    {
      ShowTooltip2(tb, x, y, false);
    }

    /// <summary>
    /// showCoverOriginalSize is passed on to the tooltip's background. Covers pass the configured
    /// setting; other panes pass false.
    /// </summary>
    private void ShowTooltip2(ToggleButton tb, int x, int y, bool showCoverOriginalSize)
    {
      try
      {
        if (toolTip == null)
        {
          toolTip = new CustomControls.CustomTooltip();
        }

        // only create new tooltip if we are dealing with a different item
        if (toolTip.Tag != tb)
        {
          toolTip.Tag = tb;
          ToggleButtonTagInfo ti = (ToggleButtonTagInfo)tb.Tag;
          if (ti != null)
          {
            toolTip.CreateBackground(ti.MovieInfo, showCoverOriginalSize, (string)tb.Image.Tag);
          }
        }

        // Placed 5 px right of and 20 px below the cursor's screen position on every hover event.
        toolTip.Left = Cursor.Position.X + 5;
        toolTip.Top = Cursor.Position.Y + 20;
        if (!toolTip.Visible) toolTip.Show(this);
      }
      catch (Exception){}
    }

    /// <summary>
    /// Nulling after Close makes the next hover create a new tooltip window.
    /// </summary>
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
      ShowTooltip2(sender as ToggleButton, e.X, e.Y);
    }

    /// <summary>
    /// Cover hovers honour the configured real-size option.
    /// </summary>
    private void lst2_OnButtonMouseOver(object sender, MouseEventArgs e)
    {
      ShowTooltip2(sender as ToggleButton, e.X, e.Y, AppConfig.Instance.Settings.showCoverRealSize);
    }
  }
}
