// The engine's part, which Unity plays in the game: builds a level and the menu in code as the scripts' fields and
// names say, runs frames, hands in key presses, collisions, triggers and clicks, and prints what the scripts did.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Aeroplane;
using static System.Console;
using static Program;

/// A level: the player, the ground, the spawn controller, an enemy plane and a ground gun asleep until the player nears.
public class Level
{
    /// <summary>
    /// Shared by every Level as the blown-up texture of both the enemy plane and the ground gun, so
    /// tests can check a wreck's renderer against this one instance.
    /// </summary>
    public static readonly Texture blownUp = new() { name = "blownUp" };
    public GameObject player, ground, enemyPrefab, gun;
    public machineGunScript guns;
    public aiSpawnController spawner;
    public enemyPlane enemy;
    public enableAndDisableGun gunDamage;

    /// <summary>
    /// cannonOrBullets goes only to the ground gun; the tests pass 1 and expect the cannon to wake
    /// with the dome, or 0 and expect the bullet gun instead. Host.Clear runs first, so time
    /// restarts at zero and no key is held, while PlayerPrefs and Social boards survive from
    /// earlier scenes.
    /// </summary>
    public Level(int cannonOrBullets = 1)
    {
        Host.Clear();
        player = Make("Plane", null, 0, 30, 0, "Player");
        // The stub's colliders are spheres, so for the enemy gun's ray casts the player is a ball
        // of radius 3.
        player.AddComponent<Collider>().radius = 3;
        player.AddComponent<planeScript>();
        guns = Arm(player.AddComponent<machineGunScript>(), "Bullet");
        // Make sets local positions after parenting, so with the player at (0, 30, 0) the flashes
        // sit at (-1, 30, 2) and (1, 30, 2) in the world.
        guns.muzzleFlashLeft = Make("MuzzleFlashLeft", player, -1, 0, 2);
        guns.muzzleFlashRight = Make("MuzzleFlashRight", player, 1, 0, 2);
        guns.muzzleFlashLeft.SetActive(false);
        guns.muzzleFlashRight.SetActive(false);
        // A sphere of radius 1000 centred 1000 below the origin has its top at y = 0, right under
        // the ground gun placed at height zero.
        ground = Make("Ground", null, 0, -1000, 0, "Ground");
        ground.AddComponent<Collider>().radius = 1000;

        enemyPrefab = Make("EnemyPlane", tag: "EnemyPlane");
        enemyPrefab.SetActive(false); // a prefab never runs by itself
        enemyPrefab.AddComponent<Collider>().radius = 3;
        enemyPrefab.AddComponent<Renderer>();
        enemyPrefab.AddComponent<AeroplaneAiControl>();
        enemyPrefab.AddComponent<AeroplaneController>();
        var plane = enemyPrefab.AddComponent<enemyPlane>();
        (plane.engineVol, plane.explodingSound) = (enemyPrefab.AddComponent<AudioSource>(), enemyPrefab.AddComponent<AudioSource>());
        (plane.fadeDistance, plane.blownUpTexture) = (15, blownUp);
        // The stub's Instantiate copies each component's fields, private ones and the playing flag
        // included, so playing the prefab's engine sound starts it on every clone.
        plane.engineVol.Play(); // the engine sound plays on awake
        plane.smoke = Make("Smoke", enemyPrefab, 0, 0, -2);
        plane.fire = Make("Fire", enemyPrefab, 0, 0, -2, "Fireball");
        plane.fire.AddComponent<Renderer>();
        plane.explosion = Make("Explosion", enemyPrefab);
        plane.explosion.SetActive(false);
        plane.propeller = Make("Propeller", enemyPrefab, 0, 0, 3);
        plane.propeller.AddComponent<Renderer>();
        // The tests find this child by name with transform.Find; its EnemyBullet prefab keeps the
        // enemy's shots apart from the player's in Count.
        Arm(Make("VickersGuns", enemyPrefab).AddComponent<enemyGun>(), "EnemyBullet");
        spawner = Make("AIspawnController", null, 0, 30, 150).AddComponent<aiSpawnController>();
        spawner.enemyPlanePrefab = enemyPrefab;
        // The spawner stands 150 units ahead of the player at the same height; LookRotation of (0,
        // 0, -1) gives Atan2(0, -1) = π, a half turn about up, so it and each plane it makes face
        // the player.
        spawner.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        // Instantiate returns the clone's enemyPlane, whose copied fields now point at the clone's
        // own children, and the clone's root is the EnemyPlane(Clone) that Count finds.
        enemy = Object.Instantiate(plane, spawner.transform.position, spawner.transform.rotation);

        // About 67 units from the player, which the volume test turns into 15 / 67.1 ≈ 0.22.
        gun = Make("GroundGun", null, 0, 0, 60);
        gun.AddComponent<Renderer>();
        gun.AddComponent<Collider>().radius = 3;
        gunDamage = gun.AddComponent<enableAndDisableGun>();
        (gunDamage.player, gunDamage.fadeDistance, gunDamage.blownUpTexture) = (player, 15, blownUp);
        (gunDamage.cannonOrBullets, gunDamage.explodingSound) = (cannonOrBullets, gun.AddComponent<AudioSource>());
        gunDamage.explosion = Make("Explosion", gun);
        gunDamage.explosion.SetActive(false);
        // The tests read the gun's renderers as its own first, then this one's, since the
        // explosion before it is inactive and the renderer search skips inactive children.
        Make("Flames", gun, 0, 1, 0, "Fire").AddComponent<Renderer>();
        gunDamage.dome = Make("Dome", gun, 0, 2, 0);
        var aim = gunDamage.dome.AddComponent<groundGunScript>();
        (aim.player, aim.enabled) = (player, false);
        gunDamage.vickerGuns = Make("VickerGuns", gunDamage.dome);
        // Both shooters start disabled so neither fires before the trigger; their Shell and
        // GunBullet clones are counted apart.
        Arm(gunDamage.vickerGuns.AddComponent<groundGunShoot>(), "Shell").enabled = false;
        Arm(gunDamage.vickerGuns.AddComponent<enemyGun>(), "GunBullet").enabled = false;
    }

