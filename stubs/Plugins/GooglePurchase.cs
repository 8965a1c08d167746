// Stand-in for Prime31's GooglePurchase: the product a (test-paid) purchase was for.
public class GooglePurchase
{
	public string packageName { get; private set; }
	public string orderId { get; private set; }
	public string productId { get; private set; }

	public GooglePurchase(string productId, string orderId)
	{
		this.productId = productId;
		this.orderId = orderId;
		packageName = "stand-in";
	}
}
