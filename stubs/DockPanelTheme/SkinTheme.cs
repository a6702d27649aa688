// Stand-in for a DockPanelSuite 3.1.1 theme package (DockPanelSuite.ThemeVS2005 and the like, not served): a small
// ThemeBase that draws tabs, captions and auto-hide tabs with the colours of a DockPanelSkin, since DockPanelSuite
// 3.1.1 shows no content without a theme.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>Theme drawn from the colours of the given skin (tabs and captions show each content's text).</summary>
    public class SkinTheme : ThemeBase
    {
        public SkinTheme(DockPanelSkin skin)
        {
            Skin = skin;
            Extender.DockPaneStripFactory = new DockPaneStripFactory();
            Extender.DockPaneCaptionFactory = new DockPaneCaptionFactory();
            Extender.AutoHideStripFactory = new AutoHideStripFactory();
            Extender.AutoHideWindowFactory = new AutoHideWindowFactory();
            Extender.DockWindowFactory = new DockWindowFactory();
            Extender.DockPaneSplitterControlFactory = new DockPaneSplitterControlFactory();
            Extender.WindowSplitterControlFactory = new WindowSplitterControlFactory();
            Extender.DockOutlineFactory = new DockOutlineFactory();
            Extender.DockIndicatorFactory = new DockIndicatorFactory();
            Extender.PaneIndicatorFactory = new PaneIndicatorFactory();
            Extender.PanelIndicatorFactory = new PanelIndicatorFactory();
        }

        internal static void Fill(Graphics g, Rectangle r, DockPanelGradient gradient)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(r, gradient.StartColor, gradient.EndColor, gradient.LinearGradientMode))
            {
                g.FillRectangle(brush, r);
            }
        }

        private class DockPaneStripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new SkinDockPaneStrip(pane);
            }
        }

        private class DockPaneCaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new SkinDockPaneCaption(pane);
            }
        }

        private class AutoHideStripFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new SkinAutoHideStrip(panel);
            }
        }

        private class AutoHideWindowFactory : DockPanelExtender.IAutoHideWindowFactory
        {
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new DockPanel.AutoHideWindowControl(panel);
            }
        }

        private class DockWindowFactory : DockPanelExtender.IDockWindowFactory
        {
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
            {
                return new SkinDockWindow(dockPanel, dockState);
            }
        }

        private class SkinDockWindow : DockWindow
        {
            public SkinDockWindow(DockPanel dockPanel, DockState dockState)
                : base(dockPanel, dockState)
            {
            }
        }

        private class DockPaneSplitterControlFactory : DockPanelExtender.IDockPaneSplitterControlFactory
        {
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
            {
                return new DockPane.SplitterControlBase(pane);
            }
        }

        private class WindowSplitterControlFactory : DockPanelExtender.IWindowSplitterControlFactory
        {
            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                Measures measures = host.DockPanel.Theme.Measures;
                return new SkinSplitter(host.IsDockWindow ? measures.SplitterSize : measures.AutoHideSplitterSize);
            }
        }

        /// <summary>The bar between a dock window and the document area, as wide as the theme's measure.</summary>
        private class SkinSplitter : SplitterBase
        {
            private readonly int size;

            public SkinSplitter(int size)
            {
                this.size = size;
            }

            protected override int SplitterSize
            {
                get { return size; }
            }
        }

        private class DockOutlineFactory : DockPanelExtender.IDockOutlineFactory
        {
            public DockOutlineBase CreateDockOutline()
            {
                return new SkinDockOutline();
            }
        }

        private class DockIndicatorFactory : DockPanelExtender.IDockIndicatorFactory
        {
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
            {
                return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
            }
        }

        private class PaneIndicatorFactory : DockPanelExtender.IPaneIndicatorFactory
        {
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            {
                return new SkinPaneIndicator();
            }
        }

        private class PanelIndicatorFactory : DockPanelExtender.IPanelIndicatorFactory
        {
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
            {
                return new SkinPanelIndicator(style);
            }
        }
    }
}
