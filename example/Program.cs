using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes from the game's classes as their scene files would, in build order.
/// </summary>
public static class Scenes
{
    public static GameObject EndScreen, FinishPopup, DeathPopup;

    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Level1", Level1);
        Engine.AddScene("Level2", Level2);
    }

    public static void Menu()
    {
        Button start = Make("StartButton").AddComponent<Button>();
        Engine.Set(Make("StartGame").AddComponent<StartGame>(), "_startGame", start);
        Make("EventSystem").AddComponent<EventSystem>();
    }

    public static void Level1()
    {
        GameObject bullet = Level("Level2");
        Make("Clock").AddComponent<ClockScript>();
        Enemy("Turret", 0, 3, 0.5f).AddComponent<OpenFire>().bullet = bullet;
        GameObject pickup = Make("Firerate", -3, 0);
        pickup.AddComponent<firerate>();
        Circle(pickup, 0.3f).isTrigger = true;
    }

    public static void Level2()
    {
        GameObject bullet = Level("");
        GameObject boss = Enemy("Boss", 0, 3, 0.75f);
        boss.AddComponent<BossFire>().bullet = bullet;
        // Half the default health, so that the level can be won with normal fire.
        boss.GetComponent<gethit>()._health = 50;
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Make(name, 0, 0, parent.transform);
        go.SetActive(false);
        return go;
    }

    static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        return circle;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static GameObject Enemy(string type, float x, float y, float radius)
    {
        GameObject enemy = Make(type, x, y, tag: "Enemy");
        enemy.AddComponent<gethit>();
        Circle(enemy, radius);
        EnemyController controller = enemy.AddComponent<EnemyController>();
        GameObject canvas = Make("Canvas", 0, 1, enemy.transform);
        Engine.Set(controller, "_animator", enemy.AddComponent<Animator>());
        Engine.Set(controller, "canvas", canvas);
        Engine.Set(controller, "_hpBar", Make("HpBar", 0, 0, canvas.transform).AddComponent<Image>());
        Engine.Set(controller, "_enemyType", type);
        return enemy;
    }

    static Tower Tower<T>(GameObject body, float angle, GameObject prefab) where T : Tower
    {
        GameObject go = Make(typeof(T).Name, 0, 0, body.transform);
        go.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        go.transform.localPosition = go.transform.localRotation * new Vector3(0, 0.5f);
        return Engine.Set(go.AddComponent<T>(), "_bulletPrefab", prefab);
    }

    // What every level holds: the arena, the player with the towers, the camera and the UI.
    // Returns the bullet prefab.
    static GameObject Level(string nextLevel)
    {
        Box(Make("WallTop", 0, 4.5f, tag: "Map"), 14, 1);
        Box(Make("WallBottom", 0, -4.5f, tag: "Map"), 14, 1);
        Box(Make("WallLeft", -6.5f, 0, tag: "Map"), 1, 10);
        Box(Make("WallRight", 6.5f, 0, tag: "Map"), 1, 10);

        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        Make("EventSystem").AddComponent<EventSystem>();

        GameObject bullet = Engine.Prefab(Make("Bullet", tag: "bullet"));
        bullet.AddComponent<Bounce>().transform = bullet.transform;
        bullet.AddComponent<bulletscript>();
        Circle(bullet, 0.1f).isTrigger = true;
        GameObject shield = Engine.Prefab(Make("Shield"));
        shield.AddComponent<gethit>();
        Circle(shield, 0.5f).isTrigger = true;
        GameObject click = Engine.Prefab(Make("ClickEffect"));
        click.AddComponent<Click>();

        GameObject player = Make("Player", 0, -2, tag: "Player");
        player.AddComponent<Bounce>().transform = player.transform;
        player.AddComponent<gethit>();
        Circle(player, 0.5f);
        GameObject body = Make("Body", 0, 0, player.transform);
        body.AddComponent<Animator>();
        body.AddComponent<ShootingScript>();
        GameObject head = Make("Head", 0, 0, player.transform);
        head.AddComponent<SpriteRenderer>();
        Tower[] towers =
        {
            Tower<NormalTower>(body, 0, bullet), Tower<LaserTower>(body, 90, bullet),
            Tower<DashTower>(body, 180, bullet), Tower<ShieldTower>(body, 270, shield)
        };
        PlayerController controller = player.AddComponent<PlayerController>();
        controller._body = body.transform;
        controller._head = head.transform;
        controller.clickeffect = click;
        Engine.Set(controller, "_towers", towers);
        Engine.Set(Make("TowerController").AddComponent<TowerController>(), "towers", towers);

        GameObject canvas = Make("Canvas");
        Image[] cooldowns = new Image[towers.Length];
        for (int i = 0; i < towers.Length; i++)
        {
            int tower = i;
            GameObject button = Make("Tower" + i, 0, 0, canvas.transform);
            button.AddComponent<Button>().onClick.AddListener(() => TowerController.Instance.TowerSelected(tower));
            cooldowns[i] = button.AddComponent<Image>();
        }
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        Engine.Set(ui, "_btnProgress", cooldowns);
        Engine.Set(ui, "_hpValue", Make("HpText", 0, 0, canvas.transform).AddComponent<Text>());
        Engine.Set(ui, "_hpBar", Make("HpBar", 0, 0, canvas.transform).AddComponent<Image>());
        ui.menu = Hidden("PauseMenu", canvas);
        ui.playerIsDeadPopup = DeathPopup = Hidden("DeathPopup", canvas);

        LevelChecker checker = Make("LevelChecker").AddComponent<LevelChecker>();
        checker.timeText = Make("TimeText", 0, 0, canvas.transform);
        checker.timeText.AddComponent<Text>();
        checker.currentLevelText = Make("LevelText", 0, 0, canvas.transform);
        checker.currentLevelText.AddComponent<Text>();
        checker.EndScreen = EndScreen = Hidden("EndScreen", canvas);
        checker.continueButton = Make("ContinueButton", 0, 0, EndScreen.transform).AddComponent<Button>();
        Engine.Set(checker, "continueBtn", Make("ContinueBtn", 0, 0, EndScreen.transform).AddComponent<Button>());
        Engine.Set(checker, "finishPopup", FinishPopup = Hidden("FinishPopup", canvas));
        Engine.Set(checker, "nextLevelName", nextLevel);
        return bullet;
    }
}

/// <summary>
/// Does the engine's part and a player's: starts the game, holds the mouse on the nearest enemy
/// and continues after each level, until the finish or death popup shows or five minutes pass.
/// </summary>
public static class Program
{
    const float Step = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Frame(Step);
        Engine.Frame(Step);
        GameObject.Find("StartButton").GetComponent<Button>().onClick.Invoke();
        string end = "five minutes of game time passed";
        for (int frame = 0; frame < 300 / Step; frame++)
        {
            Engine.Frame(Step);
            if (Scenes.DeathPopup.activeSelf)
            {
                end = "the player died";
                break;
            }
            if (Scenes.FinishPopup.activeSelf)
            {
                end = "every level won";
                break;
            }
            if (Engine.quit)
            {
                end = "the game quit";
                break;
            }
            if (Scenes.EndScreen.activeSelf) Scenes.EndScreen.GetComponentInChildren<Button>().onClick.Invoke();
            Vector3 player = PlayerController.instance.transform.position;
            GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, player)).FirstOrDefault();
            Input.mouseHeld = enemy;
            if (enemy) Input.mousePosition = Camera.main.WorldToScreenPoint(enemy.transform.position);
        }
        Console.WriteLine("Ended: " + end + ".");
    }
}