    /// A gun's bullet prefab, named after its ammunition, its fire locations and its shot sound.
    static T Arm<T>(T guns, string ammo) where T : MonoBehaviour
    {
        // These gun scripts share field names but no base type here, so the fields are bound by
        // name at run time; a script lacking one makes the binder throw.
        dynamic gun = guns;
        var bullet = Make(ammo, tag: "Bullet");
        bullet.SetActive(false);
        bullet.AddComponent<Collider>().radius = 0.1f;
        bullet.AddComponent<bulletScript>();
        bullet.AddComponent<destroyObject>();
        // The gun gets the Rigidbody rather than the GameObject, so instantiating it hands back
        // the clone's Rigidbody.
        gun.bulletPrefab = bullet.AddComponent<Rigidbody>();
        gun.leftGunFireLocation = Make("LeftGun", guns.gameObject, -1, 0, 2).transform;
        gun.rightGunFireLocation = Make("RightGun", guns.gameObject, 1, 0, 2).transform;
        gun.gunShoot = guns.gameObject.AddComponent<AudioSource>();
        return guns;
    }
}

public class Menu
{
    public levelButtonController levels;
    public Button[] buttons;
    public buttonClickDetect level2;
    public leaderboardsButtonScript leaderboards;

    public Menu()
    {
        // The scene is emptied but PlayerPrefs are not, so Level flags saved earlier decide which
        // buttons unlock.
        Host.Clear();
        levels = new GameObject("LevelMenu").AddComponent<levelButtonController>();
        levels.buttonsForLevels = new GameObject("ButtonsForLevels");
        levels.levelButtons = buttons = Enumerable.Range(1, 3).Select(i => Make("Level" + i, levels.buttonsForLevels).AddComponent<Button>()).ToArray();
        // One frame later, with Level1 and Level2 saved as 1 and Level3 as 0, the test expects
        // level 1's button as set and the later ones following their flags.
        buttons[1].interactable = buttons[2].interactable = false;
        levels.loadingImage = new GameObject("LoadingImage");
        levels.loadingImage.SetActive(false);
        level2 = buttons[1].gameObject.AddComponent<buttonClickDetect>();
        (level2.levelButtonController, level2.levelNumber) = (levels.gameObject, 2);
        // mobileAds makes the static banner only in Start, so a frame must run before
        // mobileAds.bannerView is read.
        new GameObject("Ads").AddComponent<mobileAds>();
        leaderboards = new GameObject("LeaderboardsButton").AddComponent<leaderboardsButtonScript>();
        leaderboards.LeaderboardID = "highscores";
    }
}

