namespace GardeTia
{
    partial class frmMusicCollector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnGet = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.imgListTemplate = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lstCovers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lstMusicInfo = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lstRating = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel = new System.Windows.Forms.TableLayoutPanel();
            this.lstTemplates = new GardeTia.TemplatePane();
            this.niceLine1 = new GardeTia.NiceLine();
            this.bgPrepare = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // btnGet
            // 
            this.btnGet.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnGet.Location = new System.Drawing.Point(224, 536);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(75, 23);
            this.btnGet.TabIndex = 1;
            this.btnGet.Text = "&Get";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(304, 536);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // imgListTemplate
            // 
            this.imgListTemplate.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgListTemplate.ImageSize = new System.Drawing.Size(140, 80);
            this.imgListTemplate.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 216);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Select a template to use";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(215, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Select the music albums you want to update";
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(97, 389);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Cover";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(233, 389);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Music Info";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(374, 389);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(38, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Rating";
            // 
            // lstCovers
            // 
            this.lstCovers.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstCovers.CheckBoxes = true;
            this.lstCovers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstCovers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstCovers.Location = new System.Drawing.Point(100, 405);
            this.lstCovers.MultiSelect = false;
            this.lstCovers.Name = "lstCovers";
            this.lstCovers.Size = new System.Drawing.Size(128, 112);
            this.lstCovers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstCovers.TabIndex = 13;
            this.lstCovers.UseCompatibleStateImageBehavior = false;
            this.lstCovers.View = System.Windows.Forms.View.Details;
            this.lstCovers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 119;
            // 
            // lstMusicInfo
            // 
            this.lstMusicInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstMusicInfo.CheckBoxes = true;
            this.lstMusicInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lstMusicInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstMusicInfo.Location = new System.Drawing.Point(236, 405);
            this.lstMusicInfo.MultiSelect = false;
            this.lstMusicInfo.Name = "lstMusicInfo";
            this.lstMusicInfo.Size = new System.Drawing.Size(128, 112);
            this.lstMusicInfo.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstMusicInfo.TabIndex = 14;
            this.lstMusicInfo.UseCompatibleStateImageBehavior = false;
            this.lstMusicInfo.View = System.Windows.Forms.View.Details;
            this.lstMusicInfo.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Name";
            this.columnHeader2.Width = 119;
            // 
            // lstRating
            // 
            this.lstRating.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lstRating.CheckBoxes = true;
            this.lstRating.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lstRating.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstRating.Location = new System.Drawing.Point(377, 405);
            this.lstRating.MultiSelect = false;
            this.lstRating.Name = "lstRating";
            this.lstRating.Size = new System.Drawing.Size(128, 112);
            this.lstRating.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstRating.TabIndex = 15;
            this.lstRating.UseCompatibleStateImageBehavior = false;
            this.lstRating.View = System.Windows.Forms.View.Details;
            this.lstRating.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstCovers_ItemChecked);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Name";
            this.columnHeader3.Width = 119;
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.AutoScroll = true;
            this.panel.BackColor = System.Drawing.Color.White;
            this.panel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.panel.ColumnCount = 1;
            this.panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panel.Location = new System.Drawing.Point(8, 24);
            this.panel.Name = "panel";
            this.panel.RowCount = 1;
            this.panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panel.Size = new System.Drawing.Size(584, 184);
            this.panel.TabIndex = 19;
            // 
            // lstTemplates
            // 
            this.lstTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTemplates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstTemplates.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstTemplates.Location = new System.Drawing.Point(8, 232);
            this.lstTemplates.Name = "lstTemplates";
            this.lstTemplates.Size = new System.Drawing.Size(584, 152);
            this.lstTemplates.TabIndex = 18;
            // 
            // niceLine1
            // 
            this.niceLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.niceLine1.Location = new System.Drawing.Point(0, 517);
            this.niceLine1.Name = "niceLine1";
            this.niceLine1.Size = new System.Drawing.Size(664, 15);
            this.niceLine1.TabIndex = 10;
            // 
            // frmMusicCollector
            // 
            this.AcceptButton = this.btnGet;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(603, 574);
            this.ControlBox = false;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.lstTemplates);
            this.Controls.Add(this.lstRating);
            this.Controls.Add(this.lstMusicInfo);
            this.Controls.Add(this.lstCovers);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.niceLine1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnGet);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 582);
            this.Name = "frmMusicCollector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Get Music Information";
            this.Load += new System.EventHandler(this.frmMusicCollector_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private NiceLine niceLine1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView lstCovers;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView lstMusicInfo;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView lstRating;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ImageList imgListTemplate;
        private TemplatePane lstTemplates;
        private System.Windows.Forms.TableLayoutPanel panel;
        private System.ComponentModel.BackgroundWorker bgPrepare;
        private GardeTia.Template.Template selectedTemplate;
    }
}
