using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia.Template
{
    /// <summary>
    /// Lists the classes of the ImageDraw SDK that can be created from a base type (public, not abstract, with a
    /// parameterless constructor); each row's Tag is its Type. OK is enabled while a row is selected.
    /// </summary>
    public class frmTypeList : Form
    {
        protected ListView List = new ListView();
        private Button btnOK = new Button();

        public frmTypeList(Type baseType, string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 240);

            List.Location = new Point(8, 8);
            List.Size = new Size(244, 190);
            List.View = View.Details;
            List.Columns.Add("Type", 220);
            List.HeaderStyle = ColumnHeaderStyle.None;
            List.FullRowSelect = true;
            List.MultiSelect = false;
            List.HideSelection = false;
            List.Sorting = SortOrder.Ascending;
            foreach (Type type in baseType.Assembly.GetTypes())
            {
                if (type.IsPublic && !type.IsAbstract && type.IsSubclassOf(baseType) && type.GetConstructor(Type.EmptyTypes) != null)
                    List.Items.Add(new ListViewItem(type.Name) { Tag = type });
            }
            List.SelectedIndexChanged += delegate { btnOK.Enabled = List.SelectedItems.Count > 0; };
            List.DoubleClick += delegate { if (btnOK.Enabled) btnOK.PerformClick(); };

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(96, 208);
            btnOK.Enabled = false;
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(177, 208) };
            Controls.Add(List);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
