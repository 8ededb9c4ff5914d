/*
 * Shared helpers for the tests: load a scene, reach the player, its health and the live bullets,
 * step time in fixed frames, click buttons, fake a mouse press and put a bullet on a target. The
 * static constructor registers the scenes once, before first use. bulletPrefab is set only by
 * Level, so Hit needs an earlier Level call. The tests run one at a time because all of this is
 * shared static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the start's scenes frame by frame, as the start does.</summary>
static class Play
{
    /// <summary>
    /// Frame length for every call to Run; durations are turned into whole numbers of these frames.
    /// </summary>
    public const float Step = 0.02f;
    static GameObject bulletPrefab;

    static Play() => Scenes.Register();

    public static GameObject Player => PlayerController.instance.gameObject;
    public static gethit Health => Player.GetComponent<gethit>();
    public static bulletscript[] Bullets => Object.FindObjectsOfType<bulletscript>();
    public static Animator Body => GameObject.Find("Body").GetComponent<Animator>();

    // Loads a scene afresh: what an earlier test kept across loads goes first.
    public static void Load(string scene)
    {
        // Objects kept across loads, and clocks, would survive the scene change, so they are
        // destroyed at once.
        foreach (Component kept in Object.FindObjectsOfType<DontDestroyOnLoad>().Concat<Component>(Object.FindObjectsOfType<ClockScript>()))
            Object.DestroyImmediate(kept.gameObject);
        // The mouse and time scale are reset because an earlier test may have left them changed.
        Input.mouseHeld = false;
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        // Two frames let the pending load happen and the new scene's objects start.
        Run(2 * Step);
    }

    // A level with the ship held still.
    public static void Level(string scene)
    {
        Load(scene);
        Player.GetComponent<Bounce>().speed = Vector3.zero;
        // The bullet prefab comes from the turret's OpenFire or, in a level without one, from
        // BossFire.
        bulletPrefab = (Object.FindObjectOfType<OpenFire>()?.bullet) ?? Object.FindObjectOfType<BossFire>().bullet;
    }

    public static void Disarm() => Object.Destroy(Object.FindObjectOfType<NormalTower>());

    public static void Run(float seconds)
    {
        // The frame count is seconds / Step rounded: Run(1.96f) gives 98 frames and Run(0.06f)
        // gives 3.
        for (int i = 0; i < Mathf.Round(seconds / Step); i++) Engine.Frame(Step);
    }

    public static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static void Press(Vector3 point)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(point);
        Input.mouseHeld = true;
        Run(Step);
        Input.mouseHeld = false;
    }

    // A still bullet, past its grace time, put on the target.
    public static GameObject Hit(GameObject target)
    {
        // The bullet starts far away at (0, 20) and is held still. It waits 0.1 s so its grace
        // time passes, then is moved onto the target for one frame of contact, 0.12 s in all.
        GameObject bullet = Object.Instantiate(bulletPrefab, new Vector3(0, 20), Quaternion.identity);
        bullet.GetComponent<Bounce>().SetSpeed(Vector3.zero);
        Run(0.1f);
        bullet.transform.position = target.transform.position;
        Run(Step);
        return bullet;
    }

    /// <summary>
    /// The default tolerance is 0.01.
    /// </summary>
    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True((expected - actual).magnitude < within, $"expected {expected}, was {actual}");
}
