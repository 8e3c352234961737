/*
 * Drives one projectile fired by a tower. Start copies speed, damage and blast settings from the
 * assigned Tower, picks the sprite and, for rocket and howitzer shots, sets up particles and a
 * random launch sound. Each unpaused FixedUpdate first moves centerFloat toward the target point,
 * then checks for a hit and applies direct and splash damage. While homing, that point follows a
 * live target. Update copies centerFloat into the transform and emitter positions until isRemove
 * is set, then runs removeWeapon once and fades any ground mark.
 */
using System;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	
	private const	float	  EPSILON 				 = 0.0001f;
	private const	float	  M_PI					 = 3.14159265f;
	private const	float	  M_PI_2				 = 1.57079633f;
	
	/// <summary>
	/// Tower type codes, compared against Tower.UnitType to choose launch setup, removal effects,
	/// and the sound and explosion type passed on.
	/// </summary>
	private const	int		  TOWER_TYPE_BASE        = 100;
	private	const	int		  TOWER_MACHINE_GUN      = 101;
	private const	int		  TOWER_ROCKET_LAUNCHER  = 102;
	private const	int		  TOWER_NITROGEN         = 103;
	private	const	int		  TOWER_LIGHTNING        = 104;
	private const	int		  TOWER_FLAMETHROWER     = 105;
	private const	int		  TOWER_HOWITZER 		 = 106;
	
	private const	float 	  Z_LAYER_MAP 			 =  0f;
	private const	float 	  Z_LAYER_BLOOD 		 =  0f;
	private const	float 	  Z_LAYER_UNIT 			 = -1f;
	private	const	float 	  Z_LAYER_SPARKS		 = -2f;
	private	const	float 	  Z_LAYER_TOWER_MOUNT  	 = -2f;
	private	const	float 	  Z_LAYER_TOWER_FLAMETHROWER = -3f;
	private	const	float 	  Z_LAYER_TOWER 	  	 = -4f;
	private const	float 	  Z_LAYER_MAP_TREES 	 = -5f;
	private const	float 	  Z_LAYER_UNIT_AIR_SHADOW = -6f;
	private const	float 	  Z_LAYER_UNIT_AIR 		 = -7f;	
	private	const	float 	  Z_LAYER_WEAPON 		 = -7f;
	private const	float 	  Z_LAYER_EXPLOSION 	 = -8f;
	
	/// <summary>
	/// Indices into particleEffect; Start and Update assume the child emitters come back from
	/// GetComponentsInChildren with flame first and smoke second.
	/// </summary>
	private const	int       PARTICLE_FLAME		 =  0;
	private const	int       PARTICLE_SMOKE		 =  1;
	
	public	gameEngine		  gEngine;
	
	private	bool			  isHoming				 = false;
	
	/// <summary>
	/// Projectile position in game units; it is divided by scalePoints to get the world position.
	/// </summary>
	public Vector2  		  centerFloat;          
	public Vector2	 		  TargetCoordinateFloat;
	private	float 			  direction				 =  0;
	/// <summary>
	/// Game units moved per FixedUpdate step; it is also the hit tolerance for non-homing shots.
	/// </summary>
	public  float			  Velosity;
	private	int				  UnitType;
	private	float			  FireRadius;
	private	int				  TargetIndex;
	public	float			  Power;
	private	float			  PowerRadius;		 	 
	
	public	tk2dSprite		  sprite;
	public	bool			  isRemove				 = false;
	public	bool			  isDestroy				 = false;
	private	int				  typeSourceUnit;
	
	private Transform 		  myTransform;
	private float			  scalePoints;
	public	Tower			  tower;
	public	UnitEnemy		  unitEnemyTarget		 = null;
	
    private ParticleEmitter[] particleEffect;
	private	Vector3			  flameThrowerPosition;
	private	Vector3			  smokeThrowerPosition;
	
	public	AudioClip		  Rocket_launch_01;
	public	AudioClip		  Rocket_launch_02;
	public	AudioClip		  Rocket_launch_03;
	public	AudioClip		  Rocket_launch_04;
	public	AudioClip		  Rocket_launch_05;
	public	AudioClip		  Howitzer1;
	public	AudioClip		  Howitzer2;
	public	AudioClip		  Howitzer3;
	public	AudioClip		  Howitzer4;
	private	AudioSource		  sndFX;
	
	/// <summary>
	/// Stays zero until setBlackDestroy sets it, so Update fades the sprite only for a ground mark.
	/// </summary>
	public	float			  durationSprite;
	public	float			  durationFadeSprite;
	public	float			  alphaSprite			= 1f;
	private float 			  timeStampSprite		= 0f;
	private float			  deltaSprite			= 0f;
	
	/// <summary>
	/// Seconds the object lives after impact; removeWeapon sets it from particle energy and sound
	/// length, and setBlackDestroy can raise it.
	/// </summary>
	private	float			  MaxEnergyParticle		= 0f;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start ()
	{	
		// Needs the weapon to sit two levels below the object carrying gameEngine, or the next
		// line throws a null reference.
		gEngine = transform.parent.transform.parent.GetComponent<gameEngine>();
		scalePoints 	= gEngine.scalePoints;
		
		typeSourceUnit	= tower.UnitType;
		Velosity 		= tower.WeaponVelosity;
		isRemove		= false;
		isDestroy		= false;
		FireRadius		= tower.FireRadiusWeapon;
		direction    	= 0;
		Power			= tower.PowerCurrent;
		PowerRadius		= tower.PowerRadius;
		
		sprite			= GetComponentInChildren<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(tower.weaponImageName);
		
		myTransform.position = new Vector3(centerFloat.x/scalePoints, centerFloat.y/scalePoints, Z_LAYER_WEAPON);
		Vector2 bPoint = TargetCoordinateFloat - centerFloat;
		direction   = GetAngel(bPoint.x, bPoint.y);
		// Converts the angle from radians to degrees and turns the sprite a half turn from it.
		myTransform.eulerAngles = new Vector3(0, 0, direction * (180/M_PI) + 180);
		
		flameThrowerPosition		= new Vector3(0, 0, 0);
		smokeThrowerPosition		= new Vector3(0, 0, 0);
		particleEffect 				= GetComponentsInChildren<ParticleEmitter>();
		
		sndFX 						= GetComponent<AudioSource>();
		
		switch(typeSourceUnit)
		{
			case (TOWER_ROCKET_LAUNCHER):
				// Rockets home on their target and keep their flame and smoke trails.
				particleEffect[PARTICLE_SMOKE].emit = true;
				particleEffect[PARTICLE_FLAME].emit = true;
				isHoming						    = true;
				
				// Range with int bounds excludes the upper bound, so 0 to 4 picks one of the five
				// launch clips.
				int nRandRocket					    = UnityEngine.Random.Range(0, 5);
				switch(nRandRocket)
				{
					case 0  : sndFX.clip = Rocket_launch_01; sndFX.Play(); break;
					case 1  : sndFX.clip = Rocket_launch_02; sndFX.Play(); break;
					case 2  : sndFX.clip = Rocket_launch_03; sndFX.Play(); break;
					case 3  : sndFX.clip = Rocket_launch_04; sndFX.Play(); break;
					case 4  : sndFX.clip = Rocket_launch_05; sndFX.Play(); break;
				}
				
				break;
			case (TOWER_HOWITZER):
				// Howitzer shells carry no trail; destroyed emitters then compare equal to null,
				// which Update and setDirectionPosition check.
				Destroy(particleEffect[PARTICLE_SMOKE].gameObject);
				Destroy(particleEffect[PARTICLE_FLAME].gameObject);
				isHoming						    = false;
				
				int nRandHowitzer				    = UnityEngine.Random.Range(0, 4);
				switch(nRandHowitzer)
				{
					case 0  : sndFX.clip = Howitzer1; sndFX.Play(); break;
					case 1  : sndFX.clip = Howitzer2; sndFX.Play(); break;
					case 2  : sndFX.clip = Howitzer3; sndFX.Play(); break;
					case 3  : sndFX.clip = Howitzer4; sndFX.Play(); break;
				}
				
				break;
			default:
				isHoming						    = false;
				break;
		}
		
	}
	
	/// <summary>
	/// Linear scan over every object tagged UnitEnemy; returns null when no unitNumber matches.
	/// </summary>
	public UnitEnemy getUnitEnemyFromNumber(int uNumber)
	{
		GameObject[] unitEnemy = GameObject.FindGameObjectsWithTag("UnitEnemy");
		
      	for (int i = 0; i < unitEnemy.Length;  i++ )
      	{
      		UnitEnemy unit = unitEnemy[i].GetComponent<UnitEnemy>();
      		if (uNumber == unit.unitNumber) return unit;
      	}
		
		return null;
	}	
	
	 /// <summary>
	 /// Moves the shot one Velosity step toward the target point. Losing the target ends homing for
	 /// good, and the shot then flies on to the last point it had.
	 /// </summary>
	 void updateWeaponCoordinate()
	 {
	 	if (isRemove) return;
	 	
	 	if (!checkTarget())
	 	{
	 		isHoming = false;
	 	}
	 	else if (isHoming)
	 	{
	 		TargetCoordinateFloat = unitEnemyTarget.centerFloat;
	 	}
	 	
	 	Vector2 a = TargetCoordinateFloat - centerFloat;	 	
	 	a.Normalize(); 
	 		
	 	// For example, from (0,0) toward (30,40) at Velosity 5 the unit vector is (0.6,0.8) and
	 	// the next point is (3,4).
	 	Vector2 bPoint	 		= centerFloat + a * Velosity;
	 	Vector2 b				= bPoint - centerFloat;
		direction				= gEngine.GetAngel(b.x, b.y);
	 	
	 	// Must run before centerFloat is overwritten, since it takes the direction from the old
	 	// and new points.
	 	setDirectionPosition(centerFloat, bPoint);
		
		centerFloat 			= bPoint;
	 }
	 
	 private float getR(Vector2 point1, Vector2 point2)
	 {   
	 	float x 	= point1.x - point2.x;   
	 	float y 	= point1.y - point2.y;   
	 	return Mathf.Sqrt(x * x + y * y);   
	 }  
	 
	 /// <summary>
	 /// True only for distances strictly below r.
	 /// </summary>
	 private bool checkR(Vector2 point1, Vector2 point2, float r)
	 {
	 	if (getR(point1, point2) < r) return true;  	
	 	return false;
	 }
	 
	 /// <summary>
	 /// Decides whether the shot has arrived. Homing shots hit within a third of the target's
	 /// diagonal of its current centre; other shots hit once the target point is within one step. A
	 /// hit marks the shot for removal.
	 /// </summary>
	 void checkWeaponTarget()
	 {
	 	if (isRemove) return;
	 	
	 	if (checkTarget())
	 	{
	 		bool isCheck		= false;
	 		
	 		if (isHoming)
	 		{
	 			float w = unitEnemyTarget.width;
	 			float h = unitEnemyTarget.height;
	 			// For a 30 by 40 target the diagonal is 50, so the margin is about 16.7 units.
	 			float marginCheck = Mathf.Sqrt(w*w + h*h)/3f;
	 			
	 			float r = Vector2.Distance(unitEnemyTarget.centerFloat, centerFloat);
	 			if (r <= marginCheck) isCheck = true;
	 		}
	 		else
	 		{
	 			if (checkR(centerFloat, TargetCoordinateFloat, Velosity + EPSILON)) 
	 			{ 
	 				isCheck		= true;
	 			}
	 		}
	 		
	 		if (isCheck)
	 		{
	 			unitEnemyTarget.typeSourceUnit = typeSourceUnit;
	 			unitEnemyTarget.SendMessage("SubHealthUnitEnemy", Power);
	 			
	 			// Splash reaches ground units other than the direct target within FireRadius,
	 			// scaled linearly by distance against PowerRadius.
	 			if (FireRadius != 0)
	 			{
	 				GameObject[] unitEnemy = GameObject.FindGameObjectsWithTag("UnitEnemy");
		
			      	for (int i = 0; i < unitEnemy.Length;  i++ )
			      	{
			      		UnitEnemy unit = unitEnemy[i].GetComponent<UnitEnemy>();
		      		
			      		if (unit.isAir)		continue;
			      		if (unitEnemyTarget.unitNumber == unit.unitNumber) continue;
	      		
			      		if (checkR(centerFloat, unit.centerFloat, FireRadius))
			      		{
			      			float WeaponToEnemy  = Vector2.Distance(centerFloat, unit.centerFloat);
			      			// For Power 100, PowerRadius 50 and a unit 20 away: 100 * 30 / 50 =
			      			// 60.
			      			float HealthPart	 = (Power * (PowerRadius - WeaponToEnemy))/PowerRadius;
				      		
				      		unit.typeSourceUnit = typeSourceUnit;
				      		unit.SendMessage("SubHealthUnitEnemy", HealthPart);
			      		}
			      	}
	 			}
		      	
				isRemove 				= true;
				unitEnemyTarget			= null;
	 		}
	 	}
	 	else
	 	{
	 		// With no live target the shot still travels to the stored point and is removed there
	 		// without dealing damage.
	 		isHoming	= false;
	 		if (checkR(centerFloat, TargetCoordinateFloat, Velosity + EPSILON)) 
	 		{ 
	 			isRemove		= true;
	 			unitEnemyTarget	= null;
	 		}
	 	}	 
	 }
	
	void FixedUpdate () 
	{
		if (gEngine.isPause) return;
		
		if (!isRemove)
		{
		 	// Movement runs before the hit test, so a hit is judged at the position after this
		 	// step.
		 	updateWeaponCoordinate();
		 	checkWeaponTarget();
		}
	}
	
	void Update()
	{
		if (!isRemove)
		{
			// Renders the state computed in FixedUpdate each frame. Emitters are placed behind the
			// shot by the offsets from setDirectionPosition.
			myTransform.eulerAngles = new Vector3(0, 0, direction * (180/M_PI) + 180);
			myTransform.position = new Vector3(centerFloat.x/scalePoints, centerFloat.y/scalePoints, Z_LAYER_WEAPON);
		
			if (particleEffect[PARTICLE_SMOKE] != null)
				particleEffect[PARTICLE_SMOKE].transform.position = new Vector3(myTransform.position.x - smokeThrowerPosition.x, 	myTransform.position.y - smokeThrowerPosition.y, 	myTransform.position.z);
		
			if (particleEffect[PARTICLE_FLAME] != null)
       			particleEffect[PARTICLE_FLAME].transform.position = new Vector3(myTransform.position.x - flameThrowerPosition.x, 	myTransform.position.y - flameThrowerPosition.y, 	myTransform.position.z);
		}
		else
		{
			// removeWeapon sets isDestroy, so it runs once; later frames only fade the mark.
			if (!isDestroy) 	removeWeapon();
			else
			{
				if (durationSprite != 0)
				{
					deltaSprite 	= Time.time - timeStampSprite;
					
					if (deltaSprite >= durationSprite)
					{
						if (deltaSprite >= durationSprite + durationFadeSprite)
						{
							timeStampSprite = 0;	
						}
						// Alpha drops by 0.01 each rendered frame once durationSprite seconds have
						// passed, so the fade speed follows the frame rate.
						alphaSprite 		= alphaSprite - 0.01f;
						sprite.color 	= new Color(1f, 1f, 1f, alphaSprite);
					}
				}
			}
		}
	}
	
	// установка черного следа от неконтактного снаряда
	public void setBlackDestroy(int iScaleMin, int iScaleMax)
	{
		myTransform.position 	= new Vector3(myTransform.position.x, 
											  myTransform.position.y, 
											  Z_LAYER_MAP);
		
		// Picks one of the sprites black1 to black3; the upper bound of the int Range is excluded.
		int iRand				= UnityEngine.Random.Range(1, 4);
		sprite.spriteId			= sprite.GetSpriteIdByName("black" + iRand.ToString());
		//	fade off смывания следа
		durationSprite			= 8f * (gEngine.FPS/60f);
		durationFadeSprite		= 2;
		
		// With the bounds 180 and 230 used by removeWeapon, the scale runs from 1.80 to 2.29.
		int scale			  	= UnityEngine.Random.Range(iScaleMin, iScaleMax);
		float scaleSnow			= (float)scale/100;
		sprite.transform.localScale = new Vector3(scaleSnow, scaleSnow, 1f);
		float rotationSprite	= UnityEngine.Random.Range(0, 360);
		myTransform.eulerAngles = new Vector3(0, 0, rotationSprite);
		timeStampSprite			= Time.time;
		
		// Keeps the object alive through the mark's display and fade; at FPS 60 that is 8 + 2 = 10
		// seconds.
		if (MaxEnergyParticle < (durationSprite + durationFadeSprite)) MaxEnergyParticle = durationSprite + durationFadeSprite;
	}
	
	/// <summary>
	/// Stores trail offsets of 30 and 50 game units along the flight direction, converted to world
	/// units. Update subtracts them so flame and smoke sit behind the shot. Skipped once no smoke
	/// emitter remains.
	/// </summary>
	private void setDirectionPosition(Vector2 centerPosition, Vector2 targetPosition)
	{
		if (particleEffect[PARTICLE_SMOKE] != null)
		{
			Vector2 aPoint 			= targetPosition - centerPosition;	 	
	 		aPoint.Normalize(); 
			
			flameThrowerPosition 	= aPoint*(30f/scalePoints);
			smokeThrowerPosition 	= aPoint*(50f/scalePoints);
		}
	}
	 
	/// <summary>
	/// Runs once on impact. It asks the explosion object for its effect, stops particle emission
	/// and plays the impact sound. It then schedules destruction after the longest of particle
	/// life, clip length and any ground-mark time.
	/// </summary>
	void removeWeapon()
	{
		if (isDestroy == false) 
		{
			isDestroy = true;
			Explosion.EXPLOSION_DATA explosionData;
			explosionData.position		= centerFloat;
			explosionData.typeOfUnit	= typeSourceUnit;
			explosionData.typeOfTower	= typeSourceUnit;
			gEngine.explosion.SendMessage("setExplosionDestroy", explosionData, 
											      	SendMessageOptions.DontRequireReceiver);
			MaxEnergyParticle = setAutoDestructParticle();
			if (MaxEnergyParticle <  sndFX.clip.length) MaxEnergyParticle = sndFX.clip.length;
			
			SoundExplosion se   	= gameObject.GetComponentInChildren<SoundExplosion>();
			se.isWeapon 			= true;
			se.SendMessage("playSoundExplosion", typeSourceUnit);
			
			// Must follow the MaxEnergyParticle assignments, so the mark's lifetime is included
			// before Destroy uses it.
			if (typeSourceUnit == TOWER_HOWITZER) 		setBlackDestroy(180, 230);
			if (typeSourceUnit == TOWER_ROCKET_LAUNCHER) 	Destroy(sprite.gameObject);
			
			Destroy(gameObject, MaxEnergyParticle + 0.1f);
		}
	}
	 
	/// <summary>
	/// Returns the longest maxEnergy over child emitters and sets both energies to zero, so new
	/// particles get no lifetime. The caller delays destruction by the returned time.
	/// </summary>
	private float setAutoDestructParticle()
	{
		float maxEnergy  = 0f;
		
		ParticleEmitter[] myParticleEffect = this.GetComponentsInChildren<ParticleEmitter>();
		if (myParticleEffect != null)
		{
			for (int i = 0; i < myParticleEffect.Length; i++)
			{
	       			if (maxEnergy < myParticleEffect[i].maxEnergy) maxEnergy = myParticleEffect[i].maxEnergy;
		       		myParticleEffect[i].minEnergy = 0f;
		       		myParticleEffect[i].maxEnergy = 0f;
			}
		}
		
		return maxEnergy;
	}
	
	/// <summary>
	/// Drops the reference once the target is flagged isRemove, so later calls return false without
	/// reading it again.
	/// </summary>
	bool checkTarget()
	{
		if (unitEnemyTarget == null)
			return false;
		
		if(unitEnemyTarget.isRemove)
		{
			unitEnemyTarget = null;
			return false;
		} 
		else return true;
	}
	
	/// <summary>
	/// The angle of the reversed vector, shifted back by a quarter turn, as gameEngine.GetAngel
	/// works it out.
	/// </summary>
	public float GetAngel(float ax, float ay)
	{
		return gEngine.GetAngel(ax, ay);
	}
}
