using UnityEngine;

public class SpriteEffect : MonoBehaviour {

	public	GameObject SpriteEffectObject;
	
	tk2dAnimatedSprite sprite;
	
	public string imageName=null;
	
	public string animateName;
	
	public bool isAnimate = false;
	
	public float duration = 0;
	
	public float durationFade = 0;
	
	float timeStamp;

	float delta;

	public float alpha = 1.0f;

	public bool isRandomAngle = true;

	public void DestroyWhenTriggerered(tk2dAnimatedSprite aSprite, int clipId)
	{ 
	    Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dAnimatedSprite>();	

		// Animated sprites take their frames from the clip; only static ones use imageName.
		if (!isAnimate && imageName != null){
			sprite.spriteId = sprite.GetSpriteIdByName(imageName);
		}
		
		if (isRandomAngle){
			transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		}
		
		// The callback is set before Play so the end of the clip destroys the object.
		if (isAnimate){			
			sprite.animationCompleteDelegate = 
				new tk2dAnimatedSprite.AnimationCompleteDelegate( DestroyWhenTriggerered );
			sprite.Play(animateName);
		}

		timeStamp = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isAnimate) {
			// A duration of 0 leaves a static sprite on screen indefinitely.
			if (duration != 0) {
				delta = Time.time - timeStamp;
				// Fade starts after duration seconds and removal comes at duration + durationFade.
				// Alpha falls from 1 to 0 over durationFade seconds.
				if (delta >= duration){
					if (delta >= duration + durationFade){
						timeStamp = 0f;
						Destroy(gameObject);
					}
					alpha -= Time.deltaTime / durationFade;
					sprite.color = new Color(1, 1, 1, alpha);
				}
			}
		}
	}
}
