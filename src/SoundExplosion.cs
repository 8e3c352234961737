/*
 * Plays one explosion sound chosen by the type code of a destroyed unit or tower, then removes its
 * own GameObject when playback ends. playSoundExplosion picks a random clip from a range that
 * depends on the type and starts the AudioSource, and Update watches for the clip to stop.
 */
using UnityEngine;

public class SoundExplosion : MonoBehaviour {
	
	// 单位类型
	private const int UNIT_TYPE_1				= 1;

	private const int UNIT_TYPE_2				= 2;
	
	private const int UNIT_TYPE_3				= 3;
	
	private const int UNIT_TYPE_4				= 4;
	
	private const int UNIT_TYPE_5				= 5;
	
	private const int UNIT_TYPE_6				= 6;
	
	private const int UNIT_TYPE_7				= 7;
	
	private const int UNIT_TYPE_8				= 8;
	
	private const int UNIT_TYPE_9				= 9;
	
	private const int UNIT_TYPE_10				= 10;
	
	private const int UNIT_TYPE_AIR_1			= 11;
	
	private const int UNIT_TYPE_AIR_2			= 12;
	
	private const int UNIT_TYPE_AIR_3			= 13;

	private const int UNIT_TYPE_AIR_4			= 14;
	
	private const int UNIT_TYPE_AIR_5			= 15;
	
	// 50\51\52进化后的boss
	private const int UNIT_TYPE_BOSS_1			= 16;
	
	private const int UNIT_TYPE_BOSS_2			= 17;
	
	private const int UNIT_TYPE_BOSS_3			= 18;
	
	
	// 炮台类型
	private const int TOWER_TYPE_BASE			= 100;
	
	/// <summary>
	/// Tower codes start at 100, apart from the unit codes; only the rocket launcher and howitzer
	/// have sounds below.
	/// </summary>
	private const int TOWER_MACHINE_GUN			= 101;

	private const int TOWER_ROCKET_LAUNCHER		= 102;
	
	private const int TOWER_NITROGEN			= 103;

	private const int TOWER_LIGHTNING			= 104;

	private const int TOWER_FLAMETHROWER		= 105;

	private const int TOWER_HOWITZER			= 106;
	
	/// <summary>
	/// Start replaces this with the AudioSource on the same GameObject.
	/// </summary>
	public AudioSource sndFX;	// 音效	
	
	/// <summary>
	/// Clips 1 to 14 form a numbered pool, and each type group below draws from part of it.
	/// </summary>
	public AudioClip SOUND_EXPLOSION_01; // 爆炸声1
	
	public AudioClip SOUND_EXPLOSION_02; // 爆炸声2
	
	public AudioClip SOUND_EXPLOSION_03; // 爆炸声3
	
	public AudioClip SOUND_EXPLOSION_04; // 爆炸声4
	
	public AudioClip SOUND_EXPLOSION_05; // 爆炸声5
	
	public AudioClip SOUND_EXPLOSION_06; // 爆炸声6
	
	public AudioClip SOUND_EXPLOSION_07; // 爆炸声7
	
	public AudioClip SOUND_EXPLOSION_08; // 爆炸声8
	
	public AudioClip SOUND_EXPLOSION_09; // 爆炸声9
	
	public AudioClip SOUND_EXPLOSION_10; // 爆炸声10
	
	public AudioClip SOUND_EXPLOSION_11; // 爆炸声11
	
	public AudioClip SOUND_EXPLOSION_12; // 爆炸声12
	
	public AudioClip SOUND_EXPLOSION_13; // 爆炸声13
	
	public AudioClip SOUND_EXPLOSION_14; // 爆炸声14
	
	public AudioClip SOUND_UNIT_1_BLOOD_01; // 1号士兵中弹
	
	public AudioClip SOUND_UNIT_1_BLOOD_02; // 1号士兵中弹
	
	public AudioClip SOUND_UNIT_1_BLOOD_03; // 1号士兵中弹
	
	public AudioClip SOUND_UNIT_1_BLOOD_04; // 1号士兵中弹
	
	public AudioClip SOUND_UNIT_1_BLOOD_05; // 1号士兵中弹
	
