/*
 * Shows the loading popup when passed true and hides it when passed false.
 */
using UnityEngine;

public class myLoadingToggle : MonoBehaviour {
	public GameObject myLoadingPopup;

	public void showLoading(bool doIt){
		if(doIt){
			this.myLoadingPopup.SetActive(true);
		}else{
			this.myLoadingPopup.SetActive(false);
		}
		
	}
	
}
