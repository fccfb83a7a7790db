namespace GoogleMobileAds.Api
{
/// <summary>
/// Represents a purchase resolution type.
/// </summary>
public enum PurchaseResolutionType
{
    /// <summary>
    /// Failure is declared first, so it is zero and is the value of an unset resolution.
    /// </summary>
    Failure,         // The purchase failed.
    Success,         // The purchase was successful.
    Cancelled,       // The purchase has been cancelled.
    InvalidProduct,  // The purchase is invalid.
};
}
