using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the no-ads product. Sits on myPersistentGO beside myAds, so it lives across scene loads;
/// a processed purchase or restore turns ads off for good.
/// </summary>
public class myIAP : MonoBehaviour, IStoreListener {
	public static string noAdsProductId = "com.example.diggergame.noads";

	IStoreController myStoreController;
	IExtensionProvider myStoreExtensions;

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// As a NonConsumable, the product stays owned in the store, which lets RestoreTransactions
		// bring it back.
		builder.AddProduct(noAdsProductId, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void PurchaseButtonClick(string productId){
		if(myStoreController == null){
			print("IAP purchase of " + productId + " failed: the store is not initialised");
			return;
		}
		myStoreController.InitiatePurchase(productId);
	}

	public void RestoreButtonClick(){
		if(myStoreExtensions == null){
			print("IAP restore failed: the store is not initialised");
			return;
		}
		// Restore uses the Apple extension, matching showIAP, which offers the restore button only
		// on Apple platforms.
		myStoreExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => print("IAP restore finished: " + result));
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
		myStoreController = controller;
		myStoreExtensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error){
		print("IAP initialisation failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args){
		if(args.purchasedProduct.definition.id == noAdsProductId){
			PlayerPrefs.SetInt("wantAds", 0);
			PlayerPrefs.Save();
			// This needs a myAds component on this same object.
			GetComponent<myAds>().hideBanner();
		}
		// Complete tells the store the purchase is delivered, for any product id, so it is not
		// sent again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){
		print("IAP purchase of " + product.definition.id + " failed: " + failureReason);
	}
}
