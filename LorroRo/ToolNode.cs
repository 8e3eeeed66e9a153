namespace LorroRo
{
    /// <summary>
    /// Handles a tool element in Tool configuration
    /// </summary>
    public class ToolNode
    {
        /// <summary>
        /// Display name used to find an existing entry; when empty, DisplayName is used instead.
        /// </summary>
        public string LookupName { get; set; }
        public string RequiresLicense { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Written to the file as "True" or "False".
        /// </summary>
        public bool ServerOnly { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Executable { get; set; }
    }
}
