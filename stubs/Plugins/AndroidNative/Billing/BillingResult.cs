// Stand-in for the Android native plug-in's billing result: a Play Billing response code (0 = OK), a message and the purchase concerned.
public class BillingResult
{
    public readonly int response;
    public readonly string message;
    public readonly GooglePurchaseTemplate purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }

    public bool isSuccess { get { return response == AndroidInAppPurchaseManager.RESPONSE_OK; } }
}
