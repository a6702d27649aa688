/*
 * Each test gets a new, shown Editor and Toolbox pair with a fresh 1280x720 movie template in a
 * unique temp folder. Dispose closes both and deletes the folder. While PerformClick blocks on a
 * modal add dialog, a WinForms timer polling the open forms answers it. The Editor subclass
 * reaches the protected mouse and drop handlers. Results are read back through the Toolbox lists,
 * the editor's dirty flag and background image, or by loading the saved XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GardeTia.Template;
using Neodynamic.SDK;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace GardeTia.Tests
{
    /// <summary>
    /// The template editor's jobs, driven through TemplateEditor's and Toolbox's own handlers (buttons, the add dialogs,
    /// mouse and drop events) on shown forms.
    /// </summary>
    public class TemplateEditorTests : IDisposable
    {
        /// <summary>
        /// The subclass only makes the protected OnMouse and OnDragDrop handlers callable from the
        /// tests.
        /// </summary>
        private class Editor : TemplateEditor
        {
            public void Mouse(int x, int y, int toX, int toY)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                // When start and end are equal no move is sent, so the sequence is a plain click
                // rather than a drag.
                if (toX != x || toY != y)
                    OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, toX, toY, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
            }

            public void Drop(string file)
            {
                // The drop carries the one path in FileDrop format, the format a file dragged onto
                // the window uses.
                DataObject data = new DataObject(DataFormats.FileDrop, new string[] { file });
                OnDragDrop(new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so these initializers give every test its own
        /// folder and forms.
        /// </summary>
        private string dir = Path.Combine(Path.GetTempPath(), "tpleditor_" + Guid.NewGuid().ToString("N"));
        private Editor editor = new Editor();
        private Toolbox toolbox = new Toolbox();

        public TemplateEditorTests()
        {
            editor.SetToolbox(toolbox);
            editor.ClientSize = new Size(640, 360);
            editor.Show();
            toolbox.Show();
            // The template sits in a folder named Test, the name the saved file is later expected
            // to report.
            editor.NewTemplate(Path.Combine(dir, "Movie", "Test", "template.xml"), 1280, 720, TemplateType.Movie);
        }

        public void Dispose()
        {
            editor.Dispose();
            toolbox.Dispose();
            Directory.Delete(dir, true);
        }

        private Control Find(string name)
        {
            // The search covers all descendants. Index 0 throws if no control has the name.
            return toolbox.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks a Toolbox button; an add dialog that opens is answered with the given type.
        /// </summary>
        private void Click(string button, string type = null)
        {
            // PerformClick on an add button returns only when its modal dialog closes. A WinForms
            // timer still ticks inside that dialog's message loop, so every 50 ms it looks for a
            // visible type list, selects the requested type and sets DialogResult, which closes
            // the dialog. For buttons with no dialog the ticks find nothing, and the timer is
            // disposed after the click.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                frmTypeList dlg = Application.OpenForms.OfType<frmTypeList>().FirstOrDefault(f => f.Visible);
                if (dlg == null)
                    return;
                timer.Stop();
                ((ListView)dlg.Controls[0]).Items.Cast<ListViewItem>().First(i => i.Text == type).Selected = true;
                dlg.DialogResult = DialogResult.OK;
            };
            timer.Start();
            ((Button)Find(button)).PerformClick();
            timer.Dispose();
        }

        private string[] Listed(string list)
        {
            return ((ListView)Find(list)).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private Element Selected()
        {
            // The selected list item's Tag holds the element itself. Index 0 throws when nothing
            // is selected.
            return (Element)toolbox.Elements.SelectedItems[0].Tag;
        }

        [Fact]
        public void NewTemplateWithElementsIsSavedAndOpensAgain()
        {
            string png = Path.Combine(dir, "cover.png");
            using (Bitmap bmp = new Bitmap(40, 60))
                bmp.Save(png);

            // With no element yet, adding an action is not possible.
            Assert.False(Find("btnActionAdd").Enabled);
            Click("btnElementAdd", "TextElement");
            // The save after the first element clears the dirty flag, so the flag checked after
            // the drop comes from the dropped image alone.
            editor.SaveTemplate();
            editor.Drop(png);
            Assert.Equal(2, Listed("Elements").Length);
            Assert.True(editor.IsDirty);

            editor.SaveTemplate();
            Assert.False(editor.IsDirty);
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(editor.FileName);
            Assert.Equal("Test", tpl.Name);
            Assert.Equal(1280, tpl.Width);
            // The image path is stored as the %PATH% placeholder followed by the file name, not as
            // the full temp path.
            Assert.Contains("SourceFile=\"%PATH%\\cover.png\"", tpl.ImageDrawTemplateXml);

            string[] names = Listed("Elements");
            editor.LoadTemplate(editor.FileName);
            Assert.Equal(names, Listed("Elements"));
            // After a reload the second column keeps each element's type in its original order.
            Assert.Equal(new string[] { "TextElement", "ImageElement" }, toolbox.Elements.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            // Loading selects the first element, and the property grid shows that same object.
            Assert.Same(toolbox.Elements.Items[0].Tag, ((PropertyGrid)Find("props")).SelectedObject);

            // A file that is no template is told of.
            Form box = null;
            Timer timer = new Timer { Interval = 50 };
            // Any modal form counts as the message box here and is closed with OK.
            timer.Tick += delegate { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal); if (box != null) { timer.Stop(); box.DialogResult = DialogResult.OK; } };
            timer.Start();
            editor.LoadTemplate(png);
            timer.Dispose();
            Assert.NotNull(box);
        }

        [Fact]
        public void ElementsAndActionsAreAddedRemovedAndReordered()
        {
            Click("btnElementAdd", "ImageElement");
            Click("btnElementAdd", "TextElement");
            string[] names = Listed("Elements");
            toolbox.SelectElement(names[1]);
            // The current background image is kept so that NotSame can show that moving the
            // element rendered a new image.
            Image shown = editor.BackgroundImage;
            Click("btnElementMoveUp");
            Assert.Equal(new string[] { names[1], names[0] }, Listed("Elements"));
            Assert.NotSame(shown, editor.BackgroundImage);

            ((TabControl)Find("tab")).SelectedIndex = 1;
            Click("btnActionAdd", "Resize");
            shown = editor.BackgroundImage;
            Click("btnActionAdd", "RoundCorners");
            Assert.NotSame(shown, editor.BackgroundImage);
            // Nothing is selected after an add, so Remove can't be pressed on no action.
            Assert.False(Find("btnActionRemove").Enabled);
            toolbox.lstActions.Items[0].Selected = true;
            Click("btnActionRemove");
            Assert.Equal(new string[] { "RoundCorners" }, Listed("lstActions"));

            toolbox.SelectElement(names[0]);
            Click("btnElementRemove");
            editor.SaveTemplate();
            ImageDraw image = new ImageDraw();
            GardeTia.Template.Template tpl = new GardeTia.Template.Template();
            tpl.Load(editor.FileName);
            image.LoadXmlTemplate(tpl.ImageDrawTemplateXml);
            // Reading the saved XML straight through the ImageDraw library shows that only one
            // element was kept, with only the RoundCorners action.
            Assert.Equal(names[1], image.Elements.Single().Name);
            Assert.IsType<RoundCorners>(image.Elements[0].Actions.Single());
        }

        [Fact]
        public void AClickLeavesTheElementAndDraggingMovesIt()
        {
            // The info overlay is turned off so that only the element itself is drawn and
            // hit-tested.
            editor.ShowElementInfo = false;
            Click("btnElementAdd", "TextElement");
            Selected().X = 101;
            Selected().Y = 61;
            editor.RenderImage(this, EventArgs.Empty);
            editor.SaveTemplate();

            // Converts template pixel (111,71), 10 px inside the element placed at (101,61), to
            // control coordinates. With integer division and a 640 wide control, 111 * 640 / 1280
            // = 55; with 360 high, 71 * 360 / 720 = 35.
            int atX = 111 * editor.Width / 1280, atY = 71 * editor.Height / 720;
            editor.Mouse(atX, atY, atX, atY);
            Assert.Equal(new Point(101, 61), new Point(Selected().X, Selected().Y));
            Assert.False(editor.IsDirty);

            // A drag of 50,30 control pixels is about 100,60 template pixels at half scale, so X
            // passes 180 (101 + 100) and Y passes 100 (61 + 60). The message shows the position
            // reached if it fails.
            editor.Mouse(atX, atY, atX + 50, atY + 30);
            Assert.True(Selected().X > 180 && Selected().Y > 100, Selected().X + "," + Selected().Y);
            Assert.True(editor.IsDirty);
        }
    }
}
