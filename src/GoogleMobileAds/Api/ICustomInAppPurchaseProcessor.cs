namespace GoogleMobileAds.Api
{
/// <summary>
/// Interface used to process a Custom In-App Purchase.
/// </summary>
public interface ICustomInAppPurchaseProcessor
{
    /// <summary>
    /// This method is called when a custom in app purchase is triggered. A custom
    /// in app purchase is triggered when a <see cref="GoogleMobileAds.Api.Product"/>
    /// not specified in the adload products list is purchased.
    /// </summary>
    /// <param name="purchase">
    /// Custom In App purchase.
    /// </param>
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
}
}
