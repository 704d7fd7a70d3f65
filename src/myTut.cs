/*
 * Steps through a three-arrow tutorial. Start shows only the first arrow and sets it blinking, and
 * doneTut hides the current arrow. nextTut advances to the next arrow, shows it and starts it
 * blinking, but shows nothing once it has moved past the third.
 */
using UnityEngine;

public class myTut : MonoBehaviour {

    public GameObject myArrow1;
    public GameObject myArrow2;
    public GameObject myArrow3;

    private GameObject[] myArrows;
    private int currentArrow;
    private int totalArrows = 3;
	// Use this for initialization
	void Start ()
    {
        myArrow1.SetActive(true);
        myArrow2.SetActive(false);
        myArrow3.SetActive(false);

        myArrows = new GameObject[totalArrows];
        myArrows[0] = myArrow1;
        myArrows[1] = myArrow2;
        myArrows[2] = myArrow3;
        
        startTut();
    }

    public void startTut()
    {
        myBlinker bscript = myArrows[0].GetComponent<myBlinker>();
        bscript.startBlinking();
    }

    public void doneTut()
    {

        try
        {
            // After nextTut has moved past the last arrow, the index is out of range here; the
            // error is caught and nothing is hidden.
            myArrows[currentArrow].SetActive(false);
        }
        catch(System.Exception e)
        {

        }
    }

    public void nextTut()
    {
        currentArrow++;
        if (currentArrow < totalArrows)
        {
            myArrows[currentArrow].SetActive(true);

            myBlinker bscript = myArrows[currentArrow].GetComponent<myBlinker>();
            bscript.startBlinking();
        }
        

    }

}
