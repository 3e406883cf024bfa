/*
 * Buys the product at an index of AdsManager's product list through store billing. PurchaseSuccess
 * gets the id only when billing reports the product paid.
 */
using UnityEngine;

public class Purchaser : MonoBehaviour
{
	public static Purchaser Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void BuyProductID (int index)
	{
		string productId = AdsManager.Instance.productIds [index].id;
		if (StoreBilling.Buy (productId)) {
			AdsManager.Instance.PurchaseSuccess (productId);
		} else {
			Debug.Log ("purchase not completed : " + productId);
		}
	}
}
