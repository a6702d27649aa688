/*
 * Draws a two-state toggle button as a checkbox in button appearance, with custom painting.
 * Checked shows a stronger blue gradient and border, hover shows a lighter one, and otherwise the
 * background is cleared. Mouse enter and leave set the hover flag and force a repaint, and any
 * Image is drawn centred on top of whichever background was chosen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GardeTia {
	public class ToggleButton : CheckBox {
		/// <summary>
		/// Hover flag read by OnPaint, which uses it only while the button is unchecked.
		/// </summary>
		private bool _hover=false;
        public ToggleButton(){
            Appearance=Appearance.Button;
        }
        /// <summary>
        /// base.OnPaint is not called, so this method does all of the drawing, and Checked takes
        /// precedence over hover.
        /// </summary>
        protected override void OnPaint (PaintEventArgs pevent) {

        	if(Checked){
                    using(LinearGradientBrush br=new LinearGradientBrush(this.ClientRectangle,Color.FromArgb( 223,236,250),Color.FromArgb(178,214,252),LinearGradientMode.Vertical)){
                        pevent.Graphics.FillRectangle(br,this.ClientRectangle);
                    }
                    using(Pen p=new Pen(Color.FromArgb( 97,175,254))){
          				// The width and height are reduced by one because DrawRectangle also
          				// covers the right and bottom edge pixels, which would otherwise fall
          				// outside the client area.
          				Rectangle rect=new Rectangle(0,0,this.ClientRectangle.Width-1,this.ClientRectangle.Height-1);
                    	pevent.Graphics.DrawRectangle(p,rect);
                    }            	
			} else if(_hover)
			{
                using(LinearGradientBrush brush=new LinearGradientBrush(this.ClientRectangle,Color.FromArgb( 238,245,253),Color.FromArgb(208,229,251),LinearGradientMode.Vertical))
                {
                        pevent.Graphics.FillRectangle(brush,this.ClientRectangle);
                }
                using(Pen pen=new Pen(Color.FromArgb( 170,212,252))){
      				Rectangle rect=new Rectangle(0,0,this.ClientRectangle.Width-1,this.ClientRectangle.Height-1);
                	pevent.Graphics.DrawRectangle(pen,rect);
                }            	
                
            }else{
            	pevent.Graphics.Clear(BackColor);
            	
            }
	      	
              if(this.Image!=null){
                {
        			// The image is centred at its natural size, so a 40-pixel-wide client and a
        			// 16-pixel image give x=12. An oversized image gets a negative offset and is
        			// clipped equally on both sides.
        			int x=(this.ClientRectangle.Width-this.Image.Width)/2;
        			int y=(this.ClientRectangle.Height-this.Image.Height)/2;
	               	pevent.Graphics.DrawImage(this.Image,new Rectangle(x,y,this.Image.Width,this.Image.Height),new Rectangle(0,0,this.Image.Width,this.Image.Height),GraphicsUnit.Pixel);
        			
				         }
                
              }
             }
             

   
        protected override void OnMouseLeave(EventArgs eventargs){
        	base.OnMouseLeave(eventargs);
            _hover=false;
            // Invalidate is needed so the hover background is repainted as soon as the pointer
            // leaves or enters.
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs eventargs)
        {
            base.OnMouseEnter(eventargs);
            _hover=true;
            this.Invalidate();
        }

}
}
