/*
 * A user control that lists the language files in the configured languages folder, one row each
 * with name, version, author and an optional flag icon. The constructor builds the layout,
 * localizes the label, loads each *.lng file into a Language and stores it on its row. It also
 * preselects the row whose short name matches the current setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GardeTia.Localization;

namespace GardeTia
{
    public class ucLanguage : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label lblSelect;
        private ImageList imageList;
        #region Destroyer
        /// <summary>
        /// The components container owns imageList, because imageList was created with
        /// this.components, so disposing the container releases the flag list with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// This field is public, so code outside the control can read the chosen row and get the
        /// loaded Language from its Tag.
        /// </summary>
        public ListView Languages;
        private ColumnHeader colName;
        private ColumnHeader colVersion;
        private ColumnHeader colAuthor;
        #region Component Designer generated code
        /// <summary>
        /// The image list is 16 by 11 pixels, so each flag PNG is shown at that size whatever its
        /// file dimensions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Languages = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblSelect = new System.Windows.Forms.Label();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colAuthor = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // Languages
            // 
            this.Languages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colVersion,
            this.colAuthor});
            this.Languages.FullRowSelect = true;
            this.Languages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Languages.HideSelection = false;
            this.Languages.Location = new System.Drawing.Point(16, 32);
            this.Languages.MultiSelect = false;
            this.Languages.Name = "Languages";
            this.Languages.Size = new System.Drawing.Size(368, 240);
            this.Languages.SmallImageList = this.imageList;
            this.Languages.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.Languages.TabIndex = 0;
            this.Languages.UseCompatibleStateImageBehavior = false;
            this.Languages.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 140;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 11);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblSelect
            // 
            this.lblSelect.AutoSize = true;
            this.lblSelect.Location = new System.Drawing.Point(16, 16);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(84, 13);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "Select language";
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 80;
            // 
            // colAuthor
            // 
            this.colAuthor.Text = "Author";
            this.colAuthor.Width = 120;
            // 
            // ucLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.Languages);
            this.Name = "ucLanguage";
            this.Size = new System.Drawing.Size(409, 290);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Constructor
        /// <summary>
        /// SetLanguage must follow InitializeComponent because it writes to lblSelect. One row is
        /// added per *.lng file, and the list sorts rows by text, so file order does not matter.
        /// </summary>
        public ucLanguage()
        {
            InitializeComponent();
            SetLanguage();
            ListViewItem lst;
            Language lng;
            // If the languages folder does not exist, GetFiles throws, and the exception leaves
            // the constructor. An empty folder just leaves the list blank.
            foreach (string strFile in System.IO.Directory.GetFiles(AppConfig.Instance.PathLanguages, "*.lng")) {
                lst = new ListViewItem();
                lng = new Language();
                lng.Load(strFile);
                // For example, Name "English" and ShortName "en" give "English (en)", and the
                // ascending sort orders rows by this text.
                lst.Text = lng.Name + " (" + lng.ShortName + ")";
                lst.SubItems.Add(lng.Version);
                lst.SubItems.Add(lng.Author);
                // The loaded Language rides on the row, so the selected item carries it without
                // another load.
                lst.Tag = lng;
                // The flag is optional, and rows without ShortName.png get no image. Each image is
                // appended just before use, so the last index is its own; the third flag found
                // gets index 2.
                if (File.Exists(Path.Combine(AppConfig.Instance.PathLanguages, lng.ShortName + ".png"))) {
                    this.imageList.Images.Add(Image.FromFile(Path.Combine(AppConfig.Instance.PathLanguages, lng.ShortName + ".png")));
                    lst.ImageIndex = this.imageList.Images.Count - 1;
                }
                // The match ignores case. HideSelection is false, so this preselection shows
                // before the list has focus.
                if (AppConfig.Instance.Settings.language.Equals(lng.ShortName, StringComparison.CurrentCultureIgnoreCase)) {
                    lst.Selected = true;
                }
                this.Languages.Items.Add(lst);
            }
        }
        #endregion
        #region Implementation
        private void SetLanguage()
        {
            // This replaces the designer's default label text with the entry from the current
            // language table.
            this.lblSelect.Text = AppConfig.L["OPTIONS_LANGUAGE_SELECT"];
        }
        #endregion
    }
}
