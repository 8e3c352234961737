/*
 * Shows one sprite effect that either plays an animation and destroys itself when it completes, or
 * holds a still image for duration and then fades out.
 */
using UnityEngine;

public class SpriteAnimateEffect : MonoBehaviour {

	public GameObject SpriteEffectObject;
	
	tk2dAnimatedSprite sprite;
	
	public string imageName;
	
	public string animateName;
	
	public bool isAnimate = false;
	
	public int duration = 0;
	
	public int durationFade = 0;
	
	int counter = 0;

	int counterFade = 0;

	public float r;
	public float g;
	public float b;
	public float a;

	public void DestroyWhenTriggerered(tk2dAnimatedSprite aSprite, int clipId)
	{ 
	    Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
		r = 255f;
		g = 255f;
		b = 255f;
		a = 255f;
		
		sprite = GetComponent<tk2dAnimatedSprite>();	
		sprite.spriteId = sprite.GetSpriteIdByName(imageName);
		if (isAnimate){
			sprite.Play(animateName);
		}
		
		counter = 0;
		counterFade = 0;
		
		if (isAnimate){
			sprite.animationCompleteDelegate = 
				new tk2dAnimatedSprite.AnimationCompleteDelegate( DestroyWhenTriggerered );
		}
	}
	
	// Update is called once per frame
	void Update () {
		counter++;
		if (counter == 60){
			counter = 0;
			if (duration != 0){
				duration--;
			}
			
			if (duration == 0){
				if (durationFade != 0){
					durationFade--;
				}
				if (durationFade == 0 && a <= 0){
					Destroy(gameObject);
				}
			}
		}
		if (duration == 0){
			if (durationFade != 0){
				counterFade ++;
			}
			// Alpha starts at 255 and drops by 1 per Update once duration is 0, and removal is
			// checked only at 60-call boundaries. With duration 2 and durationFade 0, duration
			// reaches 0 at call 120, alpha reaches 0 at call 374, and the object goes at call 420.
			if ( a > 0){
				a -=1;
			}
		}
		
		
		if (isAnimate == false && duration == 0){	
			// The channels count 0..255 here; Color takes 0..1.
			sprite.color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}
	}
}
