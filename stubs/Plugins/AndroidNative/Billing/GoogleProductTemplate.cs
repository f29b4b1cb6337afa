// Stand-in for the Android native plug-in's product details.
public class GoogleProductTemplate
{
    public string SKU;
    public string price;
}
