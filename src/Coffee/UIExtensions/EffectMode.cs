namespace Coffee.UIExtensions
{
    /// <summary>
    /// Effect mode.
    /// </summary>
    public enum EffectMode
    {
        /// <summary>
        /// None is first, so the default value applies no effect.
        /// </summary>
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
    }
}
