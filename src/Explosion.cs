/*
 * Spawns death and impact effects at positions given in engine coordinates, dividing them by the
 * engine's scalePoints to place prefabs in world space. setExplosionDestroy reads the unit and
 * tower codes from an EXPLOSION_DATA, chooses sprite, blood or particle effects, and scales
 * particle size by the current frame rate. createParticleExplosion then routes each type code to a
 * Detonator-based helper. Every spawned object is parented to this transform. Start must run
 * before any call, since it caches gameEngine and scalePoints.
 */
using System;
using UnityEngine;

public class Explosion : MonoBehaviour {
    /// <summary>
    /// Tower codes 101–106 lie outside the unit range 1–18, so the towerType == unitType test in
    /// setExplosionDestroy holds for them only when both fields carry the same tower code.
    /// </summary>
    private const int TOWER_TYPE_BASE = 100;
    private const int TOWER_MACHINE_GUN = 101;
    private const int TOWER_ROCKET_LAUNCHER = 102;
    private const int TOWER_NITROGEN = 103;
    private const int TOWER_LIGHTNING = 104;
    private const int TOWER_FLAMETHROWER = 105;
    private const int TOWER_HOWITZER = 106;

    private const int UNIT_TYPE_1 = 1;
    private const int UNIT_TYPE_2 = 2;
    private const int UNIT_TYPE_3 = 3;
    private const int UNIT_TYPE_4 = 4;
    private const int UNIT_TYPE_5 = 5;
    private const int UNIT_TYPE_6 = 6;
    private const int UNIT_TYPE_7 = 7;
    private const int UNIT_TYPE_8 = 8;
    private const int UNIT_TYPE_9 = 9;
    private const int UNIT_TYPE_10 = 10;
    private const int UNIT_TYPE_AIR_1 = 11;
    private const int UNIT_TYPE_AIR_2 = 12;
    private const int UNIT_TYPE_AIR_3 = 13;
    private const int UNIT_TYPE_AIR_4 = 14;
    private const int UNIT_TYPE_AIR_5 = 15;
    private const int UNIT_TYPE_BOSS_1 = 16;
    private const int UNIT_TYPE_BOSS_2 = 17;
    private const int UNIT_TYPE_BOSS_3 = 18;

    /// <summary>
    /// Codes for createParticleExplosion; only MISSILE, UNIT_ENEMY, HOWITZER and SMOKE have a case
    /// there, and any other code spawns nothing.
    /// </summary>
    private const int TYPE_EXPLOSION_MISSILE          = 1;
    private const int TYPE_EXPLOSION_UNIT_ENEMY_AIR   = 2;
    private const int TYPE_EXPLOSION_UNIT_ENEMY       = 3;
    private const int TYPE_EXPLOSION_TOWER            = 4;
    private const int TYPE_EXPLOSION_WEAPON_GUN       = 5;
    private const int TYPE_EXPLOSION_WEAPON_UNIT_TYPE_1 = 6;
    private const int TYPE_EXPLOSION_HOWITZER         = 7;
    private const int TYPE_EXPLOSION_SMOKE            = 8;

    /// <summary>
    /// Z depths for the layers; every effect and blood decal made in this class is placed at
    /// Z_LAYER_EXPLOSION.
    /// </summary>
    private const float Z_LAYER_MAP = 0f;
    private const float Z_LAYER_BLOOD       = -0.5f;
    private const float Z_LAYER_UNIT        = -1f;
    private const float Z_LAYER_SPARKS      = -2f;
    private const float Z_LAYER_TOWER_MOUNT = -2f;
    private const float Z_LAYER_TOWER_FLAMETHROWER = -3f;
    private const float Z_LAYER_TOWER = -4f;
    private const float Z_LAYER_MAP_TREES = -5f;
    private const float Z_LAYER_UNIT_AIR_SHADOW = -6f;
    private const float Z_LAYER_WEAPON = -7f;
    private const float Z_LAYER_UNIT_AIR = -7f;
    private const float Z_LAYER_EXPLOSION = -8f;

