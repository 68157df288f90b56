namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Ad positioning option.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Members are numbered from 0 in order, Top = 0 through Center = 6. Inserting or
        /// reordering changes the values that follow. AdManager places its banner at Top.
        /// </summary>
        Top,            // Positions the ad at the top of the screen.
        Bottom,         // Positions the ad at the bottom of the screen.

        /// <summary>
        /// Positions the ad in the top-left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positions the ad in the top-right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positions the ad in the bottom-left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positions the ad in the bottom-right corner of the screen.
        /// </summary>
        BottomRight,

        Center,         // Positions the ad in the center of the screen.
    }
}
