// The rules under the game's fights: weapons home, arrive and splash; explosions and their sounds
// are chosen by the types of unit and tower.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact loads a level, leaves one tower firing, places units of known type and health, runs
/// frames, and then checks health, the spawned objects and the log.
/// </summary>
public class WeaponTests : GameTest
{
    static gameEngine Engine => Get<gameEngine>("Engine");

    // A unit of the roster type with the given health, standing at a point, or walking up from it.
    public static UnitEnemy Unit(int type, Vector2 at, float health, float velocity = 0)
    {
        gameEngine engine = Get<gameEngine>("Engine");
        // Roster types count from 1, so type 3 reads entry 2.
        LevelData.UNIT_ENEMY_DATA data = engine.GetComponent<LevelData>().unitEnemyData[type - 1];
        data.VELOSITY = velocity;
        UnitEnemy unit = ((GameObject)Object.Instantiate(engine.unitEnemyPrefab, Vector3.zero, Quaternion.identity)).GetComponent<UnitEnemy>();
        // Health is passed as a share of the roster health: with HEALTH 2500, a health of 5000
        // passes 2. The path runs from the point to 3000 units straight above it, so a unit with
        // velocity walks upward and one with 0 stays put.
        unit.InitUnitEnemy(engine, type, data, health / data.HEALTH, new[] { at, at + new Vector2(0, 3000) }, 1000 + type);
        return unit;
    }

    // Only the named tower fires.
    static Tower Only(string name)
    {
        // Every other tower is switched off, and one frame passes so the change holds before any
        // unit is placed.
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Tower")) t.GetComponent<Tower>().isEnable = t.name == name;
        Host.Frame();
        return Get<Tower>(name);
    }

    [Fact]
    public void AShellHitsItsTargetAndSplashesNearbyGroundUnitsByDistance()
    {
        Load("GameScene Level 5");
        Tower howitzer = Only("Tower5");
        // The target stands 300 to the right, a second ground unit 50 beyond it, an air unit of
        // type 12 30 above it, and a ground unit 120 away.
        Vector2 point = howitzer.centerFloat + new Vector2(300, 0);
        UnitEnemy target = Unit(3, point, 5000);
        UnitEnemy near = Unit(4, point + new Vector2(50, 0), 5000);
        UnitEnemy air = Unit(12, point + new Vector2(0, 30), 5000);
        UnitEnemy far = Unit(5, point + new Vector2(120, 0), 5000);
        Assert.True(RunUntil(() => target.HealthCurrent < 5000, 200));
        // The target takes the full 800.
        Assert.Equal(5000 - 800, target.HealthCurrent);
        // The splash falls off over PowerRadius 100 from where the shell came down.
        float distance = Vector2.Distance(Get<Weapon>("Weapon(Clone)").centerFloat, near.centerFloat);
        Assert.InRange(distance, 40f, 60f);
        // The near unit loses 800 * (100 - d) / 100 for its distance d from the landing point, so
        // at d 50 it loses 400. The air unit and the unit beyond 100 take nothing.
        Assert.Equal(5000 - 800 * (100 - distance) / 100f, near.HealthCurrent, 2);
        Assert.Equal(5000, air.HealthCurrent);
        Assert.Equal(5000, far.HealthCurrent);
        Assert.True(Printed("sound: Howitzer"));
        Host.Frame();
        // A frame after the hit, the shell's sprite has turned to one whose name starts with
        // black.
        Assert.Equal("black", Find("Weapon(Clone)").GetComponentInChildren<tk2dSprite>().CurrentSpriteName.Substring(0, 5));
    }

    [Fact]
    public void ARocketHomesOnAMovingTargetWhileABulletFliesToWhereItWas()
    {
        Load("GameScene Level 1");
        Tower rocket = Only("Tower2");
        // The target walks upward at velocity 4, starting 250 to the right of the tower.
        UnitEnemy target = Unit(3, rocket.centerFloat + new Vector2(250, 0), 5000, 4);
        Weapon shot = null;
        // The first weapon seen is kept in shot, so the wait ends only when that same shot is
        // removed.
        Assert.True(RunUntil(() => (shot = shot ?? Find("Weapon(Clone)")?.GetComponent<Weapon>()) != null && shot.isRemove, 200));
        Assert.Equal(5000 - 600, target.HealthCurrent);
        // A homing rocket ends within sqrt(36 * 36 + 63 * 63) / 3 + 4, about 28.2 units, of where
        // the target now is, and deals 600.
        Assert.True(Vector2.Distance(shot.centerFloat, target.centerFloat) <= Mathf.Sqrt(36 * 36 + 63 * 63) / 3f + 4f);
        Assert.True(Printed("sound: Rocket_launch_0"));

        Host.Reset();
        Load("GameScene Level 1");
        Tower gun = Only("Tower1");
        // This target starts 250 below the gun and walks up. The bullet ends on the starting x and
        // more than 20 below the target, yet still deals 200.
        Vector2 start = gun.centerFloat + new Vector2(0, -250);
        target = Unit(3, start, 5000, 4);
        shot = null;
        Assert.True(RunUntil(() => (shot = shot ?? Find("Weapon(Clone)")?.GetComponent<Weapon>()) != null && shot.isRemove, 200));
        Assert.Equal(start.x, shot.centerFloat.x, 2);
        Assert.True(shot.centerFloat.y < target.centerFloat.y - 20);
        Assert.Equal(5000 - 200, target.HealthCurrent);
    }

