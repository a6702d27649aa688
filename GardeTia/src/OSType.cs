namespace GardeTia
{
    /// <summary>
    /// The Windows versions OS tells apart.
    /// </summary>
    public enum OSType
    {
        Unknown,
        WinNT,
        Win2K,
        WinXP,
        Win2003,
        WinVista,
        Win7,
        Win2008,
        Win8
    }
}
