namespace GoogleMobileAds.Api
{
/// <summary>
/// Interface used to process in-app purchases.
/// </summary>
public interface IDefaultInAppPurchaseProcessor
{
    /// <summary> Returns the Android public key to validate in-app billing v3 purchase
    /// receipts signature. Returns null if non is provided.</summary>
    ///
    /// <remarks> The key is base64 encoded. It used to validate the piggy-back in-app
    /// purchase receipt's signature in the unmanaged Java code. Return null if
    /// now in-app purchase products are floated.
    /// This method is only relevant on the Android platform.</remarks>
    string AndroidPublicKey { get; }

    /// <summary> This method is called when an In App Purchase is initiated. Return
    /// true if the purchase is considered valid and the plugin should continue
    /// purchasing the product. If false is returned, the billing flow will be
    /// canceled.
    /// In small business where low transaction volume dictates that your application
    /// process all purchase requests locally on the device, you can add concurrency
    /// protection by a making a web request that generates a cryptographic token that
    /// you save locally. you can then pass that token as the developerPayload.
    /// To prevent a malicious user from modifying the local code and stomping over
    /// other tokens, you can make a web request to your server to generate that token.
    /// This method is only relevant on the Android platform.</summary>
    bool IsValidPurchase(string sku);

    /// <summary> This method is called when an In App purchase product is processed.</summary>
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
}
}
