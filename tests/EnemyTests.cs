/*
 * Checks enemies, the player's health and the level flow by loading a scene through Play, changing
 * state directly and stepping fixed 0.02-second frames, then asserting on the scene's objects.
 * Each test begins with Play.Level or Play.Load, which clears objects kept from earlier loads and
 * resets the time scale. The tests rely on that reset rather than cleaning up, so one may leave
 * Time.timeScale at zero or leave extra objects behind. Durations are picked just short of and
 * just past an expected moment, so a test pins down when something happens as well as that it
 * does.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Play.Disarm removes the NormalTower so its bullets do not join Play.Bullets. Run(1.96f) is
    /// 98 frames and Run(0.06f) three more, bracketing a two-second cooldown: no bullet by 1.96 s,
    /// exactly one by 2.02 s.
    /// </summary>
    [Fact]
    public void TurretFiresEachCooldownAtThePlayerLedByHalfItsSpeed()
    {
        Play.Level("Level1");
        Play.Disarm();
        Bounce ship = Play.Player.GetComponent<Bounce>();
        ship.speed = new Vector3(1, 0);
        Transform turret = GameObject.Find("Turret").transform;
        Play.Run(1.96f);
        Assert.Empty(Play.Bullets);
        Play.Run(0.06f);
        Bounce bullet = Assert.Single(Play.Bullets).GetComponent<Bounce>();
        // The expected aim leads the ship by half its speed: with the ship moving at (1, 0), the
        // target is its position plus (0.5, 0), taken from the turret. The ship keeps moving after
        // the shot, and the 0.08 tolerance covers those few frames.
        Vector3 path = ship.transform.position - turret.position + ship.speed * 0.5f;
        Play.Near(path, new Vector3(bullet.xspeed, bullet.yspeed), 0.08f);
        Play.Near(turret.position, bullet.transform.position, 0.35f);
        // The bullet's up axis points back along the aim, opposite to its travel.
        Play.Near(-path.normalized, bullet.transform.up);
        // A further 2.02 s brings a second shot, found as a bullet other than the first that is
        // still near the turret.
        Play.Run(2.02f);
        Assert.Contains(Play.Bullets, b => b.gameObject != bullet.gameObject && Vector3.Distance(b.transform.position, turret.position) < 0.35f);
    }

    [Fact]
    public void BossFiresThreeBulletsAtThePlayerAndThirtyDegreesEitherSideUnlessTimeStops()
    {
        Play.Level("Level2");
        Play.Disarm();
        Vector3 player = Play.Player.transform.position, boss = GameObject.Find("Boss").transform.position;
        // At 2 s the boss has fired once: three bullets, one straight at the still player and one
        // turned 30 degrees each way about z. Each is matched within 0.01 in any order.
        Play.Run(2);
        Vector3[] aims = Play.Bullets.Select(b => new Vector3(b.GetComponent<Bounce>().xspeed, b.GetComponent<Bounce>().yspeed)).ToArray();
        Assert.Equal(3, aims.Length);
        foreach (float angle in new[] { 0f, 30f, -30f })
            Assert.Contains(aims, aim => (Quaternion.AngleAxis(angle, Vector3.forward) * (player - boss) - aim).magnitude < 0.01f);

        // With Time.timeScale at zero, three seconds of frames add no bullets and remove none, so
        // the count stays three.
        Time.timeScale = 0;
        Play.Run(3);
        Assert.Equal(3, Play.Bullets.Length);
    }

    [Fact]
    public void PurchawaTriggersOncePerApproachAndHitsOnlyWithinReach()
    {
        Play.Level("Level1");
        GameObject melee = new GameObject("Purchawa");
        Animator animator = melee.AddComponent<Animator>();
        // Engine.Set, as used here, stores the animator under the name animator and hands back the
        // Purchawa.
        Purchawa purchawa = Engine.Set(melee.AddComponent<Purchawa>(), "animator", animator);
        Vector3 player = Play.Player.transform.position;
        // At 1.5 units the enemy counts as near: one PlayerIsNear trigger within 0.2 s, and only
        // one although it stays near for ten frames.
        melee.transform.position = player + new Vector3(1.5f, 0);
        Play.Run(0.2f);
        Assert.Single(animator.triggers);

        // Moving out to 2.5 units is out of reach, so an attack check there leaves health at 100.
        // Coming back to 1.5 units fires a second trigger, and an attack check then costs 10.
        melee.transform.position = player + new Vector3(2.5f, 0);
        Play.Run(0.1f);
        purchawa.CheckIfPurchawaAttacked();
        Assert.Equal(100, Play.Health.health);
        melee.transform.position = player + new Vector3(1.5f, 0);
        Play.Run(0.1f);
        Assert.Equal(new[] { "PlayerIsNear", "PlayerIsNear" }, animator.triggers);
        purchawa.CheckIfPurchawaAttacked();
        Assert.Equal(90, Play.Health.health);
    }

    [Fact]
    public void PlayerHitShowsHealthShakesTheCameraAndTintsTheHead()
    {
        Play.Level("Level1");
        Transform camera = Camera.main.transform;
        SpriteRenderer head = GameObject.Find("Head").GetComponent<SpriteRenderer>();
        Image bar = GameObject.Find("HpBar").GetComponent<Image>();
        // Setting health is enough to refresh the text, the fill of 80 / 100 = 0.8, the green bar
        // and the red head, with no frame run.
        Play.Health.health = 80;
        Assert.Equal("80", Play.Text("HpText"));
        Assert.Equal(0.8f, bar.fillAmount, 4);
        Assert.Equal(Color.green, bar.color);
        Assert.Equal(Color.red, head.color);
        // One frame later the camera has left its rest position (0, 0, -10).
        Play.Run(Play.Step);
        Assert.NotEqual(new Vector3(0, 0, -10), camera.position);

        // Bar colours as asserted: 80 gives green, 69 yellow and 29 red.
        Play.Health.health = 69;
        Assert.Equal(Color.yellow, bar.color);
        Play.Run(0.3f);
        Play.Health.health = 29;
        Assert.Equal(Color.red, bar.color);
        Play.Run(0.3f);
        // The head stays red for a while after a hit. It is still red 0.3 s after health drops to
        // 29 and white 0.3 s later. Five seconds on, the camera is back at rest within 0.01.
        Assert.Equal(Color.red, head.color);
        Play.Run(0.3f);
        Assert.Equal(Color.white, head.color);
        Play.Run(5);
        Play.Near(new Vector3(0, 0, -10), camera.position);
    }

    [Fact]
    public void ContactCostsTenFromAnEnemyOneFromOthersNothingFromAWallOrTheSameTag()
    {
        Play.Level("Level1");
        // Each tag gets a fresh circle on the player's position that is destroyed after one frame,
        // so each is charged for a single new contact. That costs 10 for Enemy, 1 for Untagged,
        // and nothing for Map or for the player's own Player tag.
        foreach ((string tag, int cost) in new[] { ("Enemy", 10), ("Untagged", 1), ("Map", 0), ("Player", 0) })
        {
            GameObject other = new GameObject("Other") { tag = tag };
            other.AddComponent<CircleCollider2D>();
            other.transform.position = Play.Player.transform.position;
            int before = Play.Health.health;
            Play.Run(Play.Step);
            Object.DestroyImmediate(other);
            Assert.Equal(cost, before - Play.Health.health);
        }
    }

    [Fact]
    public void PlayerDeathShowsThePopupAndStopsTime()
    {
        Play.Level("Level1");
        // With health at 10, a single bullet hit, which costs 10 as the bullet test shows, brings
        // the player to zero.
        Play.Health._health = 10;
        Play.Hit(Play.Player);
        Assert.True(Scenes.DeathPopup.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EnemyHitShowsItsHealthAndDeathStopsAndRemovesIt()
    {
        Play.Level("Level1");
        GameObject turret = GameObject.Find("Turret");
        // One hit from full leaves the enemy's child bar at 0.9, a tenth gone.
        Play.Hit(turret);
        Assert.Equal(0.9f, turret.GetComponentInChildren<Image>().fillAmount, 4);

        turret.GetComponent<gethit>()._health = 10;
        Play.Hit(turret);
        Assert.True(turret.GetComponent<Animator>().GetBool("EnemyIsDead"));
        Assert.Null(turret.GetComponent<OpenFire>());
        Assert.Null(turret.GetComponent<Collider2D>());
        // LevelChecker keeps its kill count in a non-public instance field, read here by
        // reflection; one kill is expected.
        Assert.Equal(1, typeof(LevelChecker).GetField("enemyKilled", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LevelChecker.instance));
        // The dead body lingers about two seconds: it is still there at 1.9 s and destroyed by
        // 2.02 s, which the object's bool conversion shows.
        Play.Run(1.9f);
        Assert.True(turret);
        Play.Run(0.12f);
        Assert.False(turret);
    }

    [Fact]
    public void LevelEndShowsTheTimeAndContinuesToTheNextLevelOrFinishes()
    {
        Play.Level("Level1");
        GameObject turret = GameObject.Find("Turret");
        turret.GetComponent<gethit>()._health = 10;
        Play.Hit(turret);
        // Killing Level1's only turret and waiting just past two seconds ends the level.
        Play.Run(2.02f);
        Assert.True(Scenes.EndScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        float took = Time.time - Object.FindObjectOfType<ClockScript>().StartTime;
        // The time text is the seconds since the clock's StartTime, rounded and wrapped in bold
        // markup.
        Assert.Equal("Boss destroyed in <b>" + Mathf.Round(took) + "s. </b>", Play.Text("TimeText"));

        LevelChecker.instance.Contiue();
        Assert.False(Scenes.EndScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Time is stopped again before pressing the end screen's second child button, to show that
        // the load it starts also resumes time. A load completes at the end of a frame, hence the
        // two steps.
        Time.timeScale = 0;
        Scenes.EndScreen.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Play.Run(2 * Play.Step);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);

        // In the last level the same kill shows the finish popup instead of the end screen.
        Play.Player.GetComponent<Bounce>().speed = Vector3.zero;
        GameObject boss = GameObject.Find("Boss");
        boss.GetComponent<gethit>()._health = 10;
        Play.Hit(boss);
        Play.Run(2.02f);
        Assert.True(Scenes.FinishPopup.activeSelf);
        Assert.False(Scenes.EndScreen.activeSelf);
    }

    [Fact]
    public void PauseMenuStopsAndRunsTimeRestartsTheLevelAndQuits()
    {
        Play.Level("Level1");
        UIManager ui = UIManager.Instance;
        ui.Pause();
        Assert.True(ui.menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        ui.Return();
        Assert.False(ui.menu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        ui.Pause();
        // Restart reloads the level. After two frames the old UIManager is destroyed, build index
        // 1 is active again, time runs and the new menu is hidden.
        ui.Restart();
        Play.Run(2 * Play.Step);
        Assert.False(ui);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.False(UIManager.Instance.menu.activeSelf);
        UIManager.Instance.Quit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void KeptRootLivesOnAChildDoesNotAndANewerSingletonTakesOver()
    {
        Play.Level("Level1");
        GameObject root = new GameObject("Root"), child = new GameObject("Child");
        // A DontDestroyOnLoad component keeps a root object through the load but not one parented
        // under the Canvas. The clock also survives the load to Level2.
        root.AddComponent<DontDestroyOnLoad>();
        child.transform.SetParent(GameObject.Find("Canvas").transform);
        child.AddComponent<DontDestroyOnLoad>();
        SceneManager.LoadScene("Level2");
        Play.Run(Play.Step);
        Assert.True(root);
        Assert.True(GameObject.Find("Clock"));
        Assert.False(child);

        // Making a second CameraShake destroys the older one's GameObject and makes the new one
        // the instance.
        CameraShake older = CameraShake.instance;
        CameraShake newer = new GameObject("Camera").AddComponent<CameraShake>();
        Assert.False(older.gameObject);
        Assert.Same(newer, CameraShake.instance);
    }

    [Fact]
    public void IconPreviewMakesAnImagePerSpriteInOrder()
    {
        Play.Load("Menu");
        // The object is built inactive so the icons are in place before activation. Activating it
        // then makes one child Image per sprite, in the array's order.
        GameObject preview = new GameObject("Preview");
        preview.SetActive(false);
        Sprite[] icons = { new Sprite(), new Sprite() };
        preview.AddComponent<IconPreview>().icons = icons;
        preview.SetActive(true);
        Assert.Equal(icons, icons.Select((_, i) => preview.transform.GetChild(i).GetComponent<Image>().sprite));
    }

    [Fact]
    public void TweenTurnsTheSphereThenMovesItAgainAndAgain()
    {
        Play.Load("Menu");
        Transform sphere = new GameObject("Sphere1").transform;
        new GameObject("Tweens").AddComponent<TestingRigidbodyCS>();
        // After one second the sphere has turned to 270 degrees about z while still near the
        // origin. Half a second later it is near (1, 0, 3.5), and after a further second it is
        // near there again.
        Play.Run(1);
        Assert.Equal(270, sphere.rotation.eulerAngles.z, 0);
        Play.Near(Vector3.zero, sphere.position, 0.05f);
        Play.Run(0.5f);
        Play.Near(new Vector3(1, 0, 3.5f), sphere.position, 0.1f);
        Play.Run(1);
        Play.Near(new Vector3(1, 0, 3.5f), sphere.position, 0.1f);
    }
}
