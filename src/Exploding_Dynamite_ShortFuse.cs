using UnityEngine;
using System.Collections;

public class Exploding_Dynamite_ShortFuse : MonoBehaviour {

 public myCannon myCannonScript;
 public GameObject FuseCentre;
 public Light FuseLight;
 public ParticleSystem ExplodeVideoParticles;
 public GameObject ExplodeImage;
 public ParticleSystem SparkTrailsParticles;
 public ParticleSystem SparkParticles;
public AudioSource ExplodeAudio;
public GameObject Bomb;
public GameObject FuseObject;
public AudioSource BurningFuseAudio;
private float fuselightintensity = 0.4f;
public Light ExplodeLight;

	 private float offset;	
     private float explodeset;
     private float explodehalt;
     private float nobomb;
     private float fadeEnd;
     private float t;
     private float fadeStart = 1.5f;
     private float fadeTime = 1f;
     private float fuseLit;
 void Start() {
    //Hides the explosion image until the dynamite explodes.
     ExplodeImage.SetActive(false);
}

void Update() {

}

IEnumerator Fuse() {

 while(offset <0.43f) {
     // The fuse burns at 0.44 per second until offset reaches 0.43, which takes about 0.98
     // seconds.
     offset += Time.deltaTime * 0.44f ;
     Renderer component = FuseObject.GetComponent<Renderer>();
     component.material.SetTextureOffset ("_MainTex", new Vector2(offset,0));
         // This stays 1 until spawnDynamite runs, so lightFuse ignores new lights while the fuse
         // burns or the stick is exploded.
         fuseLit = 1;
         yield return 0;
}

  // spawnDynamite sets explodehalt to 1, so a respawn during burning ends the loop without an
  // explosion.
  if (explodehalt  != 1f) {
     explodeset = 1f;
     Explosion();
 
 }
 
offset = 0;

}

 public void lightFuse() {
 
 if (nobomb != 1.0F && fuseLit!= 1.0F ) {
    //Resets the length of the fuse
     offset =  0;
     
     //Starts the fuse and plays burning fuse audio.
    StartCoroutine("Fuse");
    BurningFuseAudio.Play();
    FuseCentre.SetActive(true);
    explodehalt = 0;
    explodeset = 0;
    
  }


}

void Explosion () {
//Cannon gun shoots gold
      myCannonScript.shootGold();

//Exploding_Dynamite_ShortFuse explosion
    FuseCentre.SetActive(false);
    
    //The appearance of the dynamite disappears.
    Bomb.SetActive(false);
    
  
    explodeset =  0;
    //Displays the texture of explosion.
    ExplodeImage.SetActive(true);
  
    // The image hides after 0.3 seconds, well before the 2-second respawn.
    StartCoroutine(explodeFadeout());
    ExplodeAudio.Play();

    //Activates the enumarator respawnDynamite
       StartCoroutine(respawnDynamite());

}

void spawnDynamite () {
    explodehalt = 1;
    explodeset = 0;
     
    // This is above 0.43, so any Fuse loop still running exits on its next frame.
    offset = 0.5F;
    
    //Displays the dynamite, keeps the fuse gameobject active, and hides the explosion.
    Bomb.SetActive(true);
    FuseObject.SetActive(true);
    FuseCentre.SetActive(false);
    // The material offset goes back to 0 so the fuse looks unburnt again.
    FuseObject.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(0,0));
    ExplodeImage.SetActive(false);
     BurningFuseAudio.Stop();
    nobomb = 0;
    fuseLit = 0;
}

IEnumerator respawnDynamite() {
    
       //The seconds to wait before respawning the dynamite with all the normal abilities.
        yield return new WaitForSeconds(2);
        
        //This calls on the method void spawnDynamite.
       spawnDynamite();

}


IEnumerator explodeFadeout() {

    //This waits .3f seconds before it turns off the texture (image).
        yield return new WaitForSeconds(0.3f);
        ExplodeImage.SetActive(false);
}

}
