// Stand-in for the Android native plug-in's purchase record.
public enum GooglePurchaseState { PURCHASED, CANCELED, REFUNDED }

public class GooglePurchaseTemplate
{
    public string SKU;
    public string orderId;
    public string packageName;
    public string developerPayload;
    public string signature;
    public string token;
    public GooglePurchaseState state;
    public long time;

    public override string ToString()
    {
        return "[GooglePurchase SKU=" + SKU + " orderId=" + orderId + " state=" + state + "]";
    }
}
