/*
 * Runs both level and menu scenes. In a level scene, Start shows tutorial overlays and resets two
 * prefs. It turns the PlayerPrefs level number into a padded resource name, waits a frame, and
 * reads four JSON TextAssets with Newtonsoft.Json. It then builds the board from prefabs and,
 * after two seconds, hides the loading overlay and shows the banner. End-of-level, pause and sound
 * buttons drive UI panels and PlayerPrefs, while ad and purchase calls go to components on
 * "myPersistentGO", found by name and cached. Menu handlers open popups, links or scenes.
 */
using System.Collections;
using System.Collections.Generic;
using Sylanor.JSON.Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class myGameController : MonoBehaviour
{
	string facebookURL = "https://social.example/digger-game-page/";
	string androidURL = "https://play.google.com/store/apps/details?id=com.example.diggergame";
	string appleURL = "https://itunes.apple.com/us/app/digger-game/id0000000000";
	string sylanorURL = "https://www.studio.example/diggergame/";

	public bool isLevelScene;
	public GameObject myEndMenu;
	public GameObject myComplete;
	public GameObject myGameover;
	public GameObject myPlay;
	public GameObject myPause;
	public GameObject myPopup;
	public GameObject myPopup2;
	public GameObject myNoAds;
	public GameObject myNoAdsRestore;
	public GameObject myBeatGame;
	public GameObject myTut2;
	public GameObject myTut10;
	public GameObject myTut13;

	/// <summary>
	/// Parallel feeds: name i, location row i and rotation row i describe the same object, and
	/// numGround from the stats feed bounds the build loop.
	/// </summary>
	myJSONobjectModelFloat myJSONfeed_float;
	myJSONobjectModelFloatRot myJSONfeed_floatRot;
	myJSONobjectModelString myJSONfeed_string;
	myJSONobjectModelLevelStats myJSONfeed_stats;

	/// <summary>
	/// Caps saved progress in showComplete and stops onClick_Play from advancing past it.
	/// </summary>
	int maxLevel = 36;
	int myBoardGOnum;

	string myLevel;
	string myLevelFile;
	TextAsset myTXT;

	string myGOname;
	Vector3 myGOloc;
	Vector3 myGOrot;
	GameObject myGO;
	Rigidbody myGObody;
	string myJSONstring = string.Empty;
	Quaternion myGOrotQ = Quaternion.identity;
	GameObject mySprites;
	Image myButtonGraphic;

	AudioSource sfxCongrats;
	Rigidbody[] myRocks;

	bool alreadyLoadedGO;
	/// <summary>
	/// Prefab assets loaded so far in this scene, searched by name so each one is loaded from
	/// Resources only once.
	/// </summary>
	List<GameObject> myResourcesLoaded = new List<GameObject> ();

	myAds myAdsScript;
	myIAP myIAPscript;

	void Start () 
	{
		print ("DEV BEFORE GO LIVE CHANGE VALUE OF maxLevel");
		print ("DEV BEFORE GO LIVE VERIFY NUMBER OF LEVEL BUTTONS ON SELECTION SCREEN");

		if(isLevelScene)
		{
			if (PlayerPrefs.GetInt ("levelCurrent") == 2) {
				myTut2.SetActive (true);
			}
			else if (PlayerPrefs.GetInt ("levelCurrent") == 10) {
				myTut10.SetActive (true);
			}
			else if (PlayerPrefs.GetInt ("levelCurrent") == 13) {
				myTut13.SetActive (true);
			} 
			else {
				myTut2.SetActive (false);
				myTut10.SetActive (false);
				myTut13.SetActive (false);
			}

			// Each level scene starts with both of these prefs at 0.
			PlayerPrefs.SetInt ("forkliftSet", 0);
			PlayerPrefs.SetInt ("jackhammerSet", 0);

			PlayerPrefs.Save ();
			myReadLevel (PlayerPrefs.GetInt ("levelCurrent"));
			initSound ();
			sfxCongrats = GetComponent<AudioSource>();
		}
		else{
			// Menu scenes open the rating popup only while RatedUs is 0 and the best beaten level
			// is above 1.
			if (PlayerPrefs.GetInt ("RatedUs") == 0 && PlayerPrefs.GetInt ("levelMaxBeat") > 1) {
				Landing_onClick_Popup2Show ();
			}
		}
	}

	void myReadLevel (int whichLevel)
	{
		Analytics.CustomEvent("levelStarted", new Dictionary<string, object>
			{
				{ "levelNum", whichLevel },
			});
		// Also stores the name in myLevel, which myReadJSON uses for every file name.
		myLevel = getLevelString(whichLevel);
		StartCoroutine (myLoadLevel ());
	}

	IEnumerator myLoadLevel ()
	{
		// Defers reading the level files to the end of the current frame.
		yield return new WaitForEndOfFrame ();
		myReadJSON ();
	}

	void myReadJSON ()
	{
		// Files resolve as myLevel plus a suffix, e.g. level_007_stats. A missing file makes the
		// cast give null, so reading .text then throws.
		myLevelFile = myLevel + "_stats";
		myTXT = Resources.Load (myLevelFile) as TextAsset;
		myJSONstring = myTXT.text;
		myJSONfeed_stats = JsonConvert.DeserializeObject<myJSONobjectModelLevelStats> (myJSONstring);
		myBoardGOnum = myJSONfeed_stats.numGround;

		myLevelFile = myLevel + "_ground_names";
		myTXT = Resources.Load (myLevelFile) as TextAsset;
		myJSONstring = myTXT.text;
		myJSONfeed_string = JsonConvert.DeserializeObject<myJSONobjectModelString> (myJSONstring);

		myLevelFile = myLevel + "_ground_loc";
		myTXT = Resources.Load (myLevelFile) as TextAsset;
		myJSONstring = myTXT.text;
		myJSONfeed_float = JsonConvert.DeserializeObject<myJSONobjectModelFloat> (myJSONstring);

		myLevelFile = myLevel + "_ground_rot";
		myTXT = Resources.Load (myLevelFile) as TextAsset;
		myJSONstring = myTXT.text;
		myJSONfeed_floatRot = JsonConvert.DeserializeObject<myJSONobjectModelFloatRot> (myJSONstring);

		myLoadBoard ();
	}

	void myLoadBoard()
	{
		for (int i = 0; i < myBoardGOnum; i++) 
		{
			//get object GO name
			myGOname = myJSONfeed_string.myGOname[i];
			//clean off spaces that Unity inserts by default
			myGOname = myGOname.Replace (" ", string.Empty);

			// Row i of each two-dimensional array holds x, y and z.
			myGOloc = new Vector3 (myJSONfeed_float.myGOloc [i, 0], myJSONfeed_float.myGOloc [i, 1], myJSONfeed_float.myGOloc [i, 2]);
			myGOrotQ = Quaternion.Euler (new Vector3 (myJSONfeed_floatRot.myGOrot [i, 0], myJSONfeed_floatRot.myGOrot [i, 1], myJSONfeed_floatRot.myGOrot [i, 2]));
			if (myGOname.Contains ("Tractor")) {
				//Now because the tractor is part of this vector list also - and it is needed for management of the controls as well - we do not read or create that GO	
				myGO = GameObject.Find ("Tractor");
				myGO.transform.localRotation = myGOrotQ;
				myGO.transform.localPosition = myGOloc;

				// 999 is the level Landing_onClick_PopupShow loads; only there are the tractor's
				// constraints cleared.
				if (PlayerPrefs.GetInt ("levelCurrent") == 999) {  // give user tractor control on these levels
					Rigidbody myTractorBody = myGO.GetComponent<Rigidbody> ();
					myTractorBody.constraints = RigidbodyConstraints.None;
				}
			} else {
				//check if GO has already been loaded - if so just instantiate from prefab in memory
				alreadyLoadedGO = false;
				foreach (GameObject lst in myResourcesLoaded) {
					// CompareTo returning 0 means an exact name match against the cached prefab
					// asset, not against an instance.
					if (lst.name.CompareTo (myGOname) == 0) {
						myGO = Instantiate (lst, myGOloc, myGOrotQ);
						alreadyLoadedGO = true;
						break;
					}
				}

				//new resource GO, need to create and retain for future instantiation
				if (!alreadyLoadedGO) {
					// The prefab asset is cached before cloning, so later entries with the same
					// name clone the asset.
					myGO = Resources.Load (myGOname) as GameObject;
					myResourcesLoaded.Add (myGO);
					myGO = Instantiate (myGO, myGOloc, myGOrotQ);
				}
			}

			//give rock piles physics for gameplay
			if (myGOname.Contains ("rock_pile")) {
				// Every Rigidbody under the pile is freed, so each rock moves on its own.
				myRocks = myGO.GetComponentsInChildren<Rigidbody> ();
				foreach (Rigidbody r in myRocks) {
					r.constraints = RigidbodyConstraints.None;
				}
			}
		}

		// Shows the same overlays as Start for levels 2, 10 and 13, now that the board exists.
		if (PlayerPrefs.GetInt ("levelCurrent") == 2) {
			myTut2.SetActive (true);
		}
		else if (PlayerPrefs.GetInt ("levelCurrent") == 10) {
			myTut10.SetActive (true);
		}
		else if (PlayerPrefs.GetInt ("levelCurrent") == 13) {
			myTut13.SetActive (true);
		}

		StartCoroutine (myAdsDelayedShow ());
	}

	/// <summary>
	/// After two seconds, hides the loading overlay; an exception from a missing "myLoading" object
	/// is swallowed, and the banner is still shown.
	/// </summary>
	IEnumerator myAdsDelayedShow()
	{
		yield return new WaitForSeconds (2);
		try{
			GameObject.Find ("myLoading").GetComponent<myLoadingToggle> ().showLoading (false);
		} catch (System.Exception) {
			// not always called from a Level Scene
		}
		myAdsShowBanner ();
	}

	void myAdsShowBanner()
	{
		// Shared lookup pattern: a failed Find or GetComponent leaves myAdsScript null, and the ad
		// call is then skipped.
		if (myAdsScript == null) {
			try {
				myAdsScript = GameObject.Find ("myPersistentGO").GetComponent<myAds> ();
			} catch (System.Exception) {
				// not always called from a Level Scene
			}
		}
			
		if (myAdsScript != null) {
			myAdsScript.showBanner ();
			// Starts loading an interstitial whenever the banner is shown.
			myAdsScript.loadInterstitial ();
		}
	}

	void myAdsHideBanner()
	{
		if (myAdsScript == null) {
			try {
				myAdsScript = GameObject.Find ("myPersistentGO").GetComponent<myAds> ();
			} catch (System.Exception) {
				// not always called from a Level Scene
			}
		}

		if (myAdsScript != null) {
			myAdsScript.hideBanner ();
		}
	}

	void myAdsShowInterstitial()
	{
		if (myAdsScript == null) {
			try {
				myAdsScript = GameObject.Find ("myPersistentGO").GetComponent<myAds> ();
			} catch (System.Exception) {
				// not always called from a Level Scene
			}
		}

		if (myAdsScript != null) {
			myAdsScript.showInterstitial();
		}
	}

	string getLevelString(int whichLevel)
	{
		if (whichLevel < 10) {
			myLevel = "level_00" + whichLevel;
		} else if (whichLevel < 100) {
			myLevel = "level_0" + whichLevel;
		
		} else {
			myLevel = "level_" + whichLevel;
		}

		return myLevel;
	}

	public void showComplete()
	{
		//show interstitial ad every 3 levels
		if (PlayerPrefs.GetInt ("levelCurrent") % 3 == 0) {
			myAdsShowInterstitial ();
		}
		if (PlayerPrefs.GetInt ("wantSound") == 1) {
			// Silences the tractor before the congratulations sound plays.
			GameObject.Find ("Tractor").GetComponent<AudioSource> ().volume = 0f;
			sfxCongrats.Play ();
		}

		// Saves the level just finished only when it beats the previous best, up to the last level.
		if (PlayerPrefs.GetInt ("levelCurrent") > PlayerPrefs.GetInt ("levelMaxBeat") && PlayerPrefs.GetInt ("levelCurrent") <= maxLevel) {
			PlayerPrefs.SetInt ("levelMaxBeat", PlayerPrefs.GetInt ("levelCurrent"));
		}
		PlayerPrefs.Save ();

		// The last level shows the beat-game panel instead of the end menu and the purchase
		// buttons.
		if (PlayerPrefs.GetInt ("levelCurrent") == maxLevel) {
			myBeatGame.SetActive (true);
		} 
		else {
			myEndMenu.SetActive (true);
			myComplete.SetActive (true);
			myGameover.SetActive (false);
			myPlay.SetActive (true);
			showIAP ();
		}
	}

	public void showGameover()
	{
		//always show interstitial because user did not complete level
		myAdsShowInterstitial ();
		myEndMenu.SetActive (true);
		myGameover.SetActive (true);
		myComplete.SetActive (false);
		myPlay.SetActive (false);
		showIAP ();
	}

	void showIAP()
	{
		// With wantAds at 1, iPhone, macOS and tvOS get the purchase panel that includes restore;
		// every other platform gets the plain one. With wantAds not 1, both are hidden.
		if (PlayerPrefs.GetInt ("wantAds") == 1) {
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS) {
				myNoAdsRestore.SetActive (true);
			}
			else {
				myNoAds.SetActive (true);
			}
		}
		else {
			hideIAP ();
		}
	}

	void hideIAP()
	{
		myNoAds.SetActive (false);
		myNoAdsRestore.SetActive (false);
	}

	public void onClick_Menu()
	{
		// Time.timeScale persists across scene loads, so a paused game would stay frozen in the
		// next scene without this reset.
		Time.timeScale = 1;
		myAdsHideBanner ();
		myAdsShowInterstitial ();
		SceneManager.LoadScene("Landing");
	}

	public void onClick_Replay()
	{
		Time.timeScale = 1;
		GameObject.Find("myLoading").GetComponent<myLoadingToggle>().showLoading(true);
		SceneManager.LoadScene("Level");
	}

	public void onClick_Resume()
	{
		//same as pause (toggle it off since already on)
		onClick_PauseToggle();
	}

	public void onClick_Play()
	{
		Time.timeScale = 1;
		// At maxLevel the call does nothing beyond resetting timeScale.
		if (PlayerPrefs.GetInt ("levelCurrent") < maxLevel) {
			GameObject.Find ("myLoading").GetComponent<myLoadingToggle> ().showLoading (true);
			PlayerPrefs.SetInt ("levelCurrent", PlayerPrefs.GetInt ("levelCurrent") + 1);
			PlayerPrefs.Save ();

			SceneManager.LoadScene ("Level");
		}
	}

	public void onClick_PauseToggle()
	{
		// The panel's visibility decides the direction. Resuming restores the banner according to
		// wantAds and sets timeScale to 1. Pausing shows the purchase panel and freezes physics
		// and WaitForSeconds with timeScale 0.
		if (myPause.activeSelf) {
			myPause.SetActive (false);
			if (PlayerPrefs.GetInt ("wantAds") == 0) {
				myAdsHideBanner ();
			} else {
				myAdsShowBanner ();
			}
			hideIAP ();
			Time.timeScale = 1;
		}
		else {
			myPause.SetActive (true);
			showIAP ();
			Time.timeScale = 0;
		}

	}
		
	/// <summary>
	/// Sprite child 0 is used while wantSound is 1 and child 1 otherwise; the tractor volume is
	/// 0.22 or 0 to match.
	/// </summary>
	void initSound()
	{
		mySprites = GameObject.Find ("mySprites");
		myButtonGraphic = GameObject.Find ("Sound").GetComponent<Image> ();
		if (PlayerPrefs.GetInt ("wantSound") == 1) {
			myButtonGraphic.sprite = mySprites.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite; 
			GameObject.Find ("Tractor").GetComponent<AudioSource> ().volume = 0.22f;
		}
		else {
			myButtonGraphic.sprite = mySprites.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite;  
			GameObject.Find ("Tractor").GetComponent<AudioSource> ().volume = 0f;
		}

		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Flips wantSound between 1 and 0 and applies the same sprite and volume pair as initSound.
	/// </summary>
	public void onClick_SoundToggle()
	{
		mySprites = GameObject.Find ("mySprites");
		myButtonGraphic = GameObject.Find ("Sound").GetComponent<Image> ();
		if (PlayerPrefs.GetInt ("wantSound") == 1) {
			PlayerPrefs.SetInt ("wantSound", 0);
			myButtonGraphic.sprite = mySprites.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite;
			GameObject.Find ("Tractor").GetComponent<AudioSource> ().volume = 0f;
		}
		else {
			PlayerPrefs.SetInt ("wantSound", 1);
			myButtonGraphic.sprite = mySprites.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite;
			GameObject.Find ("Tractor").GetComponent<AudioSource> ().volume = 0.22f;
		}
		PlayerPrefs.Save ();
	}

	public void Landing_onClick_PopupShow()
	{
		//give the user an extra building level tutorial
		if(PlayerPrefs.GetInt ("LikedUs")==1){
			PlayerPrefs.SetInt ("levelCurrent", 999);
			PlayerPrefs.Save ();
			SceneManager.LoadScene ("Level");
		}
		else{
			myPopup.SetActive (true);
		}
	}

	public void Landing_onClick_PopupClose()
	{
		myPopup.SetActive (false);
	}

	public void Landing_onClick_PopupOK()
	{
		Application.OpenURL(facebookURL);
		PlayerPrefs.SetInt ("LikedUs", 1);
		PlayerPrefs.Save ();
		myPopup.SetActive (false);
	}

	public void Landing_onClick_Popup2Show()
	{
		myPopup2.SetActive (true);
	}

	public void Landing_onClick_Popup2Close()
	{
		myPopup2.SetActive (false);
	}

	public void Landing_onClick_Popup2OK()
	{
		// With RatedUs at 1, Start no longer opens this popup.
		PlayerPrefs.SetInt ("RatedUs", 1);
		PlayerPrefs.Save ();
		Application.OpenURL(androidURL);
		myPopup2.SetActive (false);
	}

	public void Landing_onClick_PickLevel()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("LevelSelection");
	}

	public void Landing_onClick_Share()
	{
		Application.OpenURL ("mailto:?subject=check out this cool game I'm playing&body=https://www.studio.example/diggergame/");
	}

	public void Landing_onClick_Facebook()
	{
		Application.OpenURL (facebookURL);
	}

	public void Landing_onClick_Help()
	{
		Application.OpenURL ("mailto:support@studio.example?subject=Support Request for Traktor Digger 3D&body=I have a question or a suggestion...");
	}

	public void Landing_onClick_Hidden()
	{
		// Unlocks every level by setting current and best to maxLevel, without calling
		// PlayerPrefs.Save here.
		PlayerPrefs.SetInt ("levelCurrent", maxLevel);
		PlayerPrefs.SetInt ("levelMaxBeat", maxLevel);
	}

	public void onClick_IAP(string theItem)
	{
		StartCoroutine (buyIt(theItem));
	}

	/// <summary>
	/// Waits to the end of the frame, hides the banner, then finds the purchase component lazily;
	/// if the lookup fails, the purchase is skipped.
	/// </summary>
	IEnumerator buyIt (string theItem)
	{
		yield return new WaitForEndOfFrame ();
		myAdsHideBanner ();
		if (myIAPscript == null) {
			try {
				myIAPscript = GameObject.Find ("myPersistentGO").GetComponent<myIAP> ();
			} catch (System.Exception) {
				
			}
		}

		if (myIAPscript != null) {
			myIAPscript.PurchaseButtonClick (theItem);
		}
	}
	public void onClick_IAP_Restore()
	{
		StartCoroutine (restoreIt());
	}

	/// <summary>
	/// Same lookup as buyIt, but the banner stays as it is.
	/// </summary>
	IEnumerator restoreIt ()
	{
		yield return new WaitForEndOfFrame ();
		if (myIAPscript == null) {
			try {
				myIAPscript = GameObject.Find ("myPersistentGO").GetComponent<myIAP> ();
			} catch (System.Exception) {

			}
		}

		if (myIAPscript != null) {
			myIAPscript.RestoreButtonClick();
		}
	}
}