    [Fact]
    public void AShotWhoseTargetIsGoneDealsNoDamage()
    {
        Load("GameScene Level 1");
        Only("Tower1");
        Vector2 point = Get<Tower>("Tower1").centerFloat + new Vector2(200, 0);
        UnitEnemy target = Unit(3, point, 5000);
        // Once the shot is out, its target is destroyed and a type 11 unit is put on the same
        // point; after 30 frames that unit must be unharmed.
        Assert.True(RunUntil(() => Find("Weapon(Clone)") != null, 20));
        Object.Destroy(target.gameObject);
        UnitEnemy other = Unit(11, point, 5000);
        Host.Frames(30);
        Assert.Equal(5000, other.HealthCurrent);
    }

    [Fact]
    public void ExplosionsFollowTheUnitAndTowerTypes()
    {
        Load("GameScene Level 1");
        Explosion explosion = Get<Explosion>("Engine");
        // Unit type 1 with tower 101 gives the blood explosion and a blood object. The effect goes
        // to (20, 20) for position (640, 640), a scale of 1/32, at depth -8.
        Explosion.EXPLOSION_DATA data = new Explosion.EXPLOSION_DATA { position = new Vector2(640, 640), typeOfUnit = 1, typeOfTower = 101 };
        explosion.setExplosionDestroy(data);
        Assert.Equal("BLOOD_EXPLOSION", Get<SpriteEffect>("SpriteEffect(Clone)").animateName);
        Assert.NotNull(Find("Blood(Clone)"));
        Assert.Equal(new Vector3(20, 20, -8), Find("SpriteEffect(Clone)").transform.position);
        Host.Frames(60);

        // Tower 105 gives the black explosion and adds no second blood object.
        data.typeOfTower = 105;
        explosion.setExplosionDestroy(data);
        Assert.Equal("BLACK_EXPLOSION", Get<SpriteEffect>("SpriteEffect(Clone)").animateName);
        Assert.Single(Host.Objects, o => o.name == "Blood(Clone)");

        // A type 3 unit with tower 101 makes a Detonator with a fixed size, duration and sparks.
        data.typeOfUnit = 3;
        data.typeOfTower = 101;
        explosion.setExplosionDestroy(data);
        Assert.Equal("explosion size 3.00 duration 1.00, sparks velocity (500.00, 500.00, 0.00) size 2.00 duration 1.50",
            Get<Detonator>("Detonator(Clone)").explosion);
        Host.Frames(70);

        // A rocket's own hit: the missile explosion, 2 x 1.0 to 1.4, with every part off.
        data.typeOfUnit = data.typeOfTower = 102;
        // With the game running at speed 2, the missile explosion is checked for a duration of
        // 0.50.
        Engine.gameSpeedFloat = 2f;
        explosion.setExplosionDestroy(data);
        string missile = Get<Detonator>("Detonator(Clone)").explosion;
        Assert.Matches(@"^explosion size 2\.[0-8]\d duration 0\.50$", missile);
        Host.Frames(40);

        // Too slow a game shows no deaths, but still the weapons' own explosions.
        Engine.FPS = 5f;
        data.typeOfUnit = 3;
        data.typeOfTower = 101;
        explosion.setExplosionDestroy(data);
        Assert.Null(Find("Detonator(Clone)"));
        // A type 106 weapon hitting with its own type still explodes at size 4 or more, with
        // sparks.
        data.typeOfUnit = data.typeOfTower = 106;
        explosion.setExplosionDestroy(data);
        Assert.Matches(@"^explosion size 4\.\d\d duration 0\.70, sparks", Get<Detonator>("Detonator(Clone)").explosion);
    }

    [Fact]
    public void ExplosionSoundsFollowTheTypeAndTheSoundGoesWhenItEnds()
    {
        Load("GameScene Level 1");
        // The SoundExplosion object inside the unit prefab is copied four times, one copy for each
        // type played below.
        GameObject prefab = Get<gameEngine>("Engine").unitEnemyPrefab.GetComponentInChildren<SoundExplosion>().gameObject;
        SoundExplosion[] sounds = Enumerable.Range(0, 4).Select(i =>
            ((GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity)).GetComponent<SoundExplosion>()).ToArray();
        Host.Frame();

        sounds[0].playSoundExplosion(1);
        sounds[1].playSoundExplosion(3);
        // Type 3 picks one of explosion1, 2, 4 or 5, and type 13 picks one of explosion6 to 12.
        Assert.Matches(@"sound: explosion[1245] \(SoundExplosion\(Clone\)\)$", Host.log.Last());
        sounds[2].playSoundExplosion(13);
        Assert.Matches(@"sound: explosion([6-9]|1[0-2]) ", Host.log.Last());
        int lines = Host.log.Count;
        // Type 18 logs no sound, and its object is gone after one frame.
        sounds[3].playSoundExplosion(18);
        Assert.Equal(lines, Host.log.Count);
        Host.Frame();
        // A destroyed Unity object compares equal to null, which is how these checks see that an
        // object was removed.
        Assert.True(sounds[3] == null);

        // A played clip (1.5 s) keeps its object until it ends; a soldier's plays none and is gone.
        Assert.True(sounds[0] == null);
        Assert.True(sounds[1] != null);
        // 95 more frames let the 1.5 s clips end, which removes their objects.
        Host.Frames(95);
        Assert.True(sounds[1] == null && sounds[2] == null);
    }
}
