namespace Coffee.UIExtensions
{
    /// <summary>
    /// Effect area.
    /// </summary>
    public enum EffectArea
    {
        /// <summary>
        /// RectTransform is first and is the default value.
        /// </summary>
        RectTransform,
        Fit,
        Character
    }
}
