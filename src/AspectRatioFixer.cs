using UnityEngine;

public class AspectRatioFixer : MonoBehaviour {
 
	public bool RespectRatio = true;	//If true, it will rescale respecting original aspect ratio

	// Use this for initialization
	void Awake () {
		if(RespectRatio){					//if we have to respect the original aspect ratio enable this
			float currentWidth = Screen.width;
			float currentHeight = Screen.height;
			float currentAspect = currentWidth / currentHeight;
			// Uniform scale keeps proportions: on a 1080x1920 screen the aspect 0.5625 over the
			// master 640/960 ≈ 0.667 gives about 0.84 times the current x scale.
			float xFactor = currentAspect * transform.localScale.x / (Constants.MASTER_RESOLUTION_X / Constants.MASTER_RESOLUTION_Y);
			
			transform.localScale = new Vector3(xFactor,xFactor,xFactor);
			
		}else{											//otherwise enable this
			// Stretches each axis separately, so proportions change when the screen ratio differs
			// from 640x960.
			float newX = ((Screen.width * transform.localScale.x)/Constants.MASTER_RESOLUTION_X);
			float newY = ((Screen.height * transform.localScale.y)/Constants.MASTER_RESOLUTION_Y);
			transform.localScale = new Vector3(newX,newY,1);
		}
	}
}
