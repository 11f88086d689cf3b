namespace Coffee.UIExtensions
{
    /// <summary>
    /// Blur mode.
    /// </summary>
    public enum BlurMode
    {
        /// <summary>
        /// None is first, so the default value applies no blur.
        /// </summary>
        None,
        FastBlur,
        MediumBlur,
        DetailBlur,
    }
}
