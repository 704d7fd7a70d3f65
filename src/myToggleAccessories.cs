/*
 * Switches the rear attachment between jackhammer and shovel, and the front one between forklift
 * and shovel. Each setter leaves exactly one of its pair active, together with the matching
 * sprite. Each choice is saved at once as 1 or 0 under jackhammerSet or forkliftSet, and nothing
 * here reads those keys back.
 */
using UnityEngine;

public class myToggleAccessories : MonoBehaviour {
	public GameObject mySprite_Jackhammer;
	public GameObject myAccessory_Jackhammer;
	public GameObject myAccessory_RearShovel;
	public GameObject mySprite_Forklift;
	public GameObject myAccessory_Forklift;
	public GameObject myAccessory_FrontShovel;

	public void setJackhammer(){
		PlayerPrefs.SetInt("jackhammerSet",1);
		PlayerPrefs.Save();
		mySprite_Jackhammer.SetActive(true);
		myAccessory_Jackhammer.SetActive(true);
		
		myAccessory_RearShovel.SetActive(false);
	}

	public void setRearShovel(){
		PlayerPrefs.SetInt("jackhammerSet",0);
		PlayerPrefs.Save();
		mySprite_Jackhammer.SetActive(false);
		myAccessory_Jackhammer.SetActive(false);
		
		myAccessory_RearShovel.SetActive(true);
	}

	public void setForklift(){
		PlayerPrefs.SetInt("forkliftSet",1);
		PlayerPrefs.Save();
		mySprite_Forklift.SetActive(true);
		myAccessory_Forklift.SetActive(true);
		
		myAccessory_FrontShovel.SetActive(false);
	}

	public void setFrontShovel(){
		PlayerPrefs.SetInt("forkliftSet",0);
		PlayerPrefs.Save();
		mySprite_Forklift.SetActive(false);
		myAccessory_Forklift.SetActive(false);
		
		myAccessory_FrontShovel.SetActive(true);
	}
	
	

}
