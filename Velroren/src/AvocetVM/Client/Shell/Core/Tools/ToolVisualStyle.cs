namespace Velroren.AvocetVM.Client.Shell.Core.Tools
{
    /// <summary>
    /// Indicates the possible visual styles for a tools presentation (button, menu item, toggle button etc.).
    /// </summary>
    public enum ToolVisualStyle
    {
        /// <summary>
        /// Default is the zero value; the next two choices defer to a per-class or per-tool default
        /// style.
        /// </summary>
        Default,
        DefaultForToolClass,
        DefaultForTool,
        TextOnly,
        GlyphOnly,
        TextAndGlyph,
        Bare
    }
}
