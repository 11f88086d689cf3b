namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Values specifying an ad's position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Explicit values 0–6. Top is the default.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    };
}
