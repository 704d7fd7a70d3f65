/*
 * Blinks myGO in a repeating pattern after startBlinking is called: shown for one second, hidden
 * for one second, then two short flashes, and then the pattern starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myBlinker : MonoBehaviour
{   
    public GameObject myGO;

    // ---------------------------

    public void startBlinking(){
        StartCoroutine(myBlinkController());
    }
    
    IEnumerator myBlinkController(){

        yield return new WaitForSeconds(1.0f);
        myGO.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        myGO.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        myGO.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        myGO.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        myGO.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        myGO.SetActive(true);

        // Starting a new coroutine repeats the pattern with no end; one cycle takes 1 + 1 + 0.2 +
        // 0.1 + 0.2 + 0.1 = 2.6 seconds, and each startBlinking call adds another loop that runs
        // alongside.
        StartCoroutine(myBlinkController());
    }

    // ---------------------------
}
