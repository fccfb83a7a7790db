namespace GoogleMobileAds.Api
{
/// <summary>
/// Represents possible positions at which a banner ad can be placed on
/// the screen.
/// </summary>
public enum AdPosition
{
    /// <summary>
    /// Values count up from zero in declaration order, so Top is 0 and BottomRight is 5. Reordering
    /// them changes the numbers.
    /// </summary>
    Top,          // Places the ad at the top-center of the screen.
    Bottom,       // Places the ad at the bottom-center of the screen.
    TopLeft,      // Places the ad at the top-left of the screen.
    TopRight,     // Places the ad at the top-right of the screen.
    BottomLeft,   // Places the ad at the bottom-left of the screen.
    BottomRight,  // Places the ad at the bottom-right of the screen.
};
}
