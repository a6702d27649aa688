/*
 * Runs the update manager dialog. Three update panes share one spot, and the toolbar labels show
 * one at a time while marking the active label in LightSteelBlue. On load the movie pane is filled
 * from the configured providers, and the language pane from the .lng files. Checking for updates
 * loads the remote list and flags movie providers as new or updatable, and the checkbox filters
 * all three panes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GardeTia.Common;
using GardeTia.Localization;
using System.IO;

namespace GardeTia
{
    public partial class frmUpdate : Form
    {
        public frmUpdate()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized texts replace the designer's
            // defaults.
            SetLanguage();
        }

        private void SetLanguage()
        {
            this.Text = AppConfig.L["UPDATER_TITLE"];
            lblMovieProviders.Text = AppConfig.L["UPDATER_MOVIE_PROVIDERS"];
            lblTemplates.Text = AppConfig.L["UPDATER_TEMPLATES"];
            lblLanguages.Text = AppConfig.L["UPDATER_LANGUAGES"];
            btnCheckUpdates.Text = AppConfig.L["UPDATER_BUTTON"];
            chkUpdateOnly.Text = AppConfig.L["UPDATER_CHECKBOX"];
        }

        private void button_MouseEnter(object sender, EventArgs e)
        {
            // LightSteelBlue marks the selected label, so hover colouring only touches the other
            // labels and never overwrites the selection mark.
            if (((ToolStripLabel)sender).BackColor != Color.LightSteelBlue)
            {
                ((ToolStripLabel)sender).BackColor = Color.Lavender;
            }
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            if (((ToolStripLabel)sender).BackColor != Color.LightSteelBlue)
            {
                ((ToolStripLabel)sender).BackColor = Color.White;
            }
        }

        private void btnProvider_Click(object sender, EventArgs e)
        {
            upMovie.Visible = true;
            upTemplates.Visible = false;
            upLanguages.Visible = false;

            lblMovieProviders.BackColor = Color.LightSteelBlue;
            lblTemplates.BackColor = Color.White;
            lblLanguages.BackColor = Color.White;
        }

        private void btnTemplate_Click(object sender, EventArgs e)
        {
            upMovie.Visible = false;
            upTemplates.Visible = true;
            upLanguages.Visible = false;

            lblMovieProviders.BackColor = Color.White;
            lblTemplates.BackColor = Color.LightSteelBlue;
            lblLanguages.BackColor = Color.White;
        }

        private void btnLanguage_Click(object sender, EventArgs e)
        {
            upMovie.Visible = false;
            upTemplates.Visible = false;
            upLanguages.Visible = true;

            lblMovieProviders.BackColor = Color.White;
            lblTemplates.BackColor = Color.White;
            lblLanguages.BackColor = Color.LightSteelBlue;
        }

        private void frmUpdate_Load(object sender, EventArgs e)
        {
            foreach (IMovieProviderExt provider in AppConfig.Instance.Providers.movieProviders)
            {
                upMovie.AddMovieProvider(provider);
            }
            // For each language file, a flag image named after the language's short name is looked
            // up in the same folder. An empty path is passed when none exists.
            string flagPath = string.Empty;
            foreach (string f in Directory.GetFiles(AppConfig.Instance.PathLanguages, "*.lng"))
            {
                Language l = new Language();
                l.Load(f);
                flagPath = Path.Combine(AppConfig.Instance.PathLanguages, l.ShortName + ".png");
                if (!File.Exists(flagPath))
                {
                    flagPath = "";
                }

                upLanguages.AddLanguage(l, flagPath);
            }
        }

        /// <summary>
        /// Matches the interface by its simple name only, so any interface called IMovieProviderExt
        /// counts whatever its namespace. An item with no Tag gives false.
        /// </summary>
        private bool Implement_IMovieProviderExt(UpdatePaneItem outItem)
        {
            bool itf = false;
            if (outItem.Tag != null)
            {
                foreach (Type t in outItem.Tag.GetType().GetInterfaces())
                {
                    if (t.Name == "IMovieProviderExt")
                    {
                        itf = true;
                        break;
                    }
                }
            }

            return itf;
        }

        private void btnCheckUpdates_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // Fills Updater.UpdaterList, which the loop below reads.
            Updater.LoadUpdater();

            UpdatePaneItem result;
            foreach (UpdateItem objUpdate in Updater.UpdaterList.Item)
            {
                // Only movie provider and NPM entries are handled, and any other type in the list
                // is skipped.
                if (objUpdate.Type == UploadType.MovieProvider.ToString() || objUpdate.Type == UploadType.NPM.ToString())
                {
                    if (upMovie.ItemExists(objUpdate, out result))
                    {
                        if (Implement_IMovieProviderExt(result))
                        {

                            // The provider is updatable when CompareVersion of the installed
                            // version against the offered one returns a positive value.
                            upMovie.SetMovieProviderUpdatable(objUpdate, GardeTia.Common.Updater.CompareVersion(((IMovieProviderExt)result.Tag).Version, objUpdate.Version) > 0);
                        }
                    }
                    else
                    {
                        // An entry with no installed match is added as new and marked not
                        // updatable, because there is nothing local to update.
                        upMovie.AddNewMovieProvider(objUpdate);
                        upMovie.SetMovieProviderUpdatable(objUpdate, false);
                    }

                }
            }

            this.Cursor = Cursors.Default;
        }

        private void chkUpdateOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the filter to hidden panes as well, so switching tabs keeps the same view.
            if (chkUpdateOnly.Checked)
            {
                upMovie.DisplayUpdates();
                upLanguages.DisplayUpdates();
                upTemplates.DisplayUpdates();
            }
            else
            {
                upMovie.DisplayAll();
                upLanguages.DisplayAll();
                upTemplates.DisplayAll();
            }


        }
    }
}
