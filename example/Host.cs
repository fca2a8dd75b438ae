using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's and the person's part: takes the player's commands, runs the frames, and reports
/// what changed on screen.
/// </summary>
public static class Host
{
    static readonly List<string> errors = new List<string>();
    static Dictionary<Text, string> lastTexts = new Dictionary<Text, string>();
    static Dictionary<GameObject, bool> lastShown = new Dictionary<GameObject, bool>();
    static int lastLevel;

    static Host()
    {
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(condition + (stack == "" ? "" : "\n" + stack));
        };
    }

    /// <summary>Errors logged since the last call.</summary>
    public static List<string> TakeErrors()
    {
        var taken = errors.ToList();
        errors.Clear();
        return taken;
    }

    public static void Main()
    {
        Scenes.Register();
        PlayerLoop.LoadScene(0);
        PlayerLoop.Frame();
        Snapshot();
        string line;
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("cannot: " + e.Message); }
            Report();
        }
        if (PlayerLoop.QuitRequested) Console.WriteLine("the game quit");
    }

    /// <summary>One of the person's commands.</summary>
    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "tap": Tap(F(w[1]), F(w[2])); break;
            case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
            case "wait": PlayerLoop.Run(F(w[1])); break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.SetKey(key, true);
                PlayerLoop.Frame();
                Input.SetKey(key, false);
                PlayerLoop.Frame();
                break;
            case "background": PlayerLoop.ApplicationPause(true); PlayerLoop.Frame(); break;
            case "foreground": PlayerLoop.ApplicationPause(false); PlayerLoop.Frame(); break;
            case "show": Show(); break;
            case "press": Press(w[1]); break;
            case "uidrag": UiDrag(w[1]); break;
            case "slide": Find(w[1]).GetComponent<Slider>().value = F(w[2]); break;
            case "axis": Input.SetAxis(w[1].Replace('_', ' '), F(w[2])); break;
            case "touch": Touches(w.Skip(1).Select(F).ToArray()); break;
            case "ui": EventSystem.pointerOverUI = w[1] == "on"; break;
            case "ad": UnityEngine.Monetization.Monetization.result = (UnityEngine.Monetization.ShowResult)Enum.Parse(typeof(UnityEngine.Monetization.ShowResult), w[1]); break;
            default: Call(w[0], w.Skip(1).ToArray()); PlayerLoop.Frame(); break;
        }
    }

    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>
    /// The scene's buttons whose shown and usable state the game sets, and the windows they sit in,
    /// by the method they are wired to; from the command's object name and arguments.
    /// </summary>
    static readonly Dictionary<string, Func<string, string[], string[]>> wiredButtons = new Dictionary<string, Func<string, string[], string[]>>
    {
        { "TilesManager.StartSellObject", (o, a) => new[] { "FestivalManager.sellBtn" } },
        { "TilesManager.EditObjectPlacement", (o, a) => new[] { "TilesManager.editMoveBtn" } },
        { "TilesManager.SellItem", (o, a) => new[] { "TilesManager.sellObjWindow" } },
        { "HireTalent.HireTalentFunction", (o, a) => new[] { "HireTalent.obj" } },
        { "FestivalManager.RotateStage", (o, a) => new[] { "FestivalManager.mMoveStageButtons", "FestivalManager.RotateBtn" } },
        { "FestivalManager.DoneSettingVendor", (o, a) => new[] { "FestivalManager.mDoneSettingVendButton" } },
        { "FestivalManager.DoneSettingStage", (o, a) => new[] { "FestivalManager.mDoneSettingStageButton" } },
        { "FestivalManager.CloseVendPopup", (o, a) => new[] { "FestivalManager.vendPopup" } },
        { "FoodVendorPrices.IncreaseItemCost", (o, a) => new[] { "FestivalManager.vendPopup" } },
        { "FoodVendorPrices.DecreaseItemCost", (o, a) => new[] { "FestivalManager.vendPopup" } },
        { "FestivalManager.ResetGame", (o, a) => new[] { "UIManager.SettingsObject" } },
        { "ParkingManager.UpgradeLot", (o, a) => new[] { "FestivalManager.parkingPopup" } },
        { "GridTiles.BuyExpansion", (o, a) => new[] { "GridTiles.expansionButtons[" + a[0] + "]" } },
        { "AdvertisementManager.ShowAd", (o, a) => a[0] == "bus" || a[0] == "triple"
            ? new[] { a[0] == "bus" ? "AdvertisementManager.popupBus" : "AdvertisementManager.popupTriple" } : new string[0] },
        { "DayNightCycle.LoadMain", (o, a) => new[] { "DayNightCycle.pauseMenu" } },
        { "TimelineCoordinator.ChooseSelectedTalent", (o, a) => new[] { "TimelineCoordinator.talScrollBox" } },
        { "TimelineCoordinator.CancelTimelineTile", (o, a) => new[] { "TimelineCoordinator.talScrollBox" } },
        { "FestivalManager.StartFestival", (o, a) => new[] { "FestivalManager.festStartButton" } },
        { "FestivalManager.SetVendor", (o, a) => new[] { "FestivalManager.ConstructWindow", Scenes.PropButton(int.Parse(a[0])) } },
        { "UpgradesManager.BuyAStage", (o, a) => new[] { "UpgradesManager.stageButtons[" + a[0] + "]" } },
        { "MarketingManager.IncreaseSocial", (o, a) => new[] { "MarketingManager.buttonsToDisable[0]" } },
        { "MarketingManager.IncreaseStreet", (o, a) => new[] { "MarketingManager.buttonsToDisable[1]" } },
        { "MarketingManager.IncreaseTele", (o, a) => new[] { "MarketingManager.buttonsToDisable[2]" } },
        { "TimelineCoordinator.SelectATalent", (o, a) => new[] { "TimelineCoordinator.talentDealershipButtons[" + a[0] + "]" } },
        { "TalentSelect.SetCurTalent", (o, a) => new[] { "TimelineCoordinator.talScrollBox",
            "TimelineCoordinator.talentBoughtButtons[" + Find(o).GetComponent<TalentSelect>().talNumber + "]" } },
        { "TimelineCoordinator.SelectTilelineTile", (o, a) => new[] { a[0] } },
    };

    /// <summary>A button wired to Type.Method: calls it on the active component of that type (on the named object's, with "Object:").</summary>
    static void Call(string target, string[] args)
    {
        string objectName = null;
        if (target.Contains(':'))
        {
            objectName = target.Substring(0, target.IndexOf(':'));
            target = target.Substring(objectName.Length + 1);
        }
        if (wiredButtons.TryGetValue(target, out var buttons) && !buttons(objectName, args).Select(Find).All(Usable))
        {
            Console.WriteLine("  the button is not usable now");
            return;
        }
        string typeName = target.Substring(0, target.LastIndexOf('.'));
        string methodName = target.Substring(typeName.Length + 1);
        Type type = FindType(typeName);
        object comp = type == typeof(GameObject) ? Find(objectName)
            : objectName != null ? Find(objectName).GetComponent(type)
            : Object.FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
        if (comp == null) throw new InvalidOperationException("no active " + typeName + (objectName != null ? " on " + objectName : ""));
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try { m.Invoke(m.IsStatic ? null : comp, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>Shown, usable if a button, and in no window faded out through its CanvasGroup.</summary>
    static bool Usable(GameObject g)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() != null && !t.GetComponent<CanvasGroup>().interactable) return false;
        return g.activeInHierarchy && (g.GetComponent<Button>() == null || g.GetComponent<Button>().interactable);
    }

    static Type FindType(string name)
    {
        return new[] { typeof(FestivalManager).Assembly, typeof(Object).Assembly }
            .SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Convert(string arg, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
        if (type == typeof(GameObject)) return Find(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A scene object by name; an active one first.</summary>
    public static GameObject Find(string name)
    {
        GameObject[] all = PlayerLoop.SceneObjects.Where(g => g.name == name).ToArray();
        GameObject found = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        if (found == null) throw new InvalidOperationException("no object " + name);
        return found;
    }

    static void Press(string name)
    {
        Button button = Find(name).GetComponent<Button>();
        try { if (button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        PlayerLoop.Frame();
    }

    static void PointerAt(float x, float z)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
    }

    public static void Tap(float x, float z)
    {
        PointerAt(x, z);
        Input.SetMouseButton(0, true);
        PlayerLoop.Frame();
        Input.SetMouseButton(0, false);
        PlayerLoop.Frame();
    }

    public static void Drag(float x1, float z1, float x2, float z2)
    {
        PointerAt(x1, z1);
        Input.SetMouseButton(0, true);
        PlayerLoop.Frame();
        int steps = Math.Max(5, (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (z2 - z1) * (z2 - z1)) / 5));
        for (int i = 1; i <= steps; i++)
        {
            PointerAt(x1 + (x2 - x1) * i / steps, z1 + (z2 - z1) * i / steps);
            PlayerLoop.Frame();
        }
        Input.SetMouseButton(0, false);
        PlayerLoop.Frame();
    }

    /// <summary>Drags a UI element: the engine's OnDrag while it is held, OnEndDrag on release.</summary>
    static void UiDrag(string name)
    {
        GameObject go = Find(name);
        var data = new PointerEventData(EventSystem.current);
        Input.SetMouseButton(0, true);
        for (int i = 0; i < 3; i++)
        {
            go.GetComponent<IDragHandler>().OnDrag(data);
            PlayerLoop.Frame();
        }
        Input.SetMouseButton(0, false);
        go.GetComponent<IEndDragHandler>().OnEndDrag(data);
        PlayerLoop.Frame();
    }

    static void Touches(float[] xy)
    {
        var fingers = new List<Touch>();
        for (int i = 0; i + 1 < xy.Length; i += 2)
        {
            var at = new Vector2(xy[i], xy[i + 1]);
            bool held = i / 2 < Input.touchCount;
            fingers.Add(new Touch { fingerId = i / 2, position = at, deltaPosition = held ? at - Input.GetTouch(i / 2).position : new Vector2(0, 0), phase = held ? TouchPhase.Moved : TouchPhase.Began });
        }
        if (xy.Length == 0) fingers.AddRange(Input.touches.Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended }));
        Input.SetTouches(fingers.ToArray());
        PlayerLoop.Frame();
    }

    static IEnumerable<Text> Texts() { return Object.FindObjectsOfType<Text>().Concat(PlayerLoop.SceneObjects.Where(g => !g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null)); }

    static IEnumerable<GameObject> Placeholders()
    {
        GameObject canvas = PlayerLoop.SceneObjects.FirstOrDefault(g => g.name == "Canvas");
        return canvas == null ? Enumerable.Empty<GameObject>() : Enumerable.Range(0, canvas.transform.childCount).Select(i => canvas.transform.GetChild(i).gameObject);
    }

    static void Snapshot()
    {
        lastTexts = Texts().ToDictionary(t => t, t => t.text);
        lastShown = Placeholders().ToDictionary(g => g, g => g.activeSelf);
        lastLevel = PlayerLoop.loadedLevel;
    }

    /// <summary>Prints the texts that changed, the placeholders shown or hidden, and the errors logged.</summary>
    public static void Report()
    {
        foreach (Text t in Texts())
            if (lastTexts.TryGetValue(t, out string old) ? old != t.text : t.text != "") Console.WriteLine("  " + t.name + ": " + t.text);
        if (PlayerLoop.loadedLevel != lastLevel) Console.WriteLine("  scene: " + new[] { "Start", "Menu", "Town" }[PlayerLoop.loadedLevel]);
        foreach (GameObject g in Placeholders())
            if (lastShown.TryGetValue(g, out bool was) && was != g.activeSelf)
                Console.WriteLine("  " + (g.activeSelf ? "shown: " : "hidden: ") + g.name);
        foreach (string e in TakeErrors()) Console.WriteLine("  ERROR: " + e);
        Snapshot();
    }

    static void Show()
    {
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.enabled && t.text != "") Console.WriteLine("  " + t.name + ": " + t.text);
    }
}