    public GameObject SpriteEffectPrefab;
    public GameObject[] explosionPrefab;
    public GameObject[] bloodPrefab;
    private float scalePoints;
    private gameEngine gEngine; // для общих функций

    /// <summary>
    /// Input for setExplosionDestroy: position is in engine coordinates. Putting the same tower
    /// code in both type fields asks for that tower's impact effect instead of a unit death.
    /// </summary>
    public struct EXPLOSION_DATA {
        public Vector2 position;
        public int typeOfUnit;
        public int typeOfTower;
    }

	/// <summary>
	/// gameEngine must be on this same GameObject; scalePoints is copied once here, so later
	/// changes to the engine's value are not seen.
	/// </summary>
	void Start (){
		gEngine= this.GetComponent<gameEngine>();
		scalePoints = gEngine.scalePoints;
    }

    public void setExplosionDestroy(EXPLOSION_DATA explosionData) {
        Vector2 enginePosition = explosionData.position;
        int unitType = explosionData.typeOfUnit;
        int towerType = explosionData.typeOfTower;

        // Если FPS жестко тормозит - взрывы выводить не будем!
        if(towerType != unitType){
            // The frame-rate cut-off applies only when the two codes differ, so impact requests
            // with equal codes still play below 9 FPS.
            if(gEngine.FPS < 9f)return;
        }

        float particleSize=0f;
        // Unit types 1 and 2 get a sprite animation instead of particles; types 3–10, bosses 1–2
        // and air 1–5 get a base particle size; any other code, including UNIT_TYPE_BOSS_3 and
        // tower codes, leaves the size at 0, so no unit particles are made.
        switch(unitType) {
        case UNIT_TYPE_1:
        case UNIT_TYPE_2:
            GameObject spriteExplosion = Instantiate(SpriteEffectPrefab, new Vector3((enginePosition.x / scalePoints), (enginePosition.y / scalePoints), Z_LAYER_EXPLOSION),Quaternion.identity) as GameObject;
            spriteExplosion.transform.parent = this.transform;

            SpriteEffect se = spriteExplosion.GetComponent<SpriteEffect>();
            se.isAnimate = true;
            // A lightning or flamethrower kill plays the black animation with no blood; any other
            // tower plays the blood animation and adds one decal chosen from bloodPrefab (integer
            // Random.Range excludes its upper bound).
            switch(towerType) {
            case TOWER_LIGHTNING:
            case TOWER_FLAMETHROWER:
                se.animateName = "BLACK_EXPLOSION";
                break;
            default:
                se.animateName = "BLOOD_EXPLOSION";
                GameObject bloodOnDead = Instantiate(bloodPrefab[UnityEngine.Random.Range(0, bloodPrefab.Length)], 
                                                         new Vector3((enginePosition.x / scalePoints), (enginePosition.y / scalePoints), Z_LAYER_EXPLOSION),
                                                         Quaternion.identity) as GameObject;
                bloodOnDead.transform.parent = this.transform;
                break;
            }
            break;
        case UNIT_TYPE_3:
            particleSize = 1f;
            break;
        case UNIT_TYPE_4:
            particleSize = 1.05f;
            break;
        case UNIT_TYPE_5:
            particleSize = 1.10f;
            break;
        case UNIT_TYPE_6:
            particleSize = 1.15f;
            break;
        case UNIT_TYPE_7:
            particleSize = 1.20f;
            break;
        case UNIT_TYPE_8:
            particleSize = 1.25f;
            break;
        case UNIT_TYPE_9:
            particleSize = 1.30f;
            break;
        case UNIT_TYPE_10:
            particleSize = 1.35f;
            break;
        case UNIT_TYPE_BOSS_1:
            particleSize = 1.4f;
            break;
        case UNIT_TYPE_BOSS_2:
            particleSize = 1.45f;
            break;
        case UNIT_TYPE_AIR_1:
            particleSize = 1.1f;
            break;
        case UNIT_TYPE_AIR_2:
            particleSize = 1.2f;
            break;
        case UNIT_TYPE_AIR_3:
            particleSize = 1.3f;
            break;
        case UNIT_TYPE_AIR_4:
            particleSize = 1.4f;
            break;
        case UNIT_TYPE_AIR_5:
            particleSize = 1.5f;
            break;
        }
        
        // The frame rate is clamped to 20–60 and used as a fraction of 60: at 30 FPS a UNIT_TYPE_5
        // death gets 1.10 × 0.5 = 0.55, and at 10 FPS the clamp keeps the factor at 1/3.
        float FPSgame = gEngine.FPS;
        if (FPSgame > 60f) FPSgame = 60f;
        if (FPSgame < 20f) FPSgame = 20f;
        particleSize *= (FPSgame/60f) ;
        
        if(particleSize !=0) {
            createParticleExplosion(enginePosition,0.5f,TYPE_EXPLOSION_UNIT_ENEMY,particleSize);
        }

        // With equal codes the unit switch above matched no case, so particleSize stayed 0 and
        // only this block spawns an effect.
        if(towerType == unitType) {
            switch(towerType) {
            case TOWER_ROCKET_LAUNCHER:
                // Integer Random.Range excludes its upper bound, so rockets get sizes 1.0–1.4 and
                // howitzers 2.5–2.9 in steps of 0.1.
                int randParticleSize = UnityEngine.Random.Range(10, 15);

                particleSize =  randParticleSize/10f;
                createParticleExplosion(enginePosition, 0.4f, TYPE_EXPLOSION_MISSILE, particleSize);
                break;
            case TOWER_HOWITZER:
                randParticleSize = UnityEngine.Random.Range(25, 30);				
                particleSize =  randParticleSize/10f;
                createParticleExplosion(enginePosition, 0.4f, TYPE_EXPLOSION_HOWITZER, particleSize);
                break;
            }
        }
    }

