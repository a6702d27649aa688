using System.Windows.Forms;

namespace GardeTia
{
    partial class ucMovieInfoProviders : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ColumnHeader colName;
        private ColumnHeader colLanguage;
        private ColumnHeader colHomepage;
        private ColumnHeader colCover;
        private ColumnHeader colPlot;
        private ColumnHeader colRating;
        private ColumnHeader colCastDirector;
        public ListView lstProviders;
        private ColumnHeader colVersion;
        private ContextMenuStrip menu;
        private ToolStripMenuItem mnuVisitHomepage;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstProviders = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colLanguage = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colHomepage = new System.Windows.Forms.ColumnHeader();
            this.colCover = new System.Windows.Forms.ColumnHeader();
            this.colPlot = new System.Windows.Forms.ColumnHeader();
            this.colRating = new System.Windows.Forms.ColumnHeader();
            this.colCastDirector = new System.Windows.Forms.ColumnHeader();
            this.menu = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.mnuVisitHomepage = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstProviders
            // 
            this.lstProviders.CheckBoxes = true;
            this.lstProviders.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colLanguage,
            this.colVersion,
            this.colHomepage,
            this.colCover,
            this.colPlot,
            this.colRating,
            this.colCastDirector} );
            this.lstProviders.ContextMenuStrip = this.menu;
            this.lstProviders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstProviders.FullRowSelect = true;
            this.lstProviders.Location = new System.Drawing.Point( 0, 0 );
            this.lstProviders.MultiSelect = false;
            this.lstProviders.Name = "lstProviders";
            this.lstProviders.Size = new System.Drawing.Size( 443, 247 );
            this.lstProviders.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstProviders.TabIndex = 2;
            this.lstProviders.UseCompatibleStateImageBehavior = false;
            this.lstProviders.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 100;
            // 
            // colLanguage
            // 
            this.colLanguage.Text = "Language";
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 70;
            // 
            // colHomepage
            // 
            this.colHomepage.Text = "Homepage";
            this.colHomepage.Width = 140;
            // 
            // colCover
            // 
            this.colCover.Text = "Cover";
            this.colCover.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colCover.Width = 40;
            // 
            // colPlot
            // 
            this.colPlot.Text = "Plot";
            this.colPlot.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colPlot.Width = 40;
            // 
            // colRating
            // 
            this.colRating.Text = "Rating";
            this.colRating.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colRating.Width = 50;
            // 
            // colCastDirector
            // 
            this.colCastDirector.Text = "Cast";
            this.colCastDirector.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colCastDirector.Width = 50;
            // 
            // menu
            // 
            this.menu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mnuVisitHomepage} );
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size( 159, 48 );
            this.menu.Opening += new System.ComponentModel.CancelEventHandler( this.menu_Opening );
            // 
            // mnuVisitHomepage
            // 
            this.mnuVisitHomepage.Name = "mnuVisitHomepage";
            this.mnuVisitHomepage.Size = new System.Drawing.Size( 158, 22 );
            this.mnuVisitHomepage.Text = "Visit Homepage";
            this.mnuVisitHomepage.Click += new System.EventHandler( this.mnuVisitHomepage_Click );
            // 
            // ucMovieInfoProviders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.lstProviders );
            this.Name = "ucMovieInfoProviders";
            this.Size = new System.Drawing.Size( 443, 247 );
            this.menu.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion
    }
}
