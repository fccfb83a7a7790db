namespace GoogleMobileAds.Api
{
/// <summary>
/// Represents an in-app purchase result.
/// </summary>
public interface IInAppPurchaseResult
{
    /// <summary>
    /// Gets the product id for in-app purchase result.
    /// </summary>
    string ProductId { get; }

    /// <summary>
    /// Call to consume in-app purchase product.
    /// </summary>
    void FinishPurchase ();
};
}
