namespace Coffee.UIExtensions
{
    /// <summary>
    /// Color mode to blend target color.
    /// </summary>
    public enum ColorMode
    {
        /// <summary>
        /// Multiply is first and is the default value.
        /// </summary>
        Multiply,
        Fill,
        Add,
        Subtract,
    }
}
