namespace GardeTia.Template
{
    public delegate void ElementSelectedEvent(object sender, ElementEventArgs e);
    public delegate void ElementRemovedEvent(object sender, ElementEventArgs e);
}
