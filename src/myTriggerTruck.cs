/*
 * Calls the game controller's showComplete once the buckets no longer hold gold. The first object
 * whose parent's name contains "Gold" starts a cycle. Two seconds later, each selected bucket's
 * trigger area is switched on and asked to detect its debris, and the results come back through
 * debrisDetectionComplete. scanDebris then collects and clears the bucket lists and switches the
 * trigger areas off. If any debris name contains "Gold" it starts another cycle; otherwise it
 * calls showComplete, which is also called at once when no bucket is selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class myTriggerTruck : MonoBehaviour
{

    private myGameController myGameControllerScript;
    private FrontBucket FrontBucketScript;
    private RearBucket RearBucketScript;
    private myTriggerBucket myTriggerBucket_front;
    private myTriggerBucket myTriggerBucket_rear;

    private List<GameObject> myDebrisListCopy = new List<GameObject>();
    private float debrisDetectionCount;
    private bool foundGoldInShovel;
    private bool foundShovel;
    private bool trackingGold;

    void Start()
    {
        myGameControllerScript = GameObject.Find("GameController").GetComponent<myGameController>();

        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            FrontBucketScript = GameObject.Find("FrontBucket").GetComponent<FrontBucket>();
        }

        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            RearBucketScript = GameObject.Find("RearBucket").GetComponent<RearBucket>();
        }
    }

    void OnTriggerEnter(Collider debris)
    {
        // The parent's name is matched, not the collider's. Only the first gold starts a scan
        // cycle; that cycle runs until the level completes.
        if (debris.transform.parent != null && debris.transform.parent.name.Contains("Gold") && !trackingGold)
        {
            trackingGold = true;
            StartCoroutine(myGoldTracker());
        }
    }

    IEnumerator myGoldTracker()
    {
        yield return new WaitForSeconds(2.0f);


        foundGoldInShovel = false;
        debrisDetectionCount = 0;
        foundShovel = false;

        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            foundShovel = true;

            // The bucket script is looked up again if Start did not set it.
            if (FrontBucketScript == null)
            {
                FrontBucketScript = GameObject.Find("FrontBucket").GetComponent<FrontBucket>();
            }
            FrontBucketScript.activateTriggerArea(true);
            
            myTriggerBucket_front = GameObject.Find("TriggerArea_front").GetComponent<myTriggerBucket>();

            myTriggerBucket_front.detectDebrisInBucket("truck");
        }

        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            foundShovel = true;

            if(RearBucketScript == null)
            {
                RearBucketScript = GameObject.Find("RearBucket").GetComponent<RearBucket>();
            }
            RearBucketScript.activateTriggerArea(true);
            
            myTriggerBucket_rear = GameObject.Find("TriggerArea_rear").GetComponent<myTriggerBucket>();
            
            myTriggerBucket_rear.detectDebrisInBucket("truck");
        }

        if (!foundShovel)
        {
            myGameControllerScript.showComplete();
        }
    }

    /// <summary>
    /// Example: with both buckets selected, the second callback triggers the scan; if either
    /// setting is 1, the first callback already does. The count resets at the start of each cycle.
    /// </summary>
    public void debrisDetectionComplete()
    {
        debrisDetectionCount++;

        if ((PlayerPrefs.GetInt("jackhammerSet") == 0 && debrisDetectionCount > 1) || 
            (PlayerPrefs.GetInt("forkliftSet") == 0 && debrisDetectionCount > 1) ||
            (PlayerPrefs.GetInt("forkliftSet") == 1 && debrisDetectionCount > 0)
            ||
            (PlayerPrefs.GetInt("jackhammerSet") == 1 && debrisDetectionCount > 0)
            )
        {
            scanDebris();
        }
    }

    void scanDebris()
    {
        myDebrisListCopy.Clear();


        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            myDebrisListCopy.AddRange(myTriggerBucket_front.myDebrisList);
            myTriggerBucket_front.myDebrisList.Clear();
        }
        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            myDebrisListCopy.AddRange(myTriggerBucket_rear.myDebrisList);
            myTriggerBucket_rear.myDebrisList.Clear();
        }

        // The search stops at the first debris whose name contains "Gold"; foundGoldInShovel was
        // reset when the cycle began.
        foreach (GameObject i in myDebrisListCopy) {
            if (i.name.Contains("Gold"))
            {
                foundGoldInShovel = true;
                break;
            }
        }


        if (PlayerPrefs.GetInt("forkliftSet") == 0)
        {
            if(FrontBucketScript == null)
            {
                FrontBucketScript = GameObject.Find("FrontBucket").GetComponent<FrontBucket>();
            }
            FrontBucketScript.activateTriggerArea(false);
        }

        if (PlayerPrefs.GetInt("jackhammerSet") == 0)
        {
            if (RearBucketScript == null)
            {
                RearBucketScript = GameObject.Find("RearBucket").GetComponent<RearBucket>();
            }
            RearBucketScript.activateTriggerArea(false);
        }



        


        if (foundGoldInShovel) {
            StartCoroutine(myGoldTracker());
        } else
        {
            myGameControllerScript.showComplete();
        }
    }


}
