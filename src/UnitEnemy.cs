using UnityEngine;

/// <summary>
/// An enemy walking its lane. Weapons send it SubHealthUnitEnemy; at the lane's end it costs the
/// player health, and at no health it pays its money and explodes.
/// </summary>
public class UnitEnemy : MonoBehaviour
{
	private const	float 	  Z_LAYER_UNIT 			 = -1f;
	private const	float 	  Z_LAYER_UNIT_AIR 		 = -7f;
	
	public	gameEngine		  gEngine;
	public	int				  UnitType;
	public	int				  unitNumber;
	public	Vector2			  centerFloat;
	public	float			  HealthFull;
	public	float			  HealthCurrent;
	public	float			  width;
	public	float			  height;
	public	bool			  isAir;
	public	bool			  isRemove				 = false;
	// The tower type whose weapon hit last.
	public	int				  typeSourceUnit;
	public	tk2dSprite		  sprite;
	
	private	float			  Velosity;
	private	int				  HealthDamage;
	private	int				  Money;
	private	Vector2[]		  pathPoints;
	private	int				  pathIndex;
	private	HealthProgressBar healthProgressBar;
	private	ProgressBarHealth progressBarHealth;
	
	/// <summary>
	/// Sets the unit up from its roster entry (type is 1-based) on its lane, which holds points.
	/// </summary>
	public void InitUnitEnemy(gameEngine engine, int type, LevelData.UNIT_ENEMY_DATA data, float healthCoefficient, Vector2[] lane, int number)
	{
		gEngine			= engine;
		UnitType		= type;
		unitNumber		= number;
		HealthFull		= data.HEALTH * healthCoefficient;
		HealthCurrent	= HealthFull;
		HealthDamage	= data.HEALTH_DAMAGE;
		Money			= data.MONEY;
		Velosity		= data.VELOSITY;
		width			= data.width;
		height			= data.height;
		isAir			= data.isAir;
		pathPoints		= lane;
		pathIndex		= 1;
		centerFloat		= lane[0];
		
		sprite			= GetComponentInChildren<tk2dSprite>();
		sprite.spriteId	= sprite.GetSpriteIdByName(data.imageName);
		healthProgressBar = GetComponent<HealthProgressBar>();
		progressBarHealth = GetComponentInChildren<ProgressBarHealth>();
		updatePosition();
	}
	
	void FixedUpdate ()
	{
		if (isRemove || gEngine.isPause || gEngine.isEndLevel) return;
		
		// Walks VELOSITY points along the lane, over as many of its vertices as that takes.
		float step = Velosity;
		while (step > 0 && pathIndex < pathPoints.Length)
		{
			Vector2 toNext	= pathPoints[pathIndex] - centerFloat;
			float distance	= toNext.magnitude;
			if (distance <= step)
			{
				centerFloat	= pathPoints[pathIndex];
				pathIndex++;
				step	   -= distance;
			}
			else
			{
				centerFloat	= centerFloat + toNext * (step / distance);
				step		= 0;
			}
		}
		
		if (pathIndex >= pathPoints.Length)
		{
			isRemove = true;
			gEngine.subHealth(HealthDamage);
			Destroy(gameObject);
		}
	}
	
	void Update ()
	{
		updatePosition();
	}
	
	void updatePosition()
	{
		transform.position = new Vector3(centerFloat.x / gEngine.scalePoints, centerFloat.y / gEngine.scalePoints,
										 isAir ? Z_LAYER_UNIT_AIR : Z_LAYER_UNIT);
	}
	
	public void SubHealthUnitEnemy(float power)
	{
		if (isRemove) return;
		
		HealthCurrent -= power;
		healthProgressBar.isShow = true;
		progressBarHealth.gameObject.SetActiveRecursively(true);
		progressBarHealth.progress	= Mathf.Max(HealthCurrent, 0) / HealthFull;
		progressBarHealth.time		= Time.time + 2f;
		progressBarHealth.ShowProgress();
		
		if (HealthCurrent > 0) return;
		
		HealthCurrent	= 0;
		isRemove		= true;
		gEngine.addMoney(Money);
		
		Explosion.EXPLOSION_DATA explosionData;
		explosionData.position		= centerFloat;
		explosionData.typeOfUnit	= UnitType;
		explosionData.typeOfTower	= typeSourceUnit;
		gEngine.explosion.SendMessage("setExplosionDestroy", explosionData, SendMessageOptions.DontRequireReceiver);
		
		// The sound leaves the unit so that it plays on after the unit is gone.
		SoundExplosion se		= GetComponentInChildren<SoundExplosion>();
		se.transform.parent		= null;
		se.SendMessage("playSoundExplosion", UnitType);
		
		Destroy(gameObject);
	}
}