	public AudioClip SOUND_UNIT_2_BLOOD_01; // 2号士兵中弹

	public AudioClip SOUND_UNIT_2_BLOOD_02; // 2号士兵中弹
	
	public AudioClip SOUND_UNIT_2_BLOOD_03; // 2号士兵中弹

	public AudioClip SOUND_UNIT_2_BLOOD_04; // 2号士兵中弹

	public bool isWeapon;

	/// <summary>
	/// Set once playback begins, so Update does not destroy the object before a clip has been
	/// started.
	/// </summary>
	private bool isStartPlay;

	// Use this for initialization
	void Start () {
		sndFX = GetComponent<AudioSource>(); 
	}
	
	// Update is called once per frame
	void Update () {
		// isPlaying turns false when the clip ends, and the object removes itself then.
		if (isStartPlay == true && sndFX.isPlaying == false) {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// unitType is one of the type codes above; the chosen clip replaces whatever sndFX held.
	/// </summary>
	public void playSoundExplosion(int unitType){
		switch (unitType){
		// Types 1 and 2 play no sound, so nothing would start for Update to wait on; the object goes
		// at the end of the frame.
		case UNIT_TYPE_1:	// 1阶段士兵
		case UNIT_TYPE_2:	// 2阶段士兵
			Destroy(gameObject);
			return;
		case UNIT_TYPE_3:	// 1阶段坦克	
		case TOWER_ROCKET_LAUNCHER:
			// 爆炸声，随机出现
 			int r_tower1 = Random.Range(0,4);
        	// Random.Range with ints excludes the maximum, so (0,4) yields 0 to 3 and picks one of
        	// clips 1, 2, 4 and 5; clip 3 is not in this group.
        	switch (r_tower1){
        	case 0: // 爆炸声音1
           		sndFX.clip = SOUND_EXPLOSION_01;
            	break;

        	case 1: // 爆炸声音2
				sndFX.clip = SOUND_EXPLOSION_02;
            	break;

        	case 2: // 爆炸声音4
          		sndFX.clip = SOUND_EXPLOSION_04;
             	break;

        	case 3: // 爆炸声音5
           		sndFX.clip = SOUND_EXPLOSION_05;
           		break;
       		} 
			break;
		// Types 4 and 5 and the first two air types share the widest pool.
		case UNIT_TYPE_4:	// 1阶段g-6
		case UNIT_TYPE_5:
		case UNIT_TYPE_AIR_1:	// 1阶段飞机
		case UNIT_TYPE_AIR_2:
			// Range (0,12) gives 0 to 11, covering clips 1 to 12 with equal chance.
			int r1 = Random.Range(0,12);
        	switch (r1){
        	case 0: // 爆炸声音1
           		sndFX.clip = SOUND_EXPLOSION_01;
            	break;

        	case 1: // 爆炸声音2
				sndFX.clip = SOUND_EXPLOSION_02;
            	break;

        	case 2: // 爆炸声音3
           		sndFX.clip = SOUND_EXPLOSION_03;
           		break;

        	case 3: // 爆炸声音4
          		sndFX.clip = SOUND_EXPLOSION_04;
             	break;

        	case 4: // 爆炸声音5
           		sndFX.clip = SOUND_EXPLOSION_05;
           		break;

			case 5: // 爆炸声音6
				sndFX.clip = SOUND_EXPLOSION_06;
				break;
		
			case 6: // 爆炸声音7
				sndFX.clip = SOUND_EXPLOSION_07;
				break;

			case 7: // 爆炸声音8
				sndFX.clip = SOUND_EXPLOSION_08;
				break;
			
			case 8: // 爆炸声音9
				sndFX.clip = SOUND_EXPLOSION_09;
				break;

			case 9: // 爆炸声音10
				sndFX.clip = SOUND_EXPLOSION_10;
				break;
				
			case 10: // 爆炸声音11
				sndFX.clip = SOUND_EXPLOSION_11;
				break;
			case 11: // 爆炸声音12
				sndFX.clip = SOUND_EXPLOSION_12;
				break;
       		}     	
			break;
		case UNIT_TYPE_6:	// 2阶段坦克
			// Range (0,7) gives 0 to 6, mapped to clips 6 to 12.
			int r2 = Random.Range(0,7);
        	switch (r2){
			case 0: // 爆炸声音6
				sndFX.clip = SOUND_EXPLOSION_06;
				break;
		
			case 1: // 爆炸声音7
				sndFX.clip = SOUND_EXPLOSION_07;
				break;

			case 2: // 爆炸声音8
				sndFX.clip = SOUND_EXPLOSION_08;
				break;
			
			case 3: // 爆炸声音9
				sndFX.clip = SOUND_EXPLOSION_09;
				break;

			case 4: // 爆炸声音10
				sndFX.clip = SOUND_EXPLOSION_10;
				break;
				
			case 5: // 爆炸声音11
				sndFX.clip = SOUND_EXPLOSION_11;
				break;
			case 6: // 爆炸声音12
				sndFX.clip = SOUND_EXPLOSION_12;
				break;
       		}     	
			break;
		case UNIT_TYPE_7:	// 3阶段坦克
		case UNIT_TYPE_8:	
		case UNIT_TYPE_AIR_3:	// 2阶段飞机
		case UNIT_TYPE_AIR_4:
		case TOWER_HOWITZER:
			// These types use the same clips 6 to 12 as UNIT_TYPE_6.
			int r3 = Random.Range(0,7);
        	switch (r3){
			case 0: // 爆炸声音6
				sndFX.clip = SOUND_EXPLOSION_06;
				break;
		
			case 1: // 爆炸声音7
				sndFX.clip = SOUND_EXPLOSION_07;
				break;

			case 2: // 爆炸声音8
				sndFX.clip = SOUND_EXPLOSION_08;
				break;
			
			case 3: // 爆炸声音9
				sndFX.clip = SOUND_EXPLOSION_09;
				break;

			case 4: // 爆炸声音10
				sndFX.clip = SOUND_EXPLOSION_10;
				break;
				
			case 5: // 爆炸声音11
				sndFX.clip = SOUND_EXPLOSION_11;
				break;
			case 6: // 爆炸声音12
				sndFX.clip = SOUND_EXPLOSION_12;
				break;
       		}     	
			break;
		case UNIT_TYPE_9:	// boss1
		case UNIT_TYPE_10:	// boss2
		case UNIT_TYPE_AIR_5:	// 3阶段飞机
		case UNIT_TYPE_BOSS_1:
		case UNIT_TYPE_BOSS_2:	
			// Range (0,9) adds clips 13 and 14 to the 6 to 12 set, so only this group can play
			// them.
			int r4 = Random.Range(0,9);
        	switch (r4){
			case 0: // 爆炸声音6
				sndFX.clip = SOUND_EXPLOSION_06;
				break;
		
			case 1: // 爆炸声音7
				sndFX.clip = SOUND_EXPLOSION_07;
				break;

			case 2: // 爆炸声音8
				sndFX.clip = SOUND_EXPLOSION_08;
				break;
			
			case 3: // 爆炸声音9
				sndFX.clip = SOUND_EXPLOSION_09;
				break;

			case 4: // 爆炸声音10
				sndFX.clip = SOUND_EXPLOSION_10;
				break;
				
			case 5: // 爆炸声音11
				sndFX.clip = SOUND_EXPLOSION_11;
				break;
			case 6: // 爆炸声音12
				sndFX.clip = SOUND_EXPLOSION_12;
				break;
			case 7: // 爆炸声音13
				sndFX.clip = SOUND_EXPLOSION_13;
				break;
			case 8: // 爆炸声音14
				sndFX.clip = SOUND_EXPLOSION_14;
				break;
       		}
			break;
		// Codes with no case land here, such as UNIT_TYPE_BOSS_3 and every tower except the rocket
		// launcher and howitzer.
		default:
			// Destroy is deferred to the end of the frame, so execution continues to Play below
			// with whatever clip sndFX already holds.
			Destroy(gameObject);
			break;
		}
		// Every path except types 1 and 2 reaches this Play.
		sndFX.Play();
		isStartPlay = true;
	}

}
