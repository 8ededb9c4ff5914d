// Stand-in for the LeanTween library (outside code, not to be had here): the tweens the game's
// scripts start, advanced with the frames in game time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 axis, to, from;
    internal Quaternion fromRotation;
    internal float degrees, time, delay, elapsed;
    internal int repeat = 1;
    internal bool move, begun;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>How many times it runs, each time from where it began; -1: forever.</summary>
    public LTDescr setRepeat(int repeat)
    {
        this.repeat = repeat;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float degrees, float time) =>
        Add(new LTDescr { target = gameObject, axis = axis, degrees = degrees, time = time });

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr { target = gameObject, to = to, time = time, move = true });

    static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    internal static void Step(float deltaTime)
    {
        foreach (LTDescr t in tweens.ToList())
        {
            t.elapsed += deltaTime;
            if (!t.target || t.elapsed < t.delay) continue;
            Transform transform = t.target.transform;
            if (!t.begun)
            {
                t.begun = true;
                t.from = transform.position;
                t.fromRotation = transform.rotation;
            }
            float progress = System.Math.Min(1, (t.elapsed - t.delay) / t.time);
            if (t.move) transform.position = Vector3.Lerp(t.from, t.to, progress);
            else transform.rotation = t.fromRotation * Quaternion.AngleAxis(t.degrees * progress, t.axis);
            if (progress < 1) continue;
            if (t.repeat < 0 || --t.repeat > 0) t.elapsed -= t.time;
        }
        tweens.RemoveAll(t => !t.target || t.repeat == 0);
    }
}
