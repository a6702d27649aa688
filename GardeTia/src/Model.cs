using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using GardeTia.Common;

namespace GardeTia
{
    /// <summary>
    /// An image file the player reads from a title folder, and its size.
    /// </summary>
    public class ModelImage
    {
        public string Filename = string.Empty;
        public Size ImageSize;
    }

    /// <summary>
    /// A command run on an event: the program and its arguments, where %TITLEDIRECTORY% stands for the title folder.
    /// </summary>
    public class ModelCommand
    {
        [XmlAttribute]
        public string Program = string.Empty;
        [XmlAttribute]
        public string Arguments = string.Empty;
    }

    public class ModelEvent
    {
        [XmlAttribute]
        public string Name = string.Empty;
        [XmlElement("Command")]
        public List<ModelCommand> Commands = new List<ModelCommand>();
    }

    /// <summary>
    /// A media player model: the background and folder image it shows, and what to run after files were written.
    /// </summary>
    public class Model
    {
        public string Name = string.Empty;
        public ModelImage Background = new ModelImage();
        public ModelImage Folder = new ModelImage();
        public List<ModelEvent> Events = new List<ModelEvent>();

        public void RunEvent(InfoBase info, string eventName)
        {
            foreach (ModelEvent ev in Events)
            {
                if (ev.Name != eventName)
                    continue;
                foreach (ModelCommand command in ev.Commands)
                {
                    try
                    {
                        Log.Write("Running " + eventName + ": " + command.Program);
                        using (Process p = Process.Start(command.Program, command.Arguments.Replace("%TITLEDIRECTORY%", info.TitleDirectory)))
                            p.WaitForExit();
                    }
                    catch (Exception e)
                    {
                        Log.Write("ERROR: " + eventName + " command '" + command.Program + "' failed (" + e.Message + ")");
                    }
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The player models of Models.xml.
    /// </summary>
    public class Models : List<Model>
    {
        public Model GetByName(string name)
        {
            return Find(m => m.Name == name);
        }
    }
}
