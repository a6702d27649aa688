using System;
using System.IO;
using System.Collections;

namespace GardeTia.Localization
{
    /// <summary>
    /// Returns the specified string from the language file.
    /// </summary>
    public class Language : Hashtable
    {
        private Language lngFallback;

        private string name = string.Empty;
        private string version = string.Empty;
        private string author = string.Empty;

        private string shortname = string.Empty;

        private string filename = string.Empty;

        public Language()
            : base()
        {
        }

        /// <summary>
        /// Instanciates a new Language object using <paramref name="filename"/> as language file.
        /// </summary>
        /// <param name="filename">Language file to be opened.</param>
        public Language(string filename)
            : this()
        {

            this.Load(filename);
        }

        public void SetFallbackLanguage(Language l)
        {
            // Passing null turns the fallback off.
            lngFallback = l;
        }

        /// <summary>
        /// Loads a language file.
        /// </summary>
        public void Load(string filename)
        {
            using (StreamReader sr = File.OpenText(filename))
            {
                string s = string.Empty;
                string section = string.Empty;

                while ((s = sr.ReadLine()) != null)
                {
                    s = s.Trim();
                    // Lines that start with ';' after trimming are comments. Empty lines are
                    // skipped too.
                    if (!s.StartsWith(";") && s.Length != 0)
                    {
                        if (s.StartsWith("[") && s.EndsWith("]"))
                        {
                            // The brackets are removed, so "[Values]" gives "Values" and "[]"
                            // gives an empty section.
                            section = s.Substring(1, s.Length - 2);
                        }
                        else if (s.Contains("="))
                        {
                            // The line is split at every '=', so only the text between the first
                            // and second '=' is kept. For example, "Msg=a=b" stores "a".
                            string[] parts = s.Split('=');

                            // Keys are matched case-sensitively and without trimming around '=',
                            // so "Name = X" does not set the name.
                            if (section == "Language" && parts[0] == "Name")
                            {
                                this.name = parts[1];
                            }
                            else if (section == "Language" && parts[0] == "Version")
                            {
                                version = parts[1];
                            }
                            else if (section == "Language" && parts[0] == "Author")
                            {
                                author = parts[1];
                            }

                            else if (section == "Values")
                            {
                                // Hashtable.Add throws ArgumentException when a key repeats, so a
                                // duplicate key in Values, or a second Load into the same object,
                                // stops the load. A literal backslash-n in the file becomes a real
                                // line break.
                                this.Add(parts[0], parts[1].Replace("\\n", Environment.NewLine));
                            }
                        }
                    }
                }

                // This runs only after the whole file has been read, so if reading throws,
                // ShortName and FileName keep their earlier values.
                this.shortname = Path.GetFileNameWithoutExtension(filename);

                this.filename = filename;
            }
        }
        /// <summary>
        /// Gets the name of the language pack.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the version of the language pack.
        /// </summary>
        public string Version
        {
            get
            {
                return this.version;
            }
        }

        /// <summary>
        /// Gets the author of the language pack.
        /// </summary>
        public string Author
        {
            get
            {
                return this.author;
            }
        }

        /// <summary>
        /// Gets the filename of the language pack loaded.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.filename;
            }
        }

        /// <summary>
        /// Gets the short name (filename without extension) of the language pack.
        /// </summary>
        public string ShortName
        {
            get
            {
                return shortname;
            }
        }

        /// <summary>
        /// Returns the corresponding string to the specified key. If the string isn't defined in the language file,
        /// <paramref name="key"/> is returned.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string s = key;

                // A null key makes ContainsKey throw, and the key is returned only when neither
                // pack has it.
                if (this.ContainsKey(key))
                {
                    s = (string)base[key];
                }
                else if (this.lngFallback != null && this.lngFallback.ContainsKey(key))
                {
                    // This runs only when the fallback holds the key itself, so the fallback's own
                    // fallback is never consulted.
                    s = this.lngFallback[key];
                }

                return s;

            }
        }

    }
}
