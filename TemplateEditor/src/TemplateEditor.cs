/*
 * Previews an image template built with the ImageDraw library and lets the user pick and drag its
 * elements with the mouse. NewTemplate or LoadTemplate fills the field `image`, which keeps the
 * template XML with its placeholders unexpanded. RenderImage expands those placeholders with the
 * sample movie or album data into a separate copy, records each element's size, and shows the
 * rendered output as the stretched background, optionally with labelled element boxes. Mouse down
 * hit-tests in template pixels through scaleX and scaleY, mouse move draws the dragged outline on
 * screen, and mouse up scales the result back so DragComplete can move the matching element by
 * name and re-render. Toolbox events and dropped files or URLs feed the same render, dirty and
 * toolbox-refresh path.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;
using WeifenLuo.WinFormsUI.Docking;
using GardeTia.Common;
using Neodynamic.SDK;
using ColorDepth = Neodynamic.SDK.ColorDepth;

namespace GardeTia.Template
{
    public partial class TemplateEditor : DockContent
    {
        /// <summary>
        /// PatBlt paints a rectangle on a device context with its selected brush, combined with the
        /// existing pixels according to a raster-op code such as the constants below.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern bool PatBlt(IntPtr hdc, int nXLeft, int nYLeft, 
            int nWidth, int nHeight, uint dwRop);

        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

        [DllImport("gdi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        public static extern IntPtr CreateSolidBrush(int crColor);

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        
        /// <summary>
        /// PATINVERT XORs the brush with the screen. Drawing the same shape twice restores the
        /// original pixels.
        /// </summary>
        public const uint PATINVERT = 0x005A0049;
        /// <summary>
        /// BLACKNESS fills with black whatever the brush is, and PATCOPY paints the brush
        /// unchanged; both are raster-op codes for PatBlt.
        /// </summary>
        public const uint BLACKNESS = 0x00000042;
        public const uint PATCOPY   = 0x00F00021;

        /// <summary>
        /// SetToolbox wires this field's events, and assigning the field directly leaves them
        /// unsubscribed; every use in this class checks it for null.
        /// </summary>
        public Toolbox Toolbox = null;
        /// <summary>
        /// Null until NewTemplate or LoadTemplate succeeds; while it is null, TemplateWidth and
        /// TemplateHeight report -1.
        /// </summary>
        private ImageDraw image = null;
        /// <summary>
        /// When set by a click this is an element of the rendered copy rather than of image, so
        /// DragComplete finds its counterpart in image by Name.
        /// </summary>
        private Element prevSelectedElement = null;
        /// <summary>
        /// Raised on every MakeDirty call with the new flag, even when the flag does not change.
        /// </summary>
        public event EventHandler <DirtyEventArgs> DocumentDirty;
		private bool isDirty = false;

        /// <summary>
        /// MouseDown sets this to 1 on a hit, and MouseUp does nothing while it is still 0.
        /// </summary>
        private int nElementHit;
        private Cursor OldCur;
        /// <summary>
        /// rcDrag is the dragged rectangle in control pixels.
        /// </summary>
        private Rectangle rcDrag;
        /// <summary>
        /// nDragging is 1 while a left-button drag of an element is in progress. MouseUp resets it.
        /// </summary>
        private int nDragging;
        /// <summary>
        /// Last mouse position in control pixels; MouseMove moves rcDrag by the difference between
        /// it and the current position.
        /// </summary>
        private Point ptOld;
        private Point ptNew;
        /// <summary>
        /// Thickness in pixels of the outline ring that DrawDragRect builds from each rectangle.
        /// </summary>
        private int nBorderSize;
        /// <summary>
        /// rcOld is the outline drawn by the previous DrawDragRect call, and rcNew is the current
        /// dragged rectangle in control pixels.
        /// </summary>
        private Rectangle rcOld;
        private Rectangle rcNew;
        private Region rgnDiffCombined;
        private Region rgnDiffOld;
        private Region rgnDiffNew;
        private Region rgnTmpDeflated;
        private Region rgnTmpPreDefalted;
        private Rectangle rcTmp;
        /// <summary>
        /// Element rectangle at mouse down, restored by MouseUp if the dragged rectangle has no
        /// area.
        /// </summary>
        private Rectangle rcOriginal;
        /// <summary>
        /// Compared with rcNew at mouse up: the element is moved only when they differ.
        /// </summary>
        private Rectangle rcBegin;
        /// <summary>
        /// Drop position in template pixels, from which DragComplete reads only X and Y.
        /// </summary>
        private Rectangle rReal;

        private string model = string.Empty;
        /// <summary>
        /// mi and ai hold sample values that RenderImage substitutes into movie and music
        /// templates, so the preview shows filled-in text.
        /// </summary>
        private MovieInfo mi = new MovieInfo();
        private AlbumInfo ai = new AlbumInfo();
        private Template tpl = new Template();
        /// <summary>
        /// Drawn on top of the preview only; it is never added to image, so it is not saved with
        /// the template.
        /// </summary>
        private string overlayFileName = string.Empty;
        private bool showElementInfo = true;
        /// <summary>
        /// Expanded XML from the last render; it stays empty until RenderImage gets that far, and
        /// MouseDown ignores clicks until then.
        /// </summary>
        private string xmlImage = string.Empty;
        /// <summary>
        /// Maps element name to its Size in template pixels, refreshed on each render. Elements
        /// sharing a name share one entry.
        /// </summary>
        private Hashtable elementSizes = new Hashtable();
        /// <summary>
        /// Template pixels per control pixel on each axis; both stay 1 until a template exists.
        /// </summary>
        private float scaleX=1;
        private float scaleY=1;

        private Color ELEMENT_COLOR_SELECTED = Color.Yellow;
        private Color ELEMENT_COLOR = Color.FromArgb(198, 217, 240);

        public TemplateEditor()
        {
            InitializeComponent();

            // The license is set before any ImageDraw instance renders.
            ImageDraw.LicenseOwner = "Alex Sample-Developer License";
            ImageDraw.LicenseKey = "YOUR-LICENSE-KEY";

            // Sample movie metadata, used only when the template type is Movie.
            mi.Actors.Add("Russell Crowe");
            mi.Actors.Add("Christian Bale");
            mi.Actors.Add("Logan Lerman");
            mi.Actors.Add("Dallas Roberts");
            mi.Actors.Add("Ben Foster");
            mi.Title = "3:10 to Yuma";
            mi.OriginalTitle = "3:10 to Yuma";
            mi.Plot = "A small-time rancher agrees to hold a captured outlaw who's awaiting a train to go to court in Yuma. A battle of wills ensues as the outlaw tries to psych out the rancher.";
            mi.Countries.Add("USA");
            mi.Year = "2007";
            mi.Runtime = "122";
            mi.Rating = "10.0";
            mi.Genres.Add("Action");
            mi.Genres.Add("Crime");
            mi.Genres.Add("Western");
            mi.Genres.Add("Drama");
            // The application folder stands in for the title's directory in both samples.
            mi.TitleDirectory = AppDomain.CurrentDomain.BaseDirectory;
            mi.MediaFormats = "BLURAY";
            mi.SoundFormats = "DD71";
            mi.Resolutions = "1080P";

            // Sample album with two tracks, used only when the template type is Music.
            ai.Artist = "Pink Floyd";
            ai.Label = "EMI";
            ai.Rating = "10.0";
            ai.Title = "Delicate Sound of Thunder";
            ai.Year = "1988";
            ai.TitleDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Track track = new Track();
            track.Title = "Shine On You Crazy Diamond";
            ai.Tracks.Add(track);
            track = new Track();
            track.Title = "Learning To Fly";
            ai.Tracks.Add(track);

            // Empty drag state, so the hand-cursor test in MouseMove matches nothing before the
            // first hit.
            nElementHit = 0;
            nBorderSize=1;
            rgnDiffCombined=new Region();
            rgnDiffOld=new Region();
            rcTmp=new Rectangle(0,0,0,0);
            rcOriginal = new Rectangle(0,0,0,0);

            ptOld.X = 0;
            ptOld.Y = 0;
            rcDrag = rcOld = new Rectangle(0,0,0,0);
            OldCur = Cursors.Default;
        }

        /// <summary>
        /// Moves the element of image whose Name matches prevSelectedElement to rReal, then
        /// reselects it in the toolbox, re-renders and marks the document dirty. Only the first
        /// element with that name is considered.
        /// </summary>
        private void DragComplete()
        {
            if (image == null)
                return;

            foreach (Element el in image.Elements)
            {
                if (el.Name.Equals(prevSelectedElement.Name))
                {
                    // An unchanged position causes no render and no dirty flag.
                    if ((el.X != rReal.X) || (el.Y != rReal.Y))
                    {
                        el.X = rReal.X;
						el.Y = rReal.Y;
                        // From here on the selection points at image's own instance instead of the
                        // rendered copy.
                        prevSelectedElement = el;
                        
                        if (Toolbox != null)
                            Toolbox.SelectElement(el.Name);
                        
                        RenderImage(this, new EventArgs());
                        MakeDirty();
                        break;
                    }
                }
            }
        }

        private void ChangeMouseCursor(object sender, ChangeMouseEventArgs e)
        {
            this.Cursor = e.Cursor;
        }

        #region Dirty
        private void Toolbox_MakeDirty(object sender, EventArgs e)
        {
            MakeDirty();
        }

        private void MakeDirty()
        {
            MakeDirty(true);
        }

        /// <summary>
        /// Stores the flag and tells DocumentDirty listeners, for example the host that shows the
        /// unsaved state.
        /// </summary>
        private void MakeDirty(bool dirty)
        {
            isDirty = dirty;
            if (DocumentDirty != null)
            {
                DocumentDirty(this, new DirtyEventArgs(isDirty));
            }
        }

        public string FileName
        {
            get
            {
                return(tpl.FileName);
            }
        }

        public bool IsDirty
        {
            get
            {
                return (isDirty);
            }
        }
        #endregion

        /// <summary>
        /// Creates the template file, a blank black canvas of the given size, renders it and saves
        /// it. Any exception is swallowed, so a failure leaves no sign apart from the missing
        /// template.
        /// </summary>
        public void NewTemplate(string FileName, int Width, int Height, TemplateType Type)
        {
            try
            {
                tpl.New(FileName, Type);
                image = new ImageDraw();
                image.Canvas.AutoSize = false;
                image.Canvas.Width = Width;
                image.Canvas.Height = Height;
                image.Canvas.Fill.BackgroundColor = Color.Black;
                image.ColorDepth = ColorDepth.Depth24;
                image.ImageFormat = ImageDrawFormat.PNG;
                RenderImage(this,new EventArgs());
                // SaveTemplate clears the flag, and MakeDirty then sets it again, so a new
                // template is reported dirty right after it is written.
                SaveTemplate();
                MakeDirty();

                if (Toolbox != null)
                    Toolbox.RefreshToolbox(image);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the template file, rebuilds image from its stored XML and renders it. Errors are
        /// shown in a message box and leave the previous image in place when the failure happens in
        /// tpl.Load.
        /// </summary>
        public void LoadTemplate(string FileName)
        {
            try
            {
                tpl.Load(FileName);
                image = new ImageDraw();
                image.LoadXmlTemplate(tpl.ImageDrawTemplateXml);
                RenderImage(this,new EventArgs());
                // A freshly loaded template counts as unchanged.
                MakeDirty(false);

                if (Toolbox != null)
                    Toolbox.RefreshToolbox(image);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error " + ex.Message);
            }
        }

        /// <summary>
        /// Stores image's XML, which still holds the placeholders, because expansion happens only
        /// on the copy built in RenderImage.
        /// </summary>
        public void SaveTemplate()
        {
            try
            {
                tpl.ImageDrawTemplateXml = image.GetXmlTemplate();
                tpl.Save();
                MakeDirty(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error " + ex.Message);
            }
        }

        /// <summary>
        /// Has the EventHandler shape so Toolbox.RenderImage can call it directly. Exceptions are
        /// swallowed, so a failed render leaves the previous background in place.
        /// </summary>
        public void RenderImage(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // The canvas may have changed since the last render, so the scale factors are
                // recomputed first.
                CalculateScaling();

                xmlImage = image.GetXmlTemplate();
                // Templates of other types are rendered from the raw XML, without substitution.
                if (tpl.Type == TemplateType.Movie)
                {
                    xmlImage = tpl.ExpandEnvironmentVariables(xmlImage, mi);
                }
                else if (tpl.Type == TemplateType.Music)
                {
                    xmlImage = tpl.ExpandEnvironmentVariables(xmlImage, ai);
                }


                // Expanding into a separate ImageDraw keeps image free of sample values.
                ImageDraw id = new ImageDraw();
                id.LoadXmlTemplate(xmlImage);

                foreach (Element el in id.Elements)
                {
                    // The size ImageDraw reports after the element's actions is the box used for
                    // hit-testing and labels.
                    elementSizes[el.Name] = el.GetSizeAfterActions();
                }

                // The overlay is added after the sizes are recorded and is absent from xmlImage,
                // so clicks never hit it.
                if (overlayFileName != string.Empty)
                {
                    ImageElement overlay = new ImageElement();
                    overlay.Source = ImageSource.File;
                    overlay.SourceFile = overlayFileName;
                    id.Elements.Add(overlay);
                }

                // The output has the template's own resolution; the designer sets the layout to
                // Stretch, which scales it to the control.
                BackgroundImage = id.GetOutputImage();

                if (showElementInfo)
                    DrawElementInfo();

            }
            catch(Exception)
            {
            }

            // Reached even after a failed render because the exception is swallowed above.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Draws on a copy of the background so the labels become part of the displayed bitmap. It
        /// walks image's elements but takes their sizes from the expanded render, matched by name.
        /// </summary>
        private void DrawElementInfo()
        {
            Bitmap bmp = new Bitmap(this.BackgroundImage);
            Graphics g = Graphics.FromImage(bmp);
            foreach (Element el in image.Elements)
            {
                DrawElementInfo(g, el, (Size)elementSizes[el.Name], ELEMENT_COLOR);
            }
            g.Dispose();
            this.BackgroundImage = bmp;
            this.Invalidate();
        }

        /// <summary>
        /// Outlines the element's box and puts its name on a filled label at the box's top-left
        /// corner, all in template pixels on the full-size bitmap.
        /// </summary>
        private void DrawElementInfo(Graphics g, Element e, Size s, Color color)
        {
            Pen outline = new Pen(color);
            SolidBrush rectFill = new SolidBrush(color);
            Font symFont = new Font("Arial", 10);
            SolidBrush symBrush = new SolidBrush(Color.Black);

            g.DrawRectangle(outline, e.X, e.Y, s.Width, s.Height);
            SizeF sz = g.MeasureString(e.Name, symFont, new Point(0, 0), StringFormat.GenericDefault);
            g.FillRectangle(rectFill, e.X, e.Y, sz.Width, sz.Height);
            g.DrawString(e.Name, symFont, symBrush, (float)e.X, (float)e.Y);

            symBrush.Dispose();
            symFont.Dispose();
            outline.Dispose();
            rectFill.Dispose();
        }

        /// <summary>
        /// Subscribes to the toolbox's dirty, render, selection and removal events, so a toolbox
        /// edit re-renders and marks this document dirty.
        /// </summary>
        public void SetToolbox(Toolbox toolbox)
        {
            Toolbox = toolbox;
            Toolbox.MakeDirty+=new EventHandler(Toolbox_MakeDirty);
            Toolbox.RenderImage+=new EventHandler(RenderImage);
            Toolbox.ElementSelected+=new ElementSelectedEvent(Toolbox_ElementSelected);
            Toolbox.ElementRemoved+=new ElementRemovedEvent(Toolbox_ElementRemoved);
        }

        private void Toolbox_ElementRemoved(object sender, ElementEventArgs e)
        {
            // Forgets the selection so a later selection does not redraw a removed element by
            // name.
            prevSelectedElement = null;
        }

        private void Toolbox_ElementSelected(object sender, ElementEventArgs e)
        {
            if (!showElementInfo) return;
            // Reselecting the element already highlighted changes nothing.
            if ((prevSelectedElement != null) && (e.Element != null) && (e.Element.Name == prevSelectedElement.Name)) return;

            Bitmap bmp = new Bitmap(this.BackgroundImage);
            Graphics g = Graphics.FromImage(bmp);
            
            // The previous selection is redrawn in the normal colour before the new one is drawn
            // in yellow.
            if (prevSelectedElement != null)
            {
                DrawElementInfo(g, prevSelectedElement, (Size)elementSizes[prevSelectedElement.Name], ELEMENT_COLOR);
            }
            
            if (e.Element != null)
            {
                DrawElementInfo(g, e.Element, (Size)elementSizes[e.Element.Name], ELEMENT_COLOR_SELECTED);
            }
            g.Dispose();
            // A null element clears the selection, so the next selection does not repaint any
            // earlier box.
            prevSelectedElement = e.Element;

            this.BackgroundImage = bmp;
            this.Invalidate();
        }

        /// <summary>
        /// Returns the first element of image with that exact name, or null.
        /// </summary>
        private Element GetElement(string Name)
        {
            foreach (Element e in image.Elements)
            {
                if (e.Name.Equals(Name))
                {
                    return(e);
                }
            }

            return(null);
        }

        private void mnuViewToolbox_Click(object sender, EventArgs e)
        {
            if (this.Toolbox != null)
                this.Toolbox.Show();
        }

        /// <summary>
        /// Write-only; the value goes straight to the template object.
        /// </summary>
        public string NoCoverFileName
        {
            set
            {
                tpl.NoCoverFileName = value;
            }
        }

        /// <summary>
        /// Takes effect on the next RenderImage.
        /// </summary>
        public string OverlayFileName
        {
            set
            {
                overlayFileName = value;
            }
            get
            {
                return (overlayFileName);
            }
        }

        /// <summary>
        /// Affects the next render and the next selection; the current background keeps any labels
        /// already drawn.
        /// </summary>
        public bool ShowElementInfo
        {
            set
            {
                showElementInfo = value;
            }
            get
            {
                return (showElementInfo);
            }
        }

        /// <summary>
        /// The -1 sentinel lets CalculateScaling skip scaling until a canvas exists.
        /// </summary>
        public int TemplateWidth
        {
            get
            {
                if (image == null)
                    return (-1);
                return (image.Canvas.Width);
            }
        }

        public int TemplateHeight
        {
            get
            {
                if (image == null)
                    return (-1);
                return (image.Canvas.Height);
            }
        }

        /// <summary>
        /// Turns a dropped URL or files into image elements that point into the template folder,
        /// then re-renders, marks dirty and refreshes the toolbox.
        /// </summary>
        private void TemplateEditor_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
            {
                string url = System.Convert.ToString(e.Data.GetData(DataFormats.StringFormat));

                if (!String.IsNullOrEmpty(url))
                {
                    if (url.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase))
                    {
                        WebClient wc = new WebClient();
                        Stream s = wc.OpenRead(url);

                        Image img = Image.FromStream(s);
                        // The picture is stored in the template folder under the file name at the
                        // end of the URL.
                        img.Save(Path.Combine(tpl.Path, Path.GetFileName(url)));
                        img.Dispose();
                        s.Close();

                        ImageElement imel = new ImageElement();
                        imel.Source = ImageSource.File;
                        // %PATH% stands for the template folder, so the element keeps working if
                        // the folder moves.
                        imel.SourceFile = "%PATH%\\" + Path.GetFileName(url);
                        image.Elements.Add(imel);
                    }
                }
                else
                {
                    foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop))
                    {
                        ImageElement imel = new ImageElement();
                        imel.Source = ImageSource.File;

                        // A file outside the template folder is copied in, overwriting any file of
                        // the same name. A file inside keeps its relative path, so with tpl.Path
                        // C:\T the file C:\T\img\a.png becomes %PATH%\img\a.png.
                        if (!file.StartsWith(tpl.Path, StringComparison.CurrentCultureIgnoreCase))
                        {
                            File.Copy(file, Path.Combine(tpl.Path, Path.GetFileName(file)), true);
                            imel.SourceFile = "%PATH%\\" + Path.GetFileName(file);
                        }
                        else
                        {
                            imel.SourceFile = file.Replace(tpl.Path, "%PATH%");
                        }
                        image.Elements.Add(imel);
                    }
                }
            }
            else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    ImageElement imel = new ImageElement();
                    imel.Source = ImageSource.File;

                    if (!file.StartsWith(tpl.Path, StringComparison.CurrentCultureIgnoreCase))
                    {
                        File.Copy(file, Path.Combine(tpl.Path, Path.GetFileName(file)), true);
                        imel.SourceFile = "%PATH%\\" + Path.GetFileName(file);
                    }
                    else
                    {
                        imel.SourceFile = file.Replace(tpl.Path, "%PATH%");
                    }
                    image.Elements.Add(imel);
                }
            }
            // Runs after either branch, even when nothing was added.
            RenderImage(this, new EventArgs());
            MakeDirty();
            if (Toolbox != null)
                Toolbox.RefreshToolbox(image);
        }

        private void TemplateEditor_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
            {
                string url = System.Convert.ToString(e.Data.GetData(DataFormats.StringFormat));

                // With Link allowed the drop is accepted without looking at the data.
                e.Effect = DragDropEffects.Copy | DragDropEffects.Link;
            }
            else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // A plain copy drag is accepted only for exactly one file; two or more files
                    // show the no-drop cursor.
                    if (((string[])e.Data.GetData(DataFormats.FileDrop)).Length == 1)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void TemplateEditor_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// Left click hit-tests the rendered elements in template pixels, highlights the one hit,
        /// selects it in the toolbox and starts a drag.
        /// </summary>
        private void TemplateEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (xmlImage == string.Empty) 
                return;

            if (e.Button == MouseButtons.Left)
            {
                // Converts to template pixels: with a 800-pixel template in a 400-pixel control,
                // scaleX is 2 and a click at x=100 tests x=200.
                float mx = (float)(scaleX*(float)e.X);
                float my=(float)(scaleY*(float)e.Y);

                // Built from the expanded XML so positions and names match what is on screen.
                ImageDraw id = new ImageDraw();
                id.LoadXmlTemplate(xmlImage);

                // Scans from the end, so among overlapping elements the one later in the list is
                // picked.
                for (int i=id.Elements.Count-1; i>=0;i--)
                {
                    Size s = (Size)elementSizes[id.Elements[i].Name];

                    // The comparisons are strict, so a click exactly on a box edge is a miss.
                    if (((int)mx > id.Elements[i].X) && 
                        ((int)my > id.Elements[i].Y) &&
                        ((int)mx < (id.Elements[i].X+s.Width)) &&
                        ((int)my < (id.Elements[i].Y+s.Height)))
                    {
                        if (showElementInfo)
                        {
                            Bitmap bmp = new Bitmap(this.BackgroundImage);
                            Graphics g = Graphics.FromImage(bmp);
                            
                            if (prevSelectedElement != null)
                            {
                                DrawElementInfo(g, prevSelectedElement, (Size)elementSizes[prevSelectedElement.Name], ELEMENT_COLOR);
                            }
                            
                            DrawElementInfo(g, id.Elements[i], (Size)elementSizes[id.Elements[i].Name], ELEMENT_COLOR_SELECTED);
                            g.Dispose();

                            this.BackgroundImage = bmp;
                            this.Invalidate();
                        }
                        prevSelectedElement = id.Elements[i];

                        if (this.Toolbox != null)
                            this.Toolbox.SelectElement(id.Elements[i].Name);

                        nDragging = 1;
                        Rectangle tmp = new Rectangle(id.Elements[i].X, 
                                                      id.Elements[i].Y,
                                                      s.Width,
                                                      s.Height);
                        // Back to control pixels for the on-screen outline: X=200 with scaleX 2
                        // gives 100.
                        tmp.X = (int)((float)(tmp.X)/scaleX);
                        tmp.Y = (int)((float)(tmp.Y)/scaleY);
                        tmp.Width = (int)((float)(tmp.Width)/scaleX);
                        tmp.Height = (int)((float)(tmp.Height)/scaleY);
                        rcOriginal = rcBegin = rcOld = rcDrag = rcNew = tmp;
                        
                        // Both points start at the click, so the first MouseMove offsets from
                        // here.
                        ptNew = ptOld = new Point(e.X,e.Y);
                        nElementHit = 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a template-pixel point to control pixels by dividing by the scale factors.
        /// </summary>
        private Point ScalePoint(int x, int y)
        {
            Point tmp = new Point();
            tmp.X = (int)((float)(x)/scaleX);
            tmp.Y = (int)((float)(y)/scaleY);
            return (tmp);
        }
        
        private void TemplateEditor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.BackgroundImage == null) 
                return;

            Point pt = new Point(e.X,e.Y);

            // The hand cursor shows whenever the pointer is over the last drag rectangle,
            // including after the drag has ended.
            if (rcDrag.Contains(pt))
                Cursor = Cursors.Hand;
            else
                Cursor = OldCur;

            if ((e.Button == MouseButtons.Left) && (nDragging == 1))
            {
                ptNew = pt;
                int xMove = ptNew.X - ptOld.X;
                int yMove = ptNew.Y - ptOld.Y;
                // Moves by the change since the last event, for example from (50,40) to (53,38)
                // moves the rectangle by (3,-2).
                rcDrag.Offset(xMove,yMove);
                rcNew = rcDrag;
                DrawDragRect(e);
                ptOld = ptNew;
            }
        }

        private void TemplateEditor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (nElementHit == 0)
                return;

            nDragging = 0;
            // Repainting the background removes the outline drawn directly on the screen.
            Invalidate();

            // A drag rectangle without area falls back to the element's original rectangle.
            if ((rcDrag.Width <= 0) || (rcDrag.Height <= 0))
            {
                rcDrag = rcOriginal;
            }

            if (rcBegin != rcNew)
            {
                // Back to template pixels: rcDrag.X of 150 with scaleX 2 gives rReal.X of 300.
                rReal.X = (int)((float)(rcDrag.X)*scaleX);
                rReal.Y = (int)((float)(rcDrag.Y)*scaleY);
                rReal.Width = (int)((float)(rcDrag.Width)*scaleX);
                rReal.Height = (int)((float)(rcDrag.Height)*scaleY);

                DragComplete();
            }

            // Makes the next mouse up without movement compare equal and skip DragComplete.
            rcBegin=rcNew;
        }

        private void TemplateEditor_Resize(object sender, System.EventArgs e)
        {
            CalculateScaling();
            // Mono does not redraw a stretched background when the control shrinks.
            Invalidate();
        }

        /// <summary>
        /// Uses the control's full Width and Height. For a 600x400 template shown at 300x200, both
        /// factors are 2.
        /// </summary>
        private void CalculateScaling()
        {
            if ((TemplateWidth != -1) && (TemplateHeight) != -1)
            {
                scaleX = (float)(TemplateWidth)/(float)(this.Width);
                scaleY = (float)(TemplateHeight)/(float)(this.Height);
            }
        }

        /// <summary>
        /// Draws the drag outline straight onto the screen. The ring under the old rectangle and
        /// the ring under the new one are XOR-combined, so pixels they share cancel out; the bounds
        /// of that combined region are what has to be repainted before the new outline is drawn.
        /// </summary>
        private void DrawDragRect(MouseEventArgs e)
        {
            // CreateGraphics draws straight onto the screen, not into BackgroundImage, so the
            // outline disappears on the next repaint of that area.
            Graphics g= this.CreateGraphics();

            if (e.Button == MouseButtons.Left)
            {
                Point pt = new Point(e.X,e.Y);
                ptNew=pt;
                rcTmp = rcOld;
                // Each ring is the rectangle minus its inset by nBorderSize. For 10,10,50,30 the
                // inset is 11,11,48,28, and XOR leaves a one-pixel border.
                rgnTmpPreDefalted = new Region(new Rectangle(rcTmp.Left, rcTmp.Top, rcTmp.Width, rcTmp.Height));
                rcTmp.Inflate(-nBorderSize,-nBorderSize);
                rgnTmpDeflated= new Region(new Rectangle(rcTmp.Left, rcTmp.Top, rcTmp.Width, rcTmp.Height));
                rgnDiffOld=rgnTmpDeflated;
                rgnDiffOld.Xor(rgnTmpPreDefalted);

                RectangleF rcTmpF;
                rcTmpF=rgnDiffCombined.GetBounds(g);
                rcTmp.X=(int)rcTmpF.X;
                rcTmp.Y=(int)rcTmpF.Y;
                rcTmp.Width=(int)rcTmpF.Width;
                rcTmp.Height=(int)rcTmpF.Height;

                rcTmp=rcNew;
                rgnTmpPreDefalted=new Region(new Rectangle(rcTmp.Left, rcTmp.Top, rcTmp.Width, rcTmp.Height));
                rcTmp.Inflate(-nBorderSize,-nBorderSize);
                rgnTmpDeflated= new Region(new Rectangle(rcTmp.Left, rcTmp.Top, rcTmp.Width, rcTmp.Height));
                rgnDiffNew = rgnTmpDeflated;
                rgnDiffNew.Xor(rgnTmpPreDefalted);
                // rgnDiffNew and rgnDiffCombined refer to the same Region, so the Xor below
                // changes both.
                rgnDiffCombined=rgnDiffNew;
                rgnDiffCombined.Xor(rgnDiffOld);

                rcTmpF=rgnDiffCombined.GetBounds(g);
                rcTmp.X=(int)rcTmpF.X;
                rcTmp.Y=(int)rcTmpF.Y;
                rcTmp.Width=(int)rcTmpF.Width;
                rcTmp.Height=(int)rcTmpF.Height;

                // Repainting the bounds of the rings erases the previous outline; the new one is drawn over it.
                Invalidate(rcTmp);
                // Update paints the invalidated area at once, so the background is restored before
                // the new outline goes on top.
                Update();
                // Width-1 and Height-1 keep the outline inside rcNew, because DrawRectangle covers
                // one extra pixel on the right and bottom.
                g.DrawRectangle(Pens.Yellow, rcNew.X, rcNew.Y, rcNew.Width - 1, rcNew.Height - 1);

                // Remembers this outline so the next call erases it.
                rcOld=rcNew;

            }
            g.Dispose();
        }

        /// <summary>
        /// Packs the channels as 0x00BBGGRR for CreateSolidBrush, so RGB(255,0,0) is 255 and
        /// RGB(0,0,255) is 0xFF0000. Each channel is cut to a byte first, so 256 becomes 0.
        /// </summary>
        public int RGB(int r, int g, int b)
        {
            return (byte)r | ((byte)g<<8) | ((byte)b<<16);
        }
    }
}
