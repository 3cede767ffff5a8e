// Stand-in for the KTInApp plug-in (in-app billing). There is no store here: it always answers
// unpaid, a purchase with KTPurchaseFailed and a restore with KTRestorePurchaseFailed.
using System;
using UnityEngine;

public class KTInApp : MonoBehaviour
{
	static KTInApp sharedController;

	public event Action<string> KTPurchaseSuccessful;
	public event Action<string> KTPurchaseFailed;
	public event Action<string> KTRestorePurchaseSuccessful;
	public event Action<string> KTRestorePurchaseFailed;

	public static KTInApp SharedController()
	{
		if (sharedController == null)
		{
			var go = new GameObject("KTInApp");
			DontDestroyOnLoad(go);
			sharedController = go.AddComponent<KTInApp>();
		}
		return sharedController;
	}

	public void PurchaseProduct(string productId)
	{
		print("In-app: purchase of " + productId + " asked");
		if (KTPurchaseFailed != null)
			KTPurchaseFailed("no store here");
	}

	public void RestorePurchases()
	{
		print("In-app: restore asked");
		if (KTRestorePurchaseFailed != null)
			KTRestorePurchaseFailed("no store here");
	}
}
