/*
 * Builds the scene pieces the tests need on the test engine. These are a fresh popup manager with
 * its backend and an empty "Popup" pool, popup instances with the child labels, buttons and tweens
 * the manager uses, and hidden decors. Helpers also press a button, step frames and capture
 * console output. Test parallelisation is switched off because the engine, the pool registry and
 * Console.Out are shared by every test.
 */
using System;
using System.IO;
using DG.Tweening;
using Elnovex;
using PathologicalGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's part for the tests: a fresh scene, prefab instances in the "Popup" pool, frames.</summary>
static class Scene
{
    public static GoodPopupManager Manager()
    {
        Engine.Clear();
        // despawnDelay 0.5 equals two quarter-second frames, which the popup tests count on.
        Engine.SetField(new GameObject("PopupManager").AddComponent<GoodPopupManager>(), "despawnDelay", 0.5f);
        new GameObject("Backend").AddComponent<BackendController>();
        // A new pool replaces any left from an earlier test.
        PoolManager.Pools["Popup"] = new SpawnPool();
        // Returns the singleton instance, which is the manager just created.
        return ElnovexSingleton<GoodPopupManager>.Instance;
    }

    /// <summary>A popup window prefab's instance, with its labels, buttons, input and toggle, and an enter tween.</summary>
    public static T Popup<T>(string prefab, int buttons) where T : GoodPopupWindow
    {
        var popup = new GameObject(prefab).AddComponent<T>();
        // Children are created in a fixed order: title label, body label, then for each button a
        // UIButton holding one UILabel, which ButtonText finds as child 0.
        popup.titleLabel = Child<UILabel>(popup);
        popup.bodyLabel = Child<UILabel>(popup);
        for (int i = 0; i < buttons; i++)
        {
            popup.Buttons.Add(Child<UIButton>(popup));
            Child<UILabel>(popup.Buttons[i]);
        }
        var input = popup as GoodPopupInput;
        if (input != null)
        {
            input.input = Child<UIInput>(popup);
            input.statusLabel = Child<UILabel>(popup);
        }
        var verify = popup as GoodPopupVerify;
        if (verify != null) verify.toggle = Child<UIToggle>(popup);
        // Every popup gets an enter tween.
        Tween(popup.gameObject, "enter");
        // Registered under the prefab name, so spawning that name from the "Popup" pool can return
        // this instance.
        PoolManager.Pools["Popup"].Add(prefab, popup.transform);
        return popup;
    }

    public static T Child<T>(Component parent) where T : Component
    {
        var child = new GameObject(typeof(T).Name).AddComponent<T>();
        child.transform.parent = parent.transform;
        return child;
    }

    public static DOTweenAnimation Tween(GameObject go, string id)
    {
        var tween = go.AddComponent<DOTweenAnimation>();
        tween.id = id;
        // 0.2 seconds is shorter than one 0.25 second frame, so a tween started in one frame has
        // ended by the next.
        tween.duration = 0.2f;
        return tween;
    }

    /// <summary>One of the manager's decors, hidden until a popup shows it.</summary>
    public static GameObject Decor(GoodPopupManager manager, string field)
    {
        var decor = new GameObject(field);
        decor.SetActive(false);
        Engine.SetField(manager, field, decor);
        return decor;
    }

    /// <summary>
    /// Runs the button's onClick delegates directly, with no input event.
    /// </summary>
    public static void Press(GoodPopupWindow popup, int button) { EventDelegate.Execute(popup.Buttons[button].onClick); }
    public static string ButtonText(GoodPopupWindow popup, int button) { return popup.Buttons[button].transform.GetChild(0).GetComponent<UILabel>().text; }

    /// <summary>Frames of a quarter second each.</summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.25f);
    }

    /// <summary>What the action logs.</summary>
    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The console is restored even if the action throws, so later output is not captured.
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
