// Stand-in for a DockPanelSuite 3.1.1 theme package (not served): the tab strip, caption and auto-hide strip that
// SkinTheme hands to DockPanel, drawn with the skin's colours and each content's text.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>Tabs of a pane: documents on top, tool windows at the bottom. Tabs shrink so all of them fit.</summary>
    internal class SkinDockPaneStrip : DockPaneStripBase
    {
        private const int TextMargin = 6;

        public SkinDockPaneStrip(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = pane.DockPanel.Theme.Skin.DockPaneStripSkin.TextFont;
        }

        private DockPaneStripGradient Gradient
        {
            get
            {
                DockPaneStripSkin skin = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin;
                return Appearance == DockPane.AppearanceStyle.Document ? skin.DocumentGradient : skin.ToolWindowGradient;
            }
        }

        protected override int MeasureHeight()
        {
            return Font.Height + (Appearance == DockPane.AppearanceStyle.Document ? 8 : 6);
        }

        /// <summary>
        /// Tabs that do not fit are shrunk in proportion to the strip. For example, widths 100 and
        /// 60 with 120 pixels available become 100*120/160 = 75 and 60*120/160 = 45.
        /// DockPanelSuite's own document strips keep tab widths and let the user reach tabs beyond
        /// the edge through scrolling or a window list, which this stub lacks.
        /// </summary>
        private void LayoutTabs()
        {
            int total = 0;
            int[] widths = new int[Tabs.Count];
            for (int i = 0; i < Tabs.Count; i++)
            {
                widths[i] = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText, Font).Width + 2 * TextMargin;
                total += widths[i];
            }
            int available = ClientSize.Width - 4;
            bool document = Appearance == DockPane.AppearanceStyle.Document;
            int x = 2;
            for (int i = 0; i < Tabs.Count; i++)
            {
                int width = total > available ? widths[i] * available / total : widths[i];
                Tabs[i].Rectangle = document
                    ? new Rectangle(x, 2, width, ClientSize.Height - 2)
                    : new Rectangle(x, 0, width, ClientSize.Height - 2);
                x += width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DockPaneStripGradient gradient = Gradient;
            SkinTheme.Fill(e.Graphics, ClientRectangle, gradient.DockStripGradient);
            LayoutTabs();
            foreach (Tab tab in Tabs)
            {
                bool active = tab.Content == DockPane.ActiveContent;
                TabGradient tabGradient = active ? gradient.ActiveTabGradient : gradient.InactiveTabGradient;
                Rectangle r = tab.Rectangle.Value;
                SkinTheme.Fill(e.Graphics, r, tabGradient);
                if (active)
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, r, tabGradient.TextColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }

        protected override int HitTest(Point point)
        {
            LayoutTabs();
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (Tabs[i].Rectangle.Value.Contains(point))
                    return i;
            }
            return -1;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            LayoutTabs();
            return tab.Rectangle.Value;
        }

        /// <summary>Every tab is always shown, so there is nothing to scroll.</summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
            // This stub only repaints here, since every tab is already on screen. In
            // DockPanelSuite's own themes, this call brings a tab that lies beyond the strip's
            // edge back into view.
            Invalidate();
        }

        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            if (index >= 0 && index < Tabs.Count)
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
            return path;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }

    /// <summary>Caption of a tool window pane: the active content's text and a close button.</summary>
    internal class SkinDockPaneCaption : DockPaneCaptionBase
    {
        public SkinDockPaneCaption(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = pane.DockPanel.Theme.Skin.DockPaneStripSkin.TextFont;
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 6;
        }

        private Rectangle CloseBounds
        {
            get { return new Rectangle(ClientSize.Width - ClientSize.Height, 0, ClientSize.Height, ClientSize.Height); }
        }

        private bool CloseShown
        {
            get
            {
                IDockContent content = DockPane.ActiveContent;
                return content != null && content.DockHandler.CloseButton && content.DockHandler.CloseButtonVisible;
            }
        }

        /// <summary>
        /// This stub's caption draws only a close button. DockPanelSuite's own tool-window captions
        /// also offer an auto-hide (pin) button and an options button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DockPaneStripToolWindowGradient gradient = DockPane.DockPanel.Theme.Skin.DockPaneStripSkin.ToolWindowGradient;
            TabGradient captionGradient = DockPane.IsActivated ? gradient.ActiveCaptionGradient : gradient.InactiveCaptionGradient;
            SkinTheme.Fill(e.Graphics, ClientRectangle, captionGradient);
            Rectangle text = new Rectangle(4, 0, ClientSize.Width - 4 - (CloseShown ? ClientSize.Height : 0), ClientSize.Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, captionGradient.TextColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            if (CloseShown)
            {
                Rectangle r = CloseBounds;
                r.Inflate(-r.Height / 3, -r.Height / 3);
                using (Pen pen = new Pen(captionGradient.TextColor, 2))
                {
                    e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                    e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press on the close button must not start dragging the pane.
            if (e.Button == MouseButtons.Left && CloseShown && CloseBounds.Contains(e.Location))
                return;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CloseShown && CloseBounds.Contains(e.Location))
                DockPane.CloseActiveContent();
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }

    /// <summary>Tabs of auto-hidden panes along the edges of the dock panel.</summary>
    internal class SkinAutoHideStrip : AutoHideStripBase
    {
        private const int TextMargin = 6;
        private static readonly DockState[] States =
        {
            DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide
        };

        public SkinAutoHideStrip(DockPanel panel)
            : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = panel.Theme.Skin.AutoHideStripSkin.TextFont;
        }

        // The strip covers the whole dock panel and relies on its Region to let the dock windows show through.
        // Mono does not clip child windows to a Region, so the strip stays behind the dock windows (added to the
        // panel later), which leave its edges free.
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                Parent.ControlAdded += ParentControlAdded;
            SendToBack();
        }

        private void ParentControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control.Parent == Parent)
                SendToBack();
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 8;
        }

        private static bool IsVertical(DockState state)
        {
            return state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
        }

        private Dictionary<IDockContent, Rectangle> LayoutTabs()
        {
            Dictionary<IDockContent, Rectangle> bounds = new Dictionary<IDockContent, Rectangle>();
            foreach (DockState state in States)
            {
                Rectangle strip = GetTabStripRectangle(state);
                bool vertical = IsVertical(state);
                int pos = vertical ? strip.Top : strip.Left;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        int length = TextRenderer.MeasureText(tab.Content.DockHandler.TabText, Font).Width + 2 * TextMargin;
                        bounds[tab.Content] = vertical
                            ? new Rectangle(strip.Left, pos, strip.Width, length)
                            : new Rectangle(pos, strip.Top, length, strip.Height);
                        pos += length + 2;
                    }
                }
            }
            return bounds;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            AutoHideStripSkin skin = DockPanel.Theme.Skin.AutoHideStripSkin;
            foreach (DockState state in States)
                SkinTheme.Fill(e.Graphics, GetTabStripRectangle(state), skin.DockStripGradient);
            foreach (KeyValuePair<IDockContent, Rectangle> pair in LayoutTabs())
            {
                Rectangle r = pair.Value;
                SkinTheme.Fill(e.Graphics, r, skin.TabGradient);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                Rectangle text = r;
                GraphicsState state = e.Graphics.Save();
                if (IsVertical(pair.Key.DockHandler.DockState))
                {
                    // Text along a side tab is drawn turned a quarter clockwise.
                    e.Graphics.TranslateTransform(r.Right, r.Top);
                    e.Graphics.RotateTransform(90);
                    text = new Rectangle(0, 0, r.Height, r.Width);
                }
                TextRenderer.DrawText(e.Graphics, pair.Key.DockHandler.TabText, Font, text, skin.TabGradient.TextColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                e.Graphics.Restore(state);
            }
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (KeyValuePair<IDockContent, Rectangle> pair in LayoutTabs())
            {
                if (pair.Value.Contains(point))
                    return pair.Key;
            }
            return null;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            Rectangle r;
            return LayoutTabs().TryGetValue(tab.Content, out r) ? r : Rectangle.Empty;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }
}
