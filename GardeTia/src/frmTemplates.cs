/*
 * Runs a dockable window that shows a preview thumbnail for each supported video template and lets
 * the user apply the selected one. Both Load and Reload start one background worker. The worker
 * fills in a sample movie, loads each template, and re-renders its thumbnail when the thumbnail is
 * missing or older than template.xml. It then hands the image to the pane through AddTemplate,
 * which moves the call onto the UI thread. Selecting items in the pane turns the Apply button on
 * or off, and Apply raises ApplyTemplate with the first selected item's Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.ComponentModel;
using GardeTia.Common;
using WeifenLuo.WinFormsUI.Docking;

namespace GardeTia
{
    public partial class frmTemplates : DockContent
    {
        /// <summary>
        /// Shared by Load and Reload; its DoWork runs off the UI thread, so every pane update goes
        /// through AddTemplate.
        /// </summary>
        private BackgroundWorker bgPrepare = new BackgroundWorker();

        public frmTemplates()
        {
            InitializeComponent();

            // The handlers are attached once here, so every later RunWorkerAsync call reuses them.
            bgPrepare.DoWork += new DoWorkEventHandler( bgPrepare_DoWork );
            bgPrepare.RunWorkerCompleted += new RunWorkerCompletedEventHandler( bgPrepare_RunWorkerCompleted );
        }

        /// <summary>
        /// Replaces the designer's English captions with strings looked up in AppConfig.L.
        /// </summary>
        public void SetLanguage()
        {
            this.Text = AppConfig.L["MAIN_MENU_VIEW_TEMPLATES"];
            this.btnApply.Text = AppConfig.L["APPLY"];

        }
    
        private void frmTemplates_Load( object sender, EventArgs e )
        {
            // Listing starts as soon as the form loads, and the window stays responsive while
            // thumbnails render.
            bgPrepare.RunWorkerAsync();
        }

        /// <summary>
        /// Lists the templates again, for instance after another model was chosen.
        /// </summary>
        public void Reload()
        {
            // The pane is emptied and Apply is disabled together, because any selection disappears
            // with the items.
            templates.Clear();
            btnApply.Enabled = false;
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so a run
            // already in progress is left to continue instead of a second one being started.
            if ( !bgPrepare.IsBusy )
                bgPrepare.RunWorkerAsync();
        }

        private void bgPrepare_DoWork( object sender, DoWorkEventArgs e )
        {
            // The same sample movie feeds every thumbnail, so the previews differ only by
            // template.
            MovieInfo m = new MovieInfo();
            m.Title = "Test Title";
            m.OriginalTitle = "Test Original Title";
            m.Plot = "Some test description of this great movie";
            m.Rating = "8.0";
            m.Year = "2008";
            m.Genres.Add( "Action" );
            m.Genres.Add( "Adventure" );
            m.Runtime = "90";
            m.Actors.Add( "John Sample" );
            m.Directors.Add( "John Sample" );
            m.SoundFormats = "DD71";
            m.Resolutions = "1080P";
            m.MediaFormats = "BLURAY";

            // Each name is a folder under PathTemplatesMovie that holds template.xml and the
            // cached thumbTemplate.jpg.
            foreach ( string tpl in HelperEx.GetSupportedTemplateNames( ProviderType.Video ) )
            {
                // prepare thumb filename
                string thumbfile = Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tpl), "thumbTemplate.jpg");
                string templatefile = Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tpl), "template.xml");

                // get template
                GardeTia.Template.Template template = new GardeTia.Template.Template();
                template.NoCoverFileName = Path.Combine( AppConfig.Instance.PathIcons, "NoCover.png" );
                template.Load( Path.Combine(Path.Combine(AppConfig.Instance.PathTemplatesMovie, tpl), "template.xml") );

                // A missing thumbnail is always rendered; an existing one is checked against the
                // template's write time.
                if ( File.Exists( thumbfile ) )
                {
                    FileInfo fithumb = new FileInfo( thumbfile );
                    FileInfo fitemplate = new FileInfo( templatefile );

                    // Re-renders only when template.xml was written after the thumbnail: a
                    // template saved at 10:05 with a thumbnail from 10:00 gives Compare > 0 and a
                    // new render, while equal or older times reuse the file.
                    if ( DateTime.Compare( fitemplate.LastWriteTime, fithumb.LastWriteTime ) > 0 )
                    {
                        Helper.RenderBackgroundThumb( m, template, thumbfile, AppConfig.Instance.Settings.BackgroundQuality );
                    }
                }
                else
                    Helper.RenderBackgroundThumb( m, template, thumbfile, AppConfig.Instance.Settings.BackgroundQuality );

                // add to template pane
                Image thumb = Image.FromFile(thumbfile);
                AddTemplate(this.templates, thumb, tpl, template);
            }
        }
    

        /// <summary>
        /// Called from the worker thread, this re-invokes itself through Invoke on the pane's
        /// thread, which blocks the worker until the item is added; called on the UI thread, it
        /// adds the item directly.
        /// </summary>
        public static void AddTemplate( TemplatePane pane, Image img, string name, GardeTia.Template.Template tpl )
        {
            if ( pane.InvokeRequired )
            {
                AddTemplateDelegate del = new AddTemplateDelegate( AddTemplate );
                pane.Invoke( del, new object[] { pane, img, name, tpl } );
            }
            else
                pane.AddItem( img, name, tpl );
        }

        /// <summary>
        /// Its signature matches AddTemplate so that method can be passed to Invoke.
        /// </summary>
        private delegate void AddTemplateDelegate( TemplatePane pane, Image img, string name, GardeTia.Template.Template tpl );


        /// <summary>
        /// An exception thrown in DoWork arrives here as e.Error and is only logged; thumbnails
        /// added before the failure stay in the pane.
        /// </summary>
        private void bgPrepare_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // done
            if ( e.Error != null )
                Log.Write( "Error listing the templates (" + e.Error.Message + ")" );
        }

        private void btnApply_Click( object sender, EventArgs e )
        {
            // raise event
            if ( this.ApplyTemplate != null )
            {
                // Apply is enabled only while the pane has a selection (see
                // templates_OnButtonClick), so index 0 exists; its Tag is cast back to a Template.
                ApplyTemplate( (GardeTia.Template.Template)templates.GetSelectedItems()[0].Tag );
            }
        }

        /// <summary>
        /// Any other CloseReason, such as application exit, is not cancelled, so the form closes
        /// normally.
        /// </summary>
        private void frmTemplates_FormClosing( object sender, FormClosingEventArgs e )
        {
            // cancel closing the form if the user clicks the X button on the form, but rather just hide it. This should be done via the View menu.
            if ( e.CloseReason == CloseReason.UserClosing ) 
            {
                e.Cancel = true;

                Hide();
            }
        }

        private void templates_OnButtonClick( object sender, EventArgs e )
        {
            // Keeps Apply in step with the pane: with no selected items it is disabled, otherwise
            // enabled.
            if ( templates.GetSelectedItems().Count == 0 )
            {
                btnApply.Enabled = false;
                return;
            }

            btnApply.Enabled = true;
        }

        /// <summary>when a template is selected in the pane, or applied via button click</summary>
        public event TemplateEvent ApplyTemplate;
    }
}
