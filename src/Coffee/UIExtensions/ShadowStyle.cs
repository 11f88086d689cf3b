namespace Coffee.UIExtensions
{
    /// <summary>
    /// Shadow style.
    /// </summary>
    public enum ShadowStyle
    {
        /// <summary>
        /// None is first, so the default value draws no shadow.
        /// </summary>
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3,
    }
}