public static class Program
{
    /// <summary>
    /// With no parent, x, y and z are world coordinates; otherwise they are offsets from the
    /// parent.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Each frame lasts 1/16 s, so 16 frames make a second; 1/16 is exact in binary floating point,
    /// so Time.time is exactly 4 after 64 frames.
    /// </summary>
    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Host.Frame(1 / 16f);
    }

    /// <summary>
    /// Only a clone's root gets the (Clone) suffix, so this counts live copies of a prefab,
    /// inactive ones included, but never the prefab or a child object.
    /// </summary>
    public static int Count(string name) => Host.objects.Count(o => o.name == name + "(Clone)");

    /// What the physics engine hands in when two colliders meet.
    public static void Hit(GameObject target, GameObject by) => target.SendMessage("OnCollisionEnter", new Collision { collider = by.GetComponent<Collider>() });

    public static void Main()
    {
        PlayerPrefs.SetInt("Level2", 1); // saved progress: level 2 is unlocked
        var level = new Level();
        var (enemy, gun, guns) = (level.enemy, level.gunDamage, level.guns);
        // Read now while the guns are active, since GetComponentsInChildren skips inactive
        // children; the tests expect these guns deactivated once the plane is destroyed.
        var vickersGuns = enemy.GetComponentsInChildren<enemyGun>()[0];
        Frames(1);
        WriteLine($"Level starts: {level.spawner.numberOfEnemyPlanes} enemy plane, smoke {enemy.smoke.activeSelf}, fire {enemy.fire.activeSelf}, engine volume {enemy.engineVol.volume:0.00}");
        WriteLine($"Enemy gun, player ahead: {Count("EnemyBullet")} bullets, shot volume {vickersGuns.gunShoot.volume:0.00}");
        Input.held.Add("f");
        Frames(1);
        var bullet = Host.objects.Last(o => o.name == "Bullet(Clone)");
        WriteLine($"F held: {Count("Bullet")} bullets pushed {bullet.GetComponent<Rigidbody>().velocity}, shot sound {guns.gunShoot.isPlaying}, flashes {guns.muzzleFlashLeft.activeSelf}");
        // With the frame above, F is held for 8 frames, 0.5 s.
        Frames(7);
        Input.held.Clear();
        Frames(2);
        Hit(bullet, enemy.gameObject);
        WriteLine($"F held 0.5 s, let go: {Count("Bullet")} bullets, flashes {guns.muzzleFlashLeft.activeSelf}; a bullet hits the plane: {Count("Bullet")} left");
        Hit(bullet, level.ground);
        WriteLine($"A bullet touches the ground: {Count("Bullet")} left");
        // 64 frames are 4 s; the tests expect a fired bullet to last through them and go on the
        // next frame.
        Frames(64);
        WriteLine($"4 s later: {Count("Bullet")} left");

        // The tests expect nothing for hits 1 to 3, smoke from hit 4, fire too from hit 6 and the
        // explosion at hit 7.
        for (var hit = 1; hit <= 7; hit++)
        {
            Hit(enemy.gameObject, guns.bulletPrefab.gameObject);
            WriteLine($"Enemy plane hit {hit}: health {enemy.health}, smoke {enemy.smoke.activeSelf}, fire {enemy.fire.activeSelf}");
        }
        WriteLine($"Enemy plane destroyed: texture {enemy.rend.material.mainTexture?.name}, explosion {enemy.explosion.activeSelf}, engine {enemy.engineVol.isPlaying}, " +
                  $"propeller {Host.objects.Contains(enemy.propeller)}, guns {vickersGuns.gameObject.activeSelf}, planes counted {level.spawner.numberOfEnemyPlanes}");
        // The replacement needs this frame to start and add itself to the spawner's count.
        Frames(1);
        WriteLine($"Replacement: {Count("EnemyPlane")} enemy planes in the scene, {level.spawner.numberOfEnemyPlanes} counted");

        var (aim, cannon) = (gun.dome.GetComponent<groundGunScript>(), gun.vickerGuns.GetComponent<groundGunShoot>());
        level.gun.SendMessage("OnTriggerEnter", level.player.GetComponent<Collider>());
        WriteLine($"Player near the ground gun: aiming {aim.enabled}, cannon {cannon.enabled}");
        // One second, by which the tests expect the dome to face the player and one shell fired.
        Frames(16);
        WriteLine($"Dome faces {gun.dome.transform.forward}, player toward {(level.player.transform.position - gun.dome.transform.position).normalized}; {Count("Shell")} shell fired");
        for (var hit = 1; hit <= 20; hit++)
            Hit(level.gun, guns.bulletPrefab.gameObject);
        level.gun.SendMessage("OnTriggerExit", level.player.GetComponent<Collider>());
        level.gun.SendMessage("OnTriggerEnter", level.player.GetComponent<Collider>());
        WriteLine($"Ground gun hit 20 times: health {gun.health}, texture {gun.rend.material.mainTexture?.name}, explosion {gun.explosion.activeSelf}, " +
                  $"sound volume {gun.explodingSound.volume:0.00}; player leaves and comes back: aiming {aim.enabled}, cannon {cannon.enabled}");
        Frames(128);
        WriteLine($"8 s later the wreck is gone: {!Host.objects.Contains(enemy.gameObject)}; kills {level.player.GetComponent<planeScript>().kills}, high score {PlayerPrefs.GetInt("highscore")}");

        // A new scene, in which the Level2 flag saved at the start is still set.
        var menu = new Menu();
        Frames(1);
        WriteLine($"Menu: level buttons interactable {string.Join(", ", menu.buttons.Select(b => b.interactable))}, banner showing {mobileAds.bannerView.isShowing}");
        menu.level2.toOpenLevel();
        WriteLine($"Level 2 clicked: menu {menu.levels.gameObject.activeSelf}, loading {SceneManager.loadingScene}, loading image {menu.levels.loadingImage.activeSelf}, banner showing {mobileAds.bannerView.isShowing}");
        menu.leaderboards.showLeaderboards();
        menu.leaderboards.ProcessAuthentication(true);
        menu.leaderboards.ProcessAuthentication(false);
    }
}
