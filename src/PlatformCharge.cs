/*
 * Lazily created purchase singleton: buy returns true, purchaseSuccessful logs the product and
 * quantity and reports success through _onBuyCallback, and purchaseFail logs the error message.
 */
using UnityEngine;

public class PlatformCharge : Object
{
	public delegate void ChareCallback (bool result);

	private static PlatformCharge _instance;
	private  ChareCallback _onBuyCallback;
	
	
	public static PlatformCharge Instance {
		get {
			if (_instance == null)
				_instance = new PlatformCharge ();
			return _instance;
		}
	}
	
	public bool buy (string productID, int count, ChareCallback onBuyCallback)
	{
		return true;
	}
	
	private void purchaseSuccessful (string productIdentifier, string receipt, int quantity)
	{
		OutLog.Instance.Log ("purchaseSuccessful: id=" + productIdentifier + " count:" + quantity);
		_onBuyCallback (true);
	}
	
	private void purchaseFail (string errMsg)
	{
		OutLog.Instance.LogError ("purchaseFail:" + errMsg);
	}
	
}
