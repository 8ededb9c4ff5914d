/*
 * Checks the player's side: the menu start, pointer presses, the Bounce movement component, the
 * four towers and their cooldown buttons, bullets and the fire-rate pickup. Like the enemy tests,
 * each test loads a scene through Play and steps fixed frames. Many tests first destroy the
 * turret's OpenFire, so that only the player's bullets are counted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartButtonLoadsTheFirstLevel()
    {
        Play.Load("Menu");
        Play.Click("StartButton");
        Play.Run(2 * Play.Step);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Level 1/2", Play.Text("LevelText"));
    }

    [Fact]
    public void PressTurnsTheBodyAndLeavesAClickEffectButNotOverTheUI()
    {
        Play.Level("Level1");
        Transform body = GameObject.Find("Body").transform;
        Vector3 point = new Vector3(3, 2);
        // A press leaves a click effect at the pressed point that is gone 0.28 s later. By 0.3 s
        // after that, the body faces the point.
        Play.Press(point);
        Play.Near(point, GameObject.Find("ClickEffect(Clone)").transform.position);
        Play.Run(0.28f);
        Assert.Null(GameObject.Find("ClickEffect(Clone)"));
        Play.Run(0.3f);
        Play.Near((point - Play.Player.transform.position).normalized, body.up);

        Quaternion before = body.rotation;
        // With the pointer over the UI, a press leaves no effect and turns the body by less than
        // half a degree.
        EventSystem.current.pointerOverUI = true;
        Play.Press(new Vector3(-3, 2));
        Play.Run(0.3f);
        Assert.Null(GameObject.Find("ClickEffect(Clone)"));
        Assert.True(Quaternion.Angle(before, body.rotation) < 0.5f);
    }

    [Fact]
    public void BounceMovesReflectsAndRecoilsOrChargesForAWhile()
    {
        Play.Load("Menu");
        GameObject ball = new GameObject("Ball");
        Bounce bounce = ball.AddComponent<Bounce>();
        bounce.transform = ball.transform;
        bounce.randomize_direction = bounce.randomize_speed = false;
        bounce.xspeed = 3;
        bounce.yspeed = 4;
        ball.AddComponent<CircleCollider2D>();
        // With random direction and speed off, the speed (3, 4) moves the ball to (3, 4) in one
        // second.
        Play.Run(1);
        Play.Near(new Vector3(3, 4), ball.transform.position);

        GameObject wall = new GameObject("Wall");
        // The wall, 1 wide and centred at x 4.2, has its left edge at 3.7. The ball of radius 0.5
        // starts to touch it once its centre passes 3.2, about 0.07 s in, and its x speed flips
        // from 3 to -3.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 20);
        wall.transform.position = new Vector3(4.2f, 0);
        Play.Run(0.2f);
        Play.Near(new Vector3(-3, 4), bounce.speed);

        // Recoil sends the ball against the given direction at 25, giving (0, -25). Speed holds 25
        // for at least 0.04 s and is back to 5, the size of (-3, 4), by 0.1 s.
        bounce.Recoil(Vector3.up);
        Play.Near(new Vector3(0, -25), bounce.speed);
        Play.Run(0.04f);
        Assert.Equal(25, bounce.velocity);
        Play.Run(0.06f);
        Play.Near(new Vector3(0, -5), bounce.speed);

        GameObject child = new GameObject("Child"), grandchild = new GameObject("Grandchild");
        child.transform.SetParent(ball.transform);
        grandchild.transform.SetParent(child.transform);
        grandchild.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
        // The test expects Charge to follow the grandchild's up. Turned 90 degrees about z, that
        // up is (-1, 0), so the speed is (-25, 0). It holds longer than recoil: still 25 at 0.12 s
        // and 5 by 0.18 s.
        bounce.Charge();
        Play.Near(new Vector3(-25, 0), bounce.speed);
        Play.Run(0.12f);
        Assert.Equal(25, bounce.velocity);
        Play.Run(0.06f);
        Assert.Equal(5, bounce.velocity);
    }

    [Fact]
    public void NormalTowerAloneFiresEachShootDelayAlongItsUp()
    {
        Play.Level("Level1");
        Object.Destroy(Object.FindObjectOfType<OpenFire>());
        Transform tower = Object.FindObjectOfType<NormalTower>().transform;
        // Alone, the NormalTower fires every two seconds: none by 1.96 s, one by 2.02 s at speed 5
        // along its up, and two after two more seconds.
        Play.Run(1.96f);
        Assert.Empty(Play.Bullets);
        Play.Run(0.06f);
        Play.Near(tower.up * 5, Assert.Single(Play.Bullets).GetComponent<Bounce>().speed);
        Play.Run(2);
        Assert.Equal(2, Play.Bullets.Length);
    }

    [Fact]
    public void CooldownImagesShowProgressAndALockedTowerBlocksTheOthers()
    {
        Play.Level("Level1");
        // Clicking Tower2 empties its fill and greys the other three. Tower3 clicked meanwhile
        // does nothing, leaving the Shield flag off. The fill is about half at 0.52 s and full by
        // 1.12 s, when the others are white again.
        Play.Click("Tower2");
        Play.Run(Play.Step);
        Assert.Equal(0, Image("Tower2").fillAmount);
        foreach (string other in new[] { "Tower0", "Tower1", "Tower3" }) Assert.Equal(Color.gray, Image(other).color);
        Play.Click("Tower3");
        Assert.False(Play.Body.GetBool("Shield"));

        Play.Run(0.5f);
        Assert.InRange(Image("Tower2").fillAmount, 0.4f, 0.6f);
        Play.Run(0.6f);
        Assert.Equal(1, Image("Tower2").fillAmount, 3);
        Assert.Equal(Color.white, Image("Tower3").color);
    }

    static Image Image(string name) => GameObject.Find(name).GetComponent<Image>();

    [Fact]
    public void LaserFiresOnItsAnimationEventRecoilsUnlocksAndCoolsDown()
    {
        Play.Level("Level1");
        Object.Destroy(Object.FindObjectOfType<OpenFire>());
        LaserTower laser = Object.FindObjectOfType<LaserTower>();
        // Clicking Tower1 sets the Laser flag and locks the tower. The shot waits for the
        // animation event, called here as Shoot(0), which fires at 5 along the tower's up and
        // throws the ship back at 25. AnimationFinished(1) unlocks the tower, and 2.04 s later
        // there is a second bullet and the Tower1 fill is about half.
        Play.Click("Tower1");
        Assert.True(Play.Body.GetBool("Laser"));
        Assert.True(laser.IsLocked());

        Vector3 up = laser.transform.up;
        Play.Body.GetComponent<ShootingScript>().Shoot(0);
        Play.Near(up * 5, Assert.Single(Play.Bullets).GetComponent<Bounce>().speed);
        Play.Near(up * -25, Play.Player.GetComponent<Bounce>().speed);

        Play.Body.GetComponent<ShootingScript>().AnimationFinished(1);
        Assert.False(laser.IsLocked());
        Play.Run(2.04f);
        Assert.Equal(2, Play.Bullets.Length);
        Assert.InRange(Image("Tower1").fillAmount, 0.4f, 0.6f);
    }

    [Fact]
    public void DashThrowsTheShipAlongTheFirstTowerThenNormalFireResumes()
    {
        Play.Level("Level1");
        Object.Destroy(Object.FindObjectOfType<OpenFire>());
        Vector3 up = Object.FindObjectOfType<NormalTower>().transform.up;
        Bounce ship = Play.Player.GetComponent<Bounce>();
        // Tower2 throws the ship at 25 along the normal tower's up. Speed holds 25 at 0.12 s and
        // is 5 by 0.18 s. No bullet exists through 1.08 s, and one has appeared by 3.28 s.
        Play.Click("Tower2");
        Play.Near(up * 25, ship.speed);
        Play.Run(0.12f);
        Assert.Equal(25, ship.velocity);
        Play.Run(0.06f);
        Assert.Equal(5, ship.velocity);
        Play.Run(0.9f);
        Assert.Empty(Play.Bullets);
        Play.Run(2.2f);
        Assert.Single(Play.Bullets);
    }

    [Fact]
    public void ShieldStandsOutAlongItsTowerTurnsWithItAndBreaksOrGoes()
    {
        Play.Level("Level1");
        Object.Destroy(Object.FindObjectOfType<OpenFire>());
        ShieldTower tower = Object.FindObjectOfType<ShieldTower>();
        Play.Click("Tower3");
        Assert.True(Play.Body.GetBool("Shield"));
        // Shoot(1) makes a shield with the tower's HP, 1.5 out along the tower's up. Within a
        // second the tower has turned by more than 60 degrees (dot below 0.5), and the shield has
        // followed. Two bullet hits destroy it, and it has not come back 2.1 s later.
        Play.Body.GetComponent<ShootingScript>().Shoot(1);
        GameObject shield = GameObject.Find("Shield(Clone)");
        Assert.Equal(tower.HP, shield.GetComponent<gethit>().health);
        Vector3 up = tower.transform.up;
        Play.Near(tower.transform.position + up * 1.5f, shield.transform.position);

        Play.Run(1);
        Assert.True(Vector3.Dot(up, tower.transform.up) < 0.5f);
        Play.Near(tower.transform.position + tower.transform.up * 1.5f, shield.transform.position);
        Play.Hit(shield);
        Assert.True(shield);
        Play.Hit(shield);
        Assert.False(shield);
        Play.Run(2.1f);
        Assert.False(shield);
        Play.Run(2.5f);
        Assert.Single(Play.Bullets);
    }

    [Fact]
    public void BulletHurtsOnlyAfterItsGraceTimeAndGoesAfterFiveSeconds()
    {
        Play.Level("Level1");
        // A still bullet made on the player and left for 0.2 s does no harm. One placed through
        // Hit after its grace time costs 10 and is destroyed. The first is gone after 0.2 + 0.12 +
        // 4.8 = 5.12 s.
        GameObject early = Object.Instantiate(Object.FindObjectOfType<OpenFire>().bullet, Play.Player.transform.position, Quaternion.identity);
        early.GetComponent<Bounce>().SetSpeed(Vector3.zero);
        Object.Destroy(Object.FindObjectOfType<OpenFire>());
        Play.Run(0.2f);
        Assert.Equal(100, Play.Health.health);
        Assert.True(early);

        GameObject late = Play.Hit(Play.Player);
        Assert.Equal(90, Play.Health.health);
        Assert.False(late);
        Play.Run(4.8f);
        Assert.False(early);
    }

    [Fact]
    public void FireratePickupDividesTheShootDelayForItsDuration()
    {
        Play.Level("Level1");
        NormalTower tower = Object.FindObjectOfType<NormalTower>();
        GameObject pickup = GameObject.Find("Firerate");
        // Standing on the Firerate pickup for one frame cuts the tower's delay to 0.2, a tenth of
        // 2, and hides the pickup. 2.02 s later the delay is 2 again.
        Play.Player.transform.position = pickup.transform.position;
        Play.Run(Play.Step);
        Assert.Equal(0.2f, tower.shootDelay, 4);
        Assert.False(pickup.activeSelf);
        Play.Run(2.02f);
        Assert.Equal(2, tower.shootDelay, 4);
    }
}
