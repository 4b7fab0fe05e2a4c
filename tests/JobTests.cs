/*
 * Tests the game's scripts in the scenes that Program builds: each test makes a fresh Level or
 * Menu, drives it with Frames, held keys and sent messages, then asserts on the scene's objects,
 * component fields and printed output. Host, Input, PlayerPrefs, Social and Console.Out are
 * static, so parallel runs are turned off, as two tests at once would share one scene. Host.Clear
 * resets the scene, time and keys but not PlayerPrefs or Social boards, so tests that read those
 * set them first. Where Start must have run, a test steps one frame before asserting.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Aeroplane;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job of ../shared/jobs.md, then the rules those jobs rest on, in the example's scenes.
public class JobTests
{
    /// <summary>
    /// Redirects Console.Out while the action runs and returns what it wrote, so messages printed
    /// by scripts can be asserted.
    /// </summary>
    static string Printed(Action action)
    {
        var (output, console) = (new StringWriter(), Console.Out);
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// Host.objects keeps creation order, so this is the newest clone of that name.
    /// </summary>
    static GameObject Last(string name) => Host.objects.Last(o => o.name == name + "(Clone)");

    [Fact]
    public void PlayerGunsFireBothBarrelsOncePerCooldown()
    {
        var guns = new Level().guns;
        // Tilting the right barrel up by asin(1/√82), about 6 degrees, makes its up differ from
        // the left's, so the velocity shows which barrel fired last.
        guns.rightGunFireLocation.localRotation = Quaternion.LookRotation(new Vector3(0, 1, 9)); // barrels not parallel
        guns.toFireSetOn();
        Frames(1);
        Assert.Equal(guns.rightGunFireLocation.up * 20, Last("Bullet").GetComponent<Rigidbody>().velocity);
        Assert.True(Count("Bullet") == 2 && guns.gunShoot.isPlaying && guns.muzzleFlashLeft.activeSelf && guns.muzzleFlashRight.activeSelf);
        Frames(2);
        Assert.False(Count("Bullet") != 2 || guns.muzzleFlashLeft.activeSelf || guns.muzzleFlashRight.activeSelf);
        // After firing is set off, one frame with F held must add exactly one more pair, 4
        // bullets, and the next three frames without F add none.
        guns.toFireSetOff();
        Input.held.Add("f");
        Frames(1);
        Input.held.Clear();
        Frames(3);
        Assert.Equal(4, Count("Bullet"));
    }

    [Fact]
    public void BulletIsRemovedByTheGroundAndAfterItsTime()
    {
        var level = new Level();
        level.guns.fireGuns();
        var bullet = Last("Bullet");
        Hit(bullet, level.enemy.gameObject);
        Assert.Contains(bullet, Host.objects);
        Hit(bullet, level.ground);
        Assert.DoesNotContain(bullet, Host.objects);
        // 64 frames are exactly 4 s; the bullet that never touched the ground still exists then
        // and is gone one frame later.
        Frames(64);
        Assert.Equal(1, Count("Bullet"));
        Frames(1);
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void EnemyGunFiresWhenThePlayerIsFirstOnItsRay()
    {
        var level = new Level();
        var gun = level.enemy.GetComponentsInChildren<enemyGun>()[0];
        gun.rightGunFireLocation.localRotation = Quaternion.LookRotation(new Vector3(0, 1, 9));
        Frames(1);
        Assert.Equal(2, Count("EnemyBullet"));
        Assert.Equal(gun.rightGunFireLocation.up * 20, Last("EnemyBullet").GetComponent<Rigidbody>().velocity);
        // With the plane about 150 units from the player, the expected volume is about 15 / 150 =
        // 0.1, checked to two places.
        Assert.Equal(15 / Vector3.Distance(gun.transform.position, level.player.transform.position), gun.gunShoot.volume, 2);
        // A sphere of radius 5 halfway along at z = 75 is the first collider on the gun's ray, so
        // the gun must hold fire.
        Make("Rock", null, 0, 30, 75).AddComponent<Collider>().radius = 5;
        Frames(4);
        Assert.Equal(2, Count("EnemyBullet"));
        gun.toFire = 1;
        Frames(1);
        Assert.Equal(4, Count("EnemyBullet"));
    }

    [Fact]
    public void GroundCannonEasesOntoThePlayerAndFiresBarrelsInTurn()
    {
        var level = new Level();
        var (dome, cannon) = (level.gunDamage.dome.transform, level.gunDamage.vickerGuns.GetComponent<groundGunShoot>());
        cannon.rightGunFireLocation.localRotation = Quaternion.LookRotation(new Vector3(0, 1, 9));
        level.gun.SendMessage("OnTriggerEnter", level.player.GetComponent<Collider>());
        // The cosine between the dome's forward and the way to the player, 1 when aimed straight
        // at him; at the start it is -60 / √(28² + 60²) ≈ -0.91, the player being 28 up and 60
        // behind.
        float Facing() => Vector3.Dot(dome.forward, (level.player.transform.position - dome.position).normalized);
        bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 1;
        Frames(1);
        // Past -0.8 yet short of 0.9 after one frame: the dome eases round rather than snapping.
        Assert.InRange(Facing(), -0.8f, 0.9f);
        Frames(15);
        Assert.True(Facing() > 0.999f && Count("Shell") == 1 && Near(cannon.leftGunFireLocation.position, Last("Shell").transform.position));
        Frames(4);
        Assert.Equal(1, Count("Shell"));
        // Frames 21 to 25 bring the second shell, from the right barrel, at least five frames
        // after the first.
        Frames(5);
        Assert.True(Count("Shell") == 2 && Near(cannon.rightGunFireLocation.position, Last("Shell").transform.position));
        Assert.True(Near(cannon.rightGunFireLocation.up * 200, Last("Shell").GetComponent<Rigidbody>().velocity));
    }

    [Fact]
    public void GroundGunIsDestroyedAtItsTwentiethHitAndUnchangedAfter()
    {
        var level = new Level();
        var gun = level.gunDamage;
        // A frame first so the gun's scripts have started before being hit.
        Frames(1);
        for (var i = 0; i < 19; i++)
            Hit(level.gun, level.guns.bulletPrefab.gameObject);
        Assert.False(gun.explosion.activeSelf);
        Hit(level.gun, level.guns.bulletPrefab.gameObject);
        Assert.True(gun.explosion.activeSelf && gun.explodingSound.isPlaying);
        // Gun at (0, 0, 60), player at (0, 30, 0): distance √4500 ≈ 67.1, so the volume is 15 /
        // 67.1 ≈ 0.224, compared exactly.
        Assert.Equal(15 / Vector3.Distance(level.gun.transform.position, level.player.transform.position), gun.explodingSound.volume);
        Assert.Equal(new[] { Level.blownUp, null }, gun.GetComponentsInChildren<Renderer>().Select(r => r.material.mainTexture));
        // A crash after destruction must leave health at 0 and credit no second kill.
        Hit(level.gun, level.player);
        Assert.Equal(0, gun.health);
        Assert.Equal(1, level.player.GetComponent<planeScript>().kills);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void TriggerWakesTheChosenShooterUntilACrashDestroysTheGun(int cannonOrBullets)
    {
        var level = new Level(cannonOrBullets);
        var player = level.player.GetComponent<Collider>();
        // One digit each for the aiming script, the cannon and the bullet gun: 1 if enabled.
        var awake = () => string.Concat(new Behaviour[] { level.gunDamage.dome.GetComponent<groundGunScript>(),
            level.gunDamage.vickerGuns.GetComponent<groundGunShoot>(), level.gunDamage.vickerGuns.GetComponent<enemyGun>() }.Select(b => b.enabled ? 1 : 0));
        Frames(1);
        level.gun.SendMessage("OnTriggerEnter", player);
        Assert.Equal(cannonOrBullets == 1 ? "110" : "101", awake());
        level.gun.SendMessage("OnTriggerExit", player);
        Assert.Equal("000", awake());
        level.gun.SendMessage("OnTriggerEnter", player);
        Hit(level.gun, level.player);
        level.gun.SendMessage("OnTriggerEnter", player);
        Assert.True(level.gunDamage.explosion.activeSelf && awake() == "000");
    }

    [Fact]
    public void EnemyPlaneChasesSmokesBurnsAndIsReplacedWhenDestroyed()
    {
        var level = new Level();
        var plane = level.enemy;
        var toPlayer = () => level.player.transform.position - plane.transform.position;
        // Facing +x, sideways to the player who lies along -z, so after 16 frames the plane must
        // have turned to within 60 degrees of him.
        plane.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        Frames(16);
        Assert.True(level.spawner.numberOfEnemyPlanes == 1 && Vector3.Dot(plane.transform.forward, toPlayer().normalized) > 0.5f);
        Assert.Equal(15 / toPlayer().magnitude, plane.engineVol.volume, 2);
        // Per hit: 1 for smoke, 2 for fire, 4 for the explosion.
        var hits = Enumerable.Range(1, 7).Select(_ =>
        {
            Hit(plane.gameObject, level.guns.bulletPrefab.gameObject);
            return (plane.smoke.activeSelf ? 1 : 0) + (plane.fire.activeSelf ? 2 : 0) + (plane.explosion.activeSelf ? 4 : 0);
        });
        // Hits 1 to 3 show nothing, 4 and 5 smoke (1), 6 adds fire (3) and 7 the explosion (7).
        Assert.Equal("0001137", string.Concat(hits));
        Assert.False(plane.GetComponent<AeroplaneAiControl>().enabled || plane.GetComponent<AeroplaneController>().enabled || plane.engineVol.isPlaying);
        Assert.Equal(new[] { Level.blownUp, null }, plane.GetComponentsInChildren<Renderer>().Select(r => r.material.mainTexture));
        Assert.True(plane.explodingSound.isPlaying && !plane.transform.Find("VickersGuns").gameObject.activeSelf);
        Assert.DoesNotContain(plane.propeller, Host.objects);
        Hit(plane.gameObject, level.ground);
        Assert.Equal(1, level.player.GetComponent<planeScript>().kills);
        Assert.Equal(0, level.spawner.numberOfEnemyPlanes);
        Assert.Equal(level.spawner.transform.position, Last("EnemyPlane").transform.position);
        Frames(1);
        Assert.True(level.spawner.numberOfEnemyPlanes == 1 && Count("EnemyPlane") == 2);
        // The replacement's smoke is its own child, because Instantiate points copied fields at
        // the clone's objects.
        Assert.NotSame(plane.smoke, Last("EnemyPlane").GetComponent<enemyPlane>().smoke);
        // 128 frames, 8 s after the crash, leave only the replacement.
        Frames(127);
        Assert.Equal(1, Count("EnemyPlane"));
    }

    [Fact]
    public void CrashDestroysTheEnemyPlaneAtOnceWithNoReplacementAtTheMaximum()
    {
        var level = new Level();
        // No room for a replacement, and the guns removed so the crash meets a plane without them.
        level.spawner.maxNumberOfEnemyPlanes = 0;
        UnityEngine.Object.Destroy(level.enemy.transform.Find("VickersGuns").gameObject);
        Frames(1);
        Assert.Contains("No guns found", Printed(() => Hit(level.enemy.gameObject, level.player)));
        Frames(1);
        Assert.True(level.enemy.explosion.activeSelf && level.spawner.numberOfEnemyPlanes == 0 && Count("EnemyPlane") == 1);
    }

    [Fact]
    public void KillsRaiseTheHighScoreOnlyWhenTheyBeatIt()
    {
        // With 2 saved, kills 1 and 2 are not above it; kill 3 is, so 3 is saved.
        PlayerPrefs.SetInt("highscore", 2);
        var plane = new Level().player.GetComponent<planeScript>();
        plane.addKill();
        Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
        plane.addKill();
        plane.addKill();
        Assert.Equal(3, PlayerPrefs.GetInt("highscore"));
    }

    [Fact]
    public void UnlockedLevelsFromTwoOnBecomeInteractable()
    {
        foreach (var (level, unlocked) in new[] { (1, 1), (2, 1), (3, 0) })
            PlayerPrefs.SetInt("Level" + level, unlocked);
        var menu = new Menu();
        // Level 1's button is made non-interactable by hand and must stay so, while level 3's
        // stays locked by its 0 flag.
        menu.buttons[0].interactable = false;
        Frames(1);
        Assert.Equal(new[] { false, true, false }, menu.buttons.Select(b => b.interactable));
    }

    [Fact]
    public void OpeningALevelLoadsItAndHidesTheBanner()
    {
        var menu = new Menu();
        Frames(1);
        Assert.True(mobileAds.bannerView.isShowing);
        menu.level2.toOpenLevel();
        Assert.False(menu.levels.gameObject.activeSelf || mobileAds.bannerView.isShowing);
        Assert.True(menu.levels.loadingImage.activeSelf && SceneManager.loadingScene == "Level2");
        // With no banner made, opening a level must print a message rather than throw.
        mobileAds.bannerView = null;
        Assert.Contains("No ads initialized", Printed(menu.level2.toOpenLevel));
    }

    [Fact]
    public void LeaderboardsReportTheSavedHighScoreThenShowTheBoard()
    {
        // Saved before the Menu, since Host.Clear leaves PlayerPrefs alone; the printed highscores
        // board must then include it.
        PlayerPrefs.SetInt("highscore", 7);
        var menu = new Menu();
        Frames(1);
        Assert.Contains("Leaderboard highscores: 7", Printed(menu.leaderboards.showLeaderboards));
        Assert.True(PlayGamesPlatform.activated);
        // The " (AllTime)" suffix is what GameCenterPlatform.ShowLeaderboardUI adds, so a
        // successful sign-in must show the airkinghighscores board that way.
        Assert.Contains("Leaderboard airkinghighscores (AllTime): 7", Printed(() => menu.leaderboards.ProcessAuthentication(true)));
        Assert.Contains("Failed to authenticate", Printed(() => menu.leaderboards.ProcessAuthentication(false)));
    }
}
