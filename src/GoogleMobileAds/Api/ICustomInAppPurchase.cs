namespace GoogleMobileAds.Api
{
/// <summary>
/// Represents the custom in-app billing v3 purchase records.
/// </summary>
public interface ICustomInAppPurchase
{
    /// <summary>
    /// Gets the product id associated with this purchase.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Records the resolution for this purchase.
    /// </summary>
    void RecordResolution(PurchaseResolutionType resolution);
};
}
