/*
 * Saves a form's size, location and window state as XML and restores them. Save copies the form's
 * normal-state bounds into the public fields and serializes this object. Load reads it back, or
 * returns null if the file is missing or unreadable. Adjust fits the size to the primary screen
 * and applies all three fields to a form.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace GardeTia
{
	public class WindowPosition
	{
		public Size Size = new Size(0,0);
		public Point Location = new Point(0, 0);
		public FormWindowState WindowState;

		public static WindowPosition Load(String Filename)
		{
			try
			{
				if (!File.Exists(Filename))
				{
					return null;
				}

				TextReader reader;
				XmlSerializer deserializer;
				WindowPosition objFromFile;

				reader = File.OpenText(Filename);
				deserializer = new XmlSerializer(typeof(WindowPosition));
				using (reader)
				{
					objFromFile = (WindowPosition)deserializer.Deserialize(reader);
				}

				// A minimized state becomes Normal so the restored window opens visible.
				if (objFromFile.WindowState == FormWindowState.Minimized)
				{
					objFromFile.WindowState = FormWindowState.Normal;
				}

				return objFromFile;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void Adjust(Form form)
		{
			// Keeps the right edge on the primary screen: X 1500 and width 600 on a 1920-wide
			// screen give width 420.
			if (this.Location.X + this.Size.Width > Screen.PrimaryScreen.Bounds.Width)
			{
				this.Size.Width = Screen.PrimaryScreen.Bounds.Width - this.Location.X;
			}
			if (this.Location.Y + this.Size.Height > Screen.PrimaryScreen.Bounds.Height)
			{
				this.Size.Height = Screen.PrimaryScreen.Bounds.Height - this.Location.Y;
			}
			form.Size = this.Size;
			form.Location = this.Location;
			form.WindowState = this.WindowState;
		}

		public void Save(String Filename, Form form)
		{
			try
			{
				if (form.WindowState == FormWindowState.Normal)
				{
					this.Size = form.Size;
					this.Location = form.Location;
				}
				else
				{
					// RestoreBounds holds the normal-state bounds, so a maximized window saves the
					// size it returns to.
					this.Size = form.RestoreBounds.Size;
					this.Location = form.RestoreBounds.Location;
				}

				this.WindowState = form.WindowState;

				TextWriter writer;
				XmlSerializer serializer;

				writer = File.CreateText(Filename);
				serializer = new XmlSerializer(typeof(WindowPosition));

				serializer.Serialize(writer, this);

				writer.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