    /// <summary>
    /// Dispatches on iType; smoke is the only effect created directly here, from
    /// explosionPrefab[4], with no size applied.
    /// </summary>
    public void createParticleExplosion(Vector2 position, float cTime, int iType, float szExplosion) {
        switch(iType) {
        case TYPE_EXPLOSION_MISSILE:
            ExplodeMISSILE(position, szExplosion);
            break;
        case TYPE_EXPLOSION_HOWITZER:
            ExplodeHOWITZER(position, szExplosion);
            break;
        case TYPE_EXPLOSION_UNIT_ENEMY:
            ExplodeUnit2(position, szExplosion);
            break;
        case TYPE_EXPLOSION_SMOKE:
            GameObject smokeExplosion = Instantiate(explosionPrefab[4], new Vector3((position.x / scalePoints), (position.y / scalePoints), Z_LAYER_EXPLOSION), Quaternion.identity) as GameObject;
            smokeExplosion.transform.parent = this.transform;
            break;
        }
    }

    /// <summary>
    /// Rocket impact from explosionPrefab[0], with its light, heatwave, shockwave and sparks parts
    /// switched off; it lasts 1 s when gameSpeedFloat is exactly 1 and 0.5 s otherwise, at twice
    /// szExplosion.
    /// </summary>
    private void ExplodeMISSILE (Vector2 position, float szExplosion) {
        GameObject fireball = Instantiate(explosionPrefab[0], new Vector3((position.x / scalePoints), (position.y / scalePoints), Z_LAYER_EXPLOSION), Quaternion.identity) as GameObject;
        if(fireball != null) {
            fireball.transform.parent = this.transform;
    
            Detonator detonate = fireball.GetComponent<Detonator>();
            if(fireball != null &&  detonate != null) {
                DetonatorLight light = fireball.GetComponent<DetonatorLight>();
                if(light != null) light.on = false;
                DetonatorHeatwave heathwave = fireball.GetComponent<DetonatorHeatwave>();
                if(heathwave != null) heathwave.on = false;
                DetonatorShockwave shockwave = fireball.GetComponent<DetonatorShockwave>();
                if(shockwave != null) shockwave.on = false;
                DetonatorSparks Sparks = fireball.GetComponent<DetonatorSparks>();
                if(Sparks != null) Sparks.on = false;

                if(gEngine.gameSpeedFloat == 1f){
                    detonate.duration = 1f;
                } else {
                    detonate.duration = 0.5f;
                }
                detonate.size = 2f * szExplosion;
                detonate.Explode();
            }
        }
    }

