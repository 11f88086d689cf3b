// Does the engine's part for the game: sets the paths, creates the scene's one object with
// GameManager and the debug components, runs frames, and turns typed commands into what the
// player's finger, the phone and the buttons would do. Tests boot the game through this class too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameHost
{
    private readonly TextWriter m_Out;

    public GameHost(TextWriter output)
    {
        m_Out = output;
    }

    /// <summary>Starts the game on a fresh scene and runs frames until the main menu is open.</summary>
    public void Boot(string saveFolder)
    {
        Engine.Reset();
        GameDataManager.m_SerializeDataes.Clear();
        GameDataManager.m_Dataes.Clear();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Debug.Out = m_Out;
        new GameObject("GameManager", typeof(LogToScreen), typeof(GameManager), typeof(ScreenShot));
        // Tries at most 600 frames and stops at the first one after which the game window exists;
        // if it never appears, the loop simply runs out.
        for (int i = 0; i < 600 && WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game) == null; i++)
        {
            Engine.Step();
        }
        // One more frame lets the new window run its first update before any command is given.
        Engine.Step();
        // A failed boot is only reported, not thrown, so the caller still gets a host whose
        // commands report what they find.
        m_Out.WriteLine(WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game) != null ? "booted to the main menu" : "boot failed: no main menu");
    }

    /// <summary>Runs one command; false when it could not be carried out.</summary>
    public bool Execute(string line)
    {
        // Splits on spaces only, dropping empty pieces, so several spaces between words count as
        // one.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank command does nothing and counts as carried out.
            return true;
        }
        // Keeps everything after the command word, inner spaces included, for object names: "tap
        // Btn Start " gives rest "Btn Start".
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same whatever the machine's regional
                // settings.
                float seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                Engine.Advance(seconds);
                return Say("waited " + seconds + " s");
            case "call":
                // Words after the method name are joined again with single spaces into one string,
                // so the method receives at most one argument.
                return Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
            case "tap":
                // FindActive may give null; Tap passes that to Refused, which reports the missing
                // object.
                return Tap(Engine.FindActive(rest), rest);
            case "drop":
                return Drop(rest);
            case "item":
                // Any action word other than "drag", or none, means a tap.
                return Item(words[1], words.Length > 2 ? words[2] : "tap");
            case "shake":
                Shake();
                return Say("shook the phone");
            case "pause":
            case "resume":
                // Every receiver gets true on pause and false on resume; the frame after it lets
                // their reactions show.
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                Engine.Step();
                return Say(words[0] == "pause" ? "the app is paused" : "the app is resumed");
            case "offline":
            case "online":
                Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                Engine.Step();
                return Say("the phone is " + words[0]);
            case "nofill":
            case "fill":
                // Both ad networks are switched together, so a test cannot leave only one of them
                // filling.
                GoogleMobileAds.Api.MobileAds.NoFill = UnityEngine.Advertisements.Advertisement.NoFill = words[0] == "nofill";
                return Say(words[0] == "nofill" ? "ad networks have no fill" : "ad networks fill");
            case "gui":
                // Two frames pass, so both the click's handling and the redraw it causes are seen
                // by the next command.
                GUI.Click(rest);
                Engine.Step();
                Engine.Step();
                return Say("clicked " + rest);
            case "show":
                Show();
                return true;
            default:
                return Fail("unknown command: " + words[0] + " (wait, call, tap, drop, item, shake, pause, resume, offline, online, nofill, fill, gui, show)");
        }
    }

    private bool Say(string text)
    {
        m_Out.WriteLine(text);
        return true;
    }

    private bool Fail(string text)
    {
        m_Out.WriteLine(text);
        return false;
    }

    /// <summary>What a button's click does: the method on the first active component of the class.</summary>
    private bool Call(string className, string methodName, string arg)
    {
        // Matched by simple name across the game's assembly; if several types share the name, the
        // first one found is used.
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == className);
        if (type == null)
        {
            return Fail("no class " + className);
        }
        Component component = Engine.FindActive(type);
        if (component == null)
        {
            return Fail("no active " + className);
        }
        // Only 0 or 1 argument can be given, so a method qualifies when it needs at most that many
        // and accepts at least that many.
        int count = arg == null ? 0 : 1;
        // For example, with arg "3", Foo(int a, bool b = false) qualifies: one required parameter
        // and two in all; it is called as Foo(3, false).
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= count && m.GetParameters().Length >= count);
        if (method == null)
        {
            return Fail("no method " + className + "." + methodName + " taking " + count + " argument(s)");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            // The text argument is converted to the first parameter's type, and each remaining
            // parameter takes its declared default.
            args[i] = i < count ? Convert.ChangeType(arg, parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : parameters[i].DefaultValue;
        }
        // An exception thrown by the method is only logged, so the frame still runs and "called"
        // is still printed.
        Guard(() => method.Invoke(component, args));
        Engine.Step();
        return Say("called " + component.GetType().Name + "." + methodName + (arg == null ? "()" : "(" + arg + ")"));
    }

    /// <summary>A pointer click on the object: press, release, and the click goes to it.</summary>
    private bool Tap(GameObject target, string name)
    {
        string refused = Refused(target, name, "tap");
        if (refused != null)
        {
            return Fail(refused);
        }
        Vector3 position = target.transform.position;
        // The button is held for one frame and then released, so code that polls the mouse sees a
        // press frame followed by a release.
        Input.mousePosition = position;
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = position };
        // The click goes straight to the handlers rather than through a raycast; whether the
        // pointer could reach the object was already checked by Refused.
        if (!Send<IPointerClickHandler>(target, h => h.OnPointerClick(data)))
        {
            // The frame runs even on failure, so the release is still processed.
            Engine.Step();
            return Fail("nothing on " + name + " takes a tap");
        }
        Engine.Step();
        return Say("tapped " + name);
    }

    /// <summary>The release of a dragged bag item over the object: the finger lifts and leaves it.</summary>
    private bool Drop(string name)
    {
        GameObject target = Engine.FindActive(name);
        string refused = Refused(target, name, "drop");
        if (refused != null)
        {
            return Fail(refused);
        }
        Vector3 position = target.transform.position;
        Input.mousePosition = position;
        // A drop is shown to the game as the touch ending and the mouse coming up, followed by the
        // pointer leaving the object.
        Input.SetTouch(TouchPhase.Ended);
        Input.SetMouseButton(0, false);
        PointerEventData data = new PointerEventData(EventSystem.current) { position = position };
        bool taken = Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        Engine.Step();
        return taken ? Say("dropped on " + name) : Fail("nothing on " + name + " takes a drop");
    }

    /// <summary>Why a tap or drop on the object cannot be made, or null when it can.</summary>
    private static string Refused(GameObject target, string name, string action)
    {
        if (target == null)
        {
            return "no active object named " + name;
        }
        string blocked = Blocker(target);
        return blocked == null ? null : "the " + action + " on " + name + " is taken by " + blocked;
    }

    /// <summary>
    /// Why a pointer on the object would not reach it, as the event system's raycast decides: its
    /// graphic is off or takes no raycasts, or a raycast target drawn over it covers the point.
    /// </summary>
    private static string Blocker(GameObject target)
    {
        Graphic graphic = target.GetComponent<Graphic>();
        // A disabled graphic, or one with raycasts off, is never hit, so nothing further is
        // checked.
        if (graphic != null && (!graphic.enabled || !graphic.raycastTarget))
        {
            return "nothing: it takes no taps now";
        }
        // Parents come before their children and siblings in child order, so a later index means
        // the transform is drawn above; roots follow the order of Engine.Objects.
        List<Transform> drawn = new List<Transform>();
        foreach (GameObject go in Engine.Objects)
        {
            if (go.transform.parent == null && go.activeInHierarchy)
            {
                DrawOrder(go.transform, drawn);
            }
        }
        // This is -1 when the target is not under an active root, so any hit that is listed counts
        // as drawn above it.
        int index = drawn.IndexOf(target.transform);
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = target.transform.position }, hits);
        foreach (RaycastResult hit in hits)
        {
            Transform t = hit.gameObject.transform;
            // A hit blocks only if it is drawn above the target and is neither inside it nor one
            // of its parents, so a button's own label never blocks the button.
            if (drawn.IndexOf(t) > index && !t.IsChildOf(target.transform) && !target.transform.IsChildOf(t))
            {
                return t.name;
            }
        }
        return null;
    }

    private static void DrawOrder(Transform t, List<Transform> into)
    {
        into.Add(t);
        for (int i = 0; i < t.childCount; i++)
        {
            DrawOrder(t.GetChild(i), into);
        }
    }

    private bool Item(string itemName, string action)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Items without info are skipped; when two items share a name, the first one in the bag
        // list is used.
        BagItem item = bag == null ? null : BagItems(bag).FirstOrDefault(i => i.m_Info != null && i.m_Info.m_ItemName == itemName);
        if (item == null)
        {
            return Fail("no item " + itemName + " in the bag");
        }
        if (action == "drag")
        {
            // The drag presses the button, sends one OnDrag and leaves the button held, so a later
            // "drop" is what releases it.
            Input.mousePosition = item.transform.position;
            Input.SetMouseButton(0, true);
            Engine.Step();
            PointerEventData data = new PointerEventData(EventSystem.current) { position = item.transform.position };
            Send<IDragHandler>(item.gameObject, h => h.OnDrag(data));
            Engine.Step();
            return Say("dragging " + itemName);
        }
        return Tap(item.gameObject, itemName);
    }

    private static List<BagItem> BagItems(Window_Bag bag)
    {
        // The private list is read by reflection; being a reference type, it is the window's own
        // list, not a copy.
        return (List<BagItem>)typeof(Window_Bag).GetField("m_BusyItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bag);
    }

    /// <summary>Sends an event to the handlers on the object, or on its nearest parent that has some.</summary>
    private bool Send<T>(GameObject target, Action<T> action)
    {
        // Climbs from the object towards the root and stops at the first object that has any
        // handler of that kind; every handler there gets the event.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            T[] handlers = t.gameObject.GetComponents<T>();
            if (handlers.Length > 0)
            {
                foreach (T handler in handlers)
                {
                    Guard(() => action(handler));
                }
                // True means handlers were found, even if one of them threw.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps a failure in game code from ending the command run.
    /// </summary>
    private static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps the method's exception, so the inner one is logged when there is
            // one.
            Debug.LogException(e.InnerException ?? e);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>The phone swung down and up a few times, then held still.</summary>
    private static void Shake()
    {
        // Four down-and-up swings of 0.1 s each way, 0.8 s in all; the phone is then left lying
        // flat, with gravity along −z.
        for (int swing = 0; swing < 4; swing++)
        {
            Input.acceleration = new Vector3(0, -1, 0);
            Engine.Advance(0.1f);
            Input.acceleration = new Vector3(0, 1, 0);
            Engine.Advance(0.1f);
        }
        Input.acceleration = new Vector3(0, 0, -1);
        Engine.Step();
    }

    /// <summary>What is on screen.</summary>
    public void Show()
    {
        m_Out.WriteLine(string.Format("time {0:F2} s, timeScale {1}", Time.realtimeSinceStartup, Time.timeScale));
        foreach (GameBase part in Active<GameBase>())
        {
            // Anything that is neither a window nor a pop is reported as a level.
            string kind = part is WindowBase ? "window" : part is PopBase ? "pop" : "level";
            string texts = string.Join(" | ", Texts(part.gameObject).Select(t => t.Replace("\n", " ")));
            m_Out.WriteLine(kind + " " + part.GetType().Name + (texts.Length > 0 ? ": " + texts : string.Empty));
        }
        Window_Game game = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
        if (game != null && game.m_LevelNow != null)
        {
            LevelBase level = game.m_LevelNow;
            // The share of time used is read from the pointer's z turn: a 90° turn gives 0.25, so
            // with m_Time 60 the report shows 45.0 s left.
            float used = Mathf.Abs(game.m_PointerTrans.rotation.m_Euler.z) / 360f;
            m_Out.WriteLine(string.Format("level {0} (index {1}), room {2}, time left {3:F1} s, hint step {4}", level.m_LevelName, game.m_LevelIndex, level.m_RoomIndex, level.m_Time * (1 - used), level.m_StepNow));
            // Only hotspots under the current level are listed, not those of other open objects.
            m_Out.WriteLine("hotspots: " + string.Join(", ", Active<OperationGetSet>().Where(o => o.transform.IsChildOf(level.transform)).Select(o => o.name)));
        }
        else if (game != null)
        {
            m_Out.WriteLine("menu page: level index " + game.m_LevelIndex);
        }
        Window_Result result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
        if (result != null && result.gameObject.activeInHierarchy && result.m_FailSuccessGos.Length > 1)
        {
            // The second result object being active means success; with fewer than two objects
            // nothing is printed.
            m_Out.WriteLine("result: " + (result.m_FailSuccessGos[1].activeSelf ? "success" : "failure"));
        }
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag != null && bag.gameObject.activeInHierarchy)
        {
            // Each item's info is read here without the null check that Item applies.
            m_Out.WriteLine("bag: " + string.Join(", ", BagItems(bag).Select(i => i.m_Info.m_ItemName + (bag.m_SelectedItem == i ? " (selected)" : string.Empty))));
        }
        UIRoot root = UIRoot.Instance;
        if (root != null && root.m_FloatText.color.a > 0 && !string.IsNullOrEmpty(root.m_FloatText.text))
        {
            m_Out.WriteLine("float text: " + root.m_FloatText.text);
        }
        if (root != null && root.m_TopText.enabled)
        {
            m_Out.WriteLine("top text: " + root.m_TopText.text);
        }
        if (AdManager.Instance.m_BannerMed != null && AdManager.Instance.m_BannerMed.IsShowing)
        {
            m_Out.WriteLine("banner: medium rectangle shown");
        }
        SoundManager sound = SoundManager.Instance;
        m_Out.WriteLine(string.Format("sound: music {0} {1} at volume {2}, effects at volume {3}, looping {4}, last effect {5}, {6}",
            Clip(sound.m_ASBGM.clip), sound.m_ASBGM.isPlaying ? "playing" : "stopped", sound.m_ASBGM.volume, sound.m_ASEffect.volume,
            sound.m_ASEffectLoop.isPlaying ? Clip(sound.m_ASEffectLoop.clip) : "none", Clip(sound.m_ASEffect.lastOneShot), sound.m_ASBGM.mute ? "muted" : "not muted"));
        IReadOnlyList<string> unityAds = UnityEngine.Advertisements.Advertisement.Shown;
        m_Out.WriteLine(string.Format("ads shown: AdMob {0} interstitial(s), {1} reward video(s); Unity Ads {2} interstitial(s), {3} reward video(s)",
            AdManager.Instance.m_InterVideo.ShowCount, AdManager.Instance.m_RewardVideo.ShowCount,
            unityAds.Count(id => id == AppConst.UnityInterPlaceId), unityAds.Count(id => id == AppConst.UnityRewardPlaceId)));
        // "0" is printed when no level has been saved.
        m_Out.WriteLine("saved level: " + GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevelNow, "0"));
        if (Application.OpenedUrls.Count > 0)
        {
            m_Out.WriteLine("last address opened: " + Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
        }
        if (AndroidJavaObject.Calls.Count > 0)
        {
            // Only the last five calls are listed: with 8 calls, the first 3 are skipped.
            m_Out.WriteLine("phone calls: " + string.Join("; ", AndroidJavaObject.Calls.Skip(Math.Max(0, AndroidJavaObject.Calls.Count - 5))));
        }
        if (GUI.Drawn.Count > 0)
        {
            // The first line of each drawn GUI element, at most 12 of them.
            m_Out.WriteLine("on-screen GUI: " + string.Join(" ", GUI.Drawn.Select(l => l.Split('\n')[0]).Take(12)));
        }
    }

    private static string Clip(AudioClip clip) => clip == null ? "none" : clip.name;

    private static IEnumerable<T> Active<T>() where T : Component
    {
        // A snapshot of the object list, so objects created or removed while the caller walks the
        // results do not disturb the loop.
        foreach (GameObject go in Engine.Objects.ToArray())
        {
            if (go.activeInHierarchy)
            {
                foreach (T component in go.GetComponents<T>())
                {
                    yield return component;
                }
            }
        }
    }

    /// <summary>The visible texts under an object, not those of windows, levels or pops inside it.</summary>
    private static List<string> Texts(GameObject root)
    {
        List<string> texts = new List<string>();
        Collect(root.transform, texts, true);
        return texts;
    }

    private static void Collect(Transform t, List<string> texts, bool isRoot)
    {
        // An inactive branch is skipped whole, and so is any nested window, level or pop; the root
        // itself is always read.
        if (!t.gameObject.activeInHierarchy || (!isRoot && t.GetComponent<GameBase>() != null))
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        // A text counts only when it is enabled, not fully transparent and not empty.
        if (text != null && text.enabled && text.color.a > 0 && !string.IsNullOrEmpty(text.text))
        {
            texts.Add(text.text);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), texts, false);
        }
    }
}
