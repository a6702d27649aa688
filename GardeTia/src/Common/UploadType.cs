namespace GardeTia.Common
{
    /// <summary>
    /// The kinds of package on the update list; UpdateItem.Type holds one of these names.
    /// </summary>
    public enum UploadType
    {
        Plugin,
        MovieProvider,
        NPM
    }
}
