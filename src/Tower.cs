using UnityEngine;

/// <summary>
/// A tower of the scene, a child of the gameEngine object. While enabled it fires copies of its
/// weapon at the nearest enemy in range; only the rocket launcher reaches air units.
/// </summary>
public class Tower : MonoBehaviour
{
	private const	int		  UPGRADE_STATUS_FREE	 = 0;
	private const	int		  TOWER_ROCKET_LAUNCHER  = 102;
	
	public	bool			  isEnable				 = true;
	public	int				  isUpgrade				 = UPGRADE_STATUS_FREE;
	public	bool			  isShowRadius			 = false;
	
	// 101 machine gun to 106 howitzer, as in Weapon.
	public	int				  UnitType				 = 101;
	public	float			  WeaponVelosity;
	public	float			  FireRadiusWeapon;
	public	float			  PowerCurrent;
	public	float			  PowerRadius;
	public	string			  weaponImageName;
	
	// Range in points and fixed steps between shots.
	public	float			  FireRadius;
	public	int				  FireInterval;
	public	GameObject		  weaponPrefab;
	
	public	Vector2			  centerFloat;
	private	int				  fireCounter;
	private	gameEngine		  gEngine;
	
	void Start ()
	{
		gEngine		= transform.parent.GetComponent<gameEngine>();
		centerFloat	= new Vector2(transform.position.x, transform.position.y) * gEngine.scalePoints;
		fireCounter	= FireInterval;
	}
	
	void FixedUpdate ()
	{
		if (!isEnable || gEngine.isPause || gEngine.isEndLevel) return;
		
		fireCounter++;
		if (fireCounter < FireInterval) return;
		
		UnitEnemy target = getNearestUnitEnemy();
		if (target == null) return;
		fireCounter = 0;
		
		// The weapon becomes this tower's child, so a grandchild of the engine as Weapon.Start needs.
		GameObject weaponObject = Instantiate(weaponPrefab, transform.position, Quaternion.identity) as GameObject;
		weaponObject.transform.parent = transform;
		Weapon weapon				= weaponObject.GetComponent<Weapon>();
		weapon.tower				= this;
		weapon.unitEnemyTarget		= target;
		weapon.centerFloat			= centerFloat;
		weapon.TargetCoordinateFloat = target.centerFloat;
	}
	
	UnitEnemy getNearestUnitEnemy()
	{
		UnitEnemy nearest	= null;
		float distanceMin	= FireRadius;
		GameObject[] unitEnemy = GameObject.FindGameObjectsWithTag("UnitEnemy");
		
		for (int i = 0; i < unitEnemy.Length; i++)
		{
			UnitEnemy unit = unitEnemy[i].GetComponent<UnitEnemy>();
			if (unit.isRemove) continue;
			if (unit.isAir && UnitType != TOWER_ROCKET_LAUNCHER) continue;
			
			float distance = Vector2.Distance(centerFloat, unit.centerFloat);
			if (distance <= distanceMin)
			{
				distanceMin	= distance;
				nearest		= unit;
			}
		}
		return nearest;
	}
}
