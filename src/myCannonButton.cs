using UnityEngine;

public class myCannonButton : MonoBehaviour
{
    Exploding_Dynamite_ShortFuse myDynamiteScript;
    bool foundBoulder, buttonActivated;

    // ----------------------------------

    void Start(){
        if (myDynamiteScript == null)
            myDynamiteScript = (Exploding_Dynamite_ShortFuse)GameObject.Find("Exploding_Dynamite_ShortFuse").GetComponent("Exploding_Dynamite_ShortFuse");
    }

    // ----------------------------------

    void OnTriggerEnter(Collider debris){
        // Only a collider whose parent is a boulder counts. Failures while lighting the fuse are
        // ignored.
        if(debris.transform.parent != null && debris.transform.parent.name.Contains("boulder")){
            try{myDynamiteScript.lightFuse();}catch{;}
        }
    }
}
