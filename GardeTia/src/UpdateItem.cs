namespace GardeTia
{
    /// <summary>
    /// One entry of the update list (an &lt;Item&gt; of updater.xml): a package the update host
    /// publishes. Type is the name of an UploadType value.
    /// </summary>
    public class UpdateItem
    {
        public string Name = string.Empty;
        public string Version = string.Empty;
        public string Homepage = string.Empty;
        public string Language = string.Empty;
        public string Author = string.Empty;
        public string URL = string.Empty;
        public string Type = string.Empty;
    }
}