    /// <summary>
    /// Howitzer shell from explosionPrefab[2]: light, heatwave and shockwave are off, but the
    /// sparks stay on with a fixed velocity, size 1 and 1.5 s; the burst lasts 1.4 s at speed 1 and
    /// 0.7 s otherwise, sized 1.6 × szExplosion, so a 2.5 roll gives 4.
    /// </summary>
    private void ExplodeHOWITZER (Vector2 position, float szExplosion) {
        GameObject fireball = Instantiate(explosionPrefab[2], new Vector3((position.x / scalePoints), (position.y / scalePoints), Z_LAYER_EXPLOSION), Quaternion.identity) as GameObject;
        if(fireball != null) {
            fireball.transform.parent = this.transform;

            Detonator detonate = fireball.GetComponent<Detonator>();
            if(fireball != null && detonate != null) {

                DetonatorLight light = fireball.GetComponent<DetonatorLight>();
                if(light != null) light.on = false;
                DetonatorHeatwave heathwave = fireball.GetComponent<DetonatorHeatwave>();
                if(heathwave != null) heathwave.on = false;
                DetonatorShockwave shockwave = fireball.GetComponent<DetonatorShockwave>();
                if(shockwave != null) shockwave.on = false;
                DetonatorSparks Sparks = fireball.GetComponent<DetonatorSparks>();
                if(Sparks != null) {
                    Sparks.velocity = new Vector3(500, 500, 0);
                    Sparks.size = 1f;
                    Sparks.duration = 1.5f;
                }
                if(gEngine.gameSpeedFloat == 1f){
                    detonate.duration = 1.4f;
                } else {
                    detonate.duration = 0.7f;
                }
                detonate.size = 1.6f * szExplosion;
                detonate.Explode();
            }
        }
    }

    /// <summary>
    /// Unit death burst from the same prefab as the howitzer, but the sparks grow with the unit (2
    /// × szExplosion) and the burst is 3 × szExplosion, lasting 1 s at speed 1 and 0.5 s otherwise;
    /// size 0.55 gives sparks of 1.1 and a burst of 1.65.
    /// </summary>
    private void ExplodeUnit2 (Vector2 position, float szExplosion) {
        GameObject fireball = Instantiate(explosionPrefab[2], new Vector3((position.x / scalePoints), (position.y / scalePoints), Z_LAYER_EXPLOSION), Quaternion.identity) as GameObject;

        if(fireball!=null) {
            fireball.transform.parent = this.transform;

            Detonator detonate = fireball.GetComponent<Detonator>();
            if(fireball != null &&  detonate != null) {
                DetonatorLight light = fireball.GetComponent<DetonatorLight>();
                if(light!=null) light.on = false;
                DetonatorHeatwave heathwave = fireball.GetComponent<DetonatorHeatwave>();
                if(heathwave != null) heathwave.on = false;
                DetonatorShockwave shockwave = fireball.GetComponent<DetonatorShockwave>();
                if(shockwave != null) shockwave.on = false;
                DetonatorSparks Sparks = fireball.GetComponent<DetonatorSparks>();
                if(Sparks != null) {
                    Sparks.velocity = new Vector3(500, 500, 0);
                    Sparks.size = 2*szExplosion;
                    Sparks.duration = 1.5f;
                }
                if(gEngine.gameSpeedFloat == 1f){
                    detonate.duration = 1f;
                } else {
                    detonate.duration = 0.5f;
                }
                detonate.size = 3f * szExplosion;
                detonate.Explode();
            }
        }
    }

	void Update () {
	
	}
}
