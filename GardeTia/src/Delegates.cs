namespace GardeTia
{
    public delegate void ContentEvent(object sender, string Directory);
    public delegate void TemplateEvent(GardeTia.Template.Template tpl);
    public delegate void ApplyBackdropEvent(BackDrop backdrop);

    /// <summary>
    /// What a template is for. Movie, Movies, Video and Any are one kind: movie templates.
    /// </summary>
    public enum ProviderType
    {
        Movie,
        Movies = Movie,
        Video = Movie,
        Any = Movie,
        Music
    }

    [System.Flags]
    public enum ProgramUpdateType
    {
        UpdateAvailable = 1,
        UserInitiatedUpdateCheck = 2
    }
}
