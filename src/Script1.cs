/*
 * Spawns the flamethrower prefab at this object's position and from the first frame keeps its
 * effect running and aimed from this object toward a fixed world point.
 */
using UnityEngine;

public class Script1 : MonoBehaviour 
{
	public GameObject FlamethrowerPrefab;	
	public GameObject Flamethrower;
	
	private	EffectProjectedBehaviour _effectBehaviour;
	private bool isStart=false;
	
	void Start () 
	{
		Flamethrower=Instantiate(FlamethrowerPrefab, transform.position, Quaternion.identity) as GameObject;
		_effectBehaviour=Flamethrower.GetComponent<EffectProjectedBehaviour>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Starts the effect once; later frames only refresh its direction.
		if(!isStart)
		{
			isStart=true;
			_effectBehaviour.StartEffect(new Vector3(-15.97429f, 0.05000082f, -2.26539f)-transform.position);			
		}
		_effectBehaviour._effectDirection=new Vector3(-15.97429f, 0.05000082f, -2.26539f)-transform.position;	
	}
}
