/*
 * Sets up a UI button's look when it is enabled and handles its clicks. Level buttons read their
 * number from the text between parentheses in the GameObject name and show it as the label. They
 * compare that number with the saved "levelMaxBeat": the next level to play gets the first sprite
 * under "mySprites" and scrolls "Content" to its row, and higher levels get the second sprite.
 * Other buttons are tinted white or gray according to the saved control-mode flags. onClick_Level
 * saves the chosen level and loads the "Level" scene unless the button's sprite name contains
 * "gray".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class myButtonController : MonoBehaviour
{   
    public bool isLevelButton;
    Image myButtonGraphic;
    GameObject mySprites;
    Text myButtonLabel;

    int thisLevelNum;
    char[] myDelimiters = new char[] { '(', ')' };

    // ------------------------------------------

    void OnEnable(){
        if(isLevelButton){
            // For a name such as "Level (12)", splitting on '(' and ')' gives "Level ", "12" and
            // "", so element 1 is "12"; the name must contain a parenthesised integer for the
            // indexing and int.Parse to succeed.
            string[] myStringArray = name.Split(myDelimiters);
            myButtonLabel = gameObject.GetComponentsInChildren<Text>()[0];
            myButtonLabel.text = myStringArray[1];
            myButtonGraphic = gameObject.GetComponent<Image>();
            thisLevelNum = int.Parse(myStringArray[1]);

            // Example: with levelMaxBeat 4, level 5 gets the highlight sprite, levels 6 and above
            // get the gray sprite, and levels 1–4 keep their current sprite.
            if(thisLevelNum == PlayerPrefs.GetInt("levelMaxBeat")+1){   // USE THIS NUMBER TO HIGHLIGHT NEXT LEVEL
                mySprites = GameObject.Find("mySprites");
                myButtonGraphic.sprite = mySprites.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;     // YELLOW

                RectTransform myContent = GameObject.Find("Content").GetComponent<RectTransform>();
                // Ceil(n/3) - 1 is the zero-based row when there are three buttons per row, and
                // 120 is the row height; level 5 gives Ceil(1.67) - 1 = 1, so Content's y becomes
                // 120.
                myContent.localPosition = new Vector3(myContent.localPosition.x,(Mathf.Ceil(thisLevelNum/3f)-1f)*120f,myContent.localPosition.z);
            }

            else if(thisLevelNum > PlayerPrefs.GetInt("levelMaxBeat")+1){
                mySprites = GameObject.Find("mySprites");
                myButtonGraphic.sprite = mySprites.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;     // GRAY
            }
        }

        // --------------------------------

        else if (PlayerPrefs.GetInt("operateSteering") == 1){
            // Steering mode takes priority over front-arrow mode; in either mode the button whose
            // name contains the mode word turns white, and every other button, Menu buttons
            // included, turns gray.
            if (name.Contains("Steering")){
                GetComponent<Button>().image.color = Color.white;
            }
            
            else{
                GetComponent<Button>().image.color = Color.gray;
            }
        }

        // --------------------------------

        else if (PlayerPrefs.GetInt("operateFrontArrow") == 1){
            if (name.Contains("Front")){
                GetComponent<Button>().image.color = Color.white;
            }
            
            else{
                GetComponent<Button>().image.color = Color.gray;
            }
        }

        // --------------------------------

        else if (name.Contains("Rear")){
            // With neither flag set, rear mode applies: buttons named with "Rear" turn white, and
            // the others turn gray, except buttons named with "Menu", which keep their color.
            GetComponent<Button>().image.color = Color.white;
        } 

        else if (!name.Contains("Menu")){
            GetComponent<Button>().image.color = Color.gray;
        }
    }

    // ------------------------------------------

    public void onClick_Level(){
        // The loading indicator is requested before the gray check, so it is asked for even on
        // locked buttons; an exception from a missing "myLoading" object is ignored.
        try{GameObject.Find("myLoading").GetComponent<myLoadingToggle>().showLoading(true);}catch{;}
        // myButtonGraphic is assigned only in OnEnable's level-button branch, so this handler
        // relies on isLevelButton being set.
        if(myButtonGraphic.sprite.name.Contains("gray")){}   // SKIP THIS IF IT'S A GRAY BUTTON
        else{
            // Saves the level number for the Level scene to read, before the scene loads.
            PlayerPrefs.SetInt("levelCurrent",thisLevelNum);
            PlayerPrefs.Save();
            SceneManager.LoadScene("Level");
        }
    }

    // ------------------------------------------

    public void onClick_Menu(){
        SceneManager.LoadScene("Landing");
    }

    // ------------------------------------------
}
