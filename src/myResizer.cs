/*
 * Resizes a UI element once at Start, measured against a 768-pixel reference height and steered by
 * inspector flags. Below 640 px, grids scale by the height ratio when shouldSpread is set, and
 * other elements halve. Above 640 px, grids scale and fill the screen, while other elements double
 * above 768 px. Finally, shiftLeft or shiftRight sets the x position.
 */
using UnityEngine;


public class myResizer : MonoBehaviour{

	public bool shouldSpread;
	public bool isGrid;
	public bool shiftLeft;
	public bool shiftRight;

	float myHeightRatio;

	void Start () {
		
		// For example, 480 px gives 0.625 and 1536 px gives 2.
		this.myHeightRatio = Screen.height / 768f;
		
		
		// A height of exactly 640 matches neither branch, so only the shift below applies.
		if(Screen.height < 640){
			if(this.isGrid){
				RectTransform myRectTransform = this.GetComponent<RectTransform>();
				if(this.shouldSpread){
					myRectTransform.localScale = new Vector3(myRectTransform.localScale.x * this.myHeightRatio,myRectTransform.localScale.y * this.myHeightRatio,myRectTransform.localScale.z);
					
				}

			}else{
				RectTransform myRectTransform = this.GetComponent<RectTransform>();
				myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x * .5f,myRectTransform.sizeDelta.y * .5f);
			}
			
		}else if(Screen.height > 640){
			
			
			if(this.isGrid){
				RectTransform myRectTransform = this.GetComponent<RectTransform>();
				if(this.shouldSpread){
					myRectTransform.localScale = new Vector3(myRectTransform.localScale.x * this.myHeightRatio,myRectTransform.localScale.y * this.myHeightRatio,myRectTransform.localScale.z);
							
				}
				
				// At 1536 px the height becomes 1536/2 - 80/2 = 728. With the scale of 2 above,
				// that is 1456, which is the screen minus 80.
				myRectTransform.sizeDelta = new Vector2(Screen.width,(Screen.height / this.myHeightRatio ) - (80 / this.myHeightRatio));
			}else if(Screen.height > 768){
				RectTransform myRectTransform = this.GetComponent<RectTransform>();
				myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x * 2f,myRectTransform.sizeDelta.y * 2f);
				if(this.shouldSpread){
					myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x * 2f,myRectTransform.localPosition.y,myRectTransform.localPosition.z);
				}
			}
		}
		
		if(this.shiftLeft){
			RectTransform myRectTransform = this.GetComponent<RectTransform>();
			// These set absolute x positions as fractions of screen width, replacing any x set
			// above.
			myRectTransform.localPosition = new Vector3(Screen.width * -.25f,myRectTransform.localPosition.y,myRectTransform.localPosition.z);
		}else if(this.shiftRight){
			RectTransform myRectTransform = this.GetComponent<RectTransform>();
			myRectTransform.localPosition = new Vector3(Screen.width * .20f,myRectTransform.localPosition.y,myRectTransform.localPosition.z);
		}
		
	}
}
