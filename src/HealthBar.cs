/*
 * Spawns a health bar manager at this position, sets the first value to 1, tints the first colour
 * translucent green and shows this bar.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour 
{
	public float[] values;
	public GameObject healthBarManagerPrefab;	
	public GameObject healthBarManagerObject;

	// Use this for initialization
	void Start () 
	{
		values[0]=1;
		healthBarManagerObject=Instantiate(healthBarManagerPrefab, transform.position, Quaternion.identity) as GameObject;
		HealthBarManager healthBar=healthBarManagerObject.GetComponent<HealthBarManager>();
		healthBar.colors[0]=new Color(0,1,0,0.6f);
		healthBar.Show(this);

	}
}
