// What the engine does around the game's scripts: it loads the scene Start, runs the frames and
// hands in the player's input, one typed command a line (see README.md for the commands).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns each typed line into an action on the running game, after wiring the engine and loading
/// the first scene. The constructor clears game statics, hands Engine the scene builder and a hook
/// that runs after every physics step, then loads Start. Run strips text after '#', echoes the line
/// and dispatches on its first word: engine stepping, input, reflective method calls, simulated
/// physics contacts, or printing of values reached by a dotted path. A failing command prints its
/// reason and the next line still runs. The "land" and "takeoff" contacts set onRail, which
/// HoldOnRail reads after each physics step, and once the game asks to quit, Ended stays true and
/// later lines are ignored.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "0.5" reads and prints the
    /// same on any machine.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    readonly TextWriter output;

    public GameHost(string dataDir, SystemLanguage language, TextWriter output)
    {
        this.output = output;
        // Runs before the scene is built, because building and loading the scene writes statics
        // that this call would otherwise wipe.
        ResetStatics();
        Engine.Reset(dataDir, language);
        Engine.Out = output;
        // Both hooks are set before LoadScene, since loading builds the scene through SceneBuilder
        // and the first frames can already step physics.
        Engine.SceneBuilder = Scenes.Build;
        Engine.AfterPhysicsStep = HoldOnRail;
        Engine.LoadScene("Start");
    }

    /// <summary>
    /// Set by Run once a command leaves Application.QuitRequested true; from then on Run ignores
    /// every line, and Program's read loop stops.
    /// </summary>
    public bool Ended { get; private set; }

    /// <summary>The rider's body while it touches a rail, between contact land and contact takeoff.</summary>
    Rigidbody2D onRail;

    /// <summary>The rail the rider touches holds it level on its surface, as the engine's collision would.</summary>
    void HoldOnRail()
    {
        var body = onRail;
        // Null before the first "land" and after "takeoff", so the rider then moves with no
        // correction.
        if (body == null) return;
        body.angularVelocity = 0;
        // Horizontal speed is kept and only vertical speed is zeroed, so the rider slides along
        // the rail without sinking or bouncing.
        body.velocity = new Vector2(body.velocity.x, 0);
        body.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Snapshot of every non-readonly static as first seen, keyed by field; arrays are stored as
    /// clones so later writes to their elements leave the snapshot unchanged.
    /// </summary>
    static Dictionary<FieldInfo, object> firstStatics;

    /// <summary>A new start of the app: every static of the game and its stand-ins back to what a new process has.</summary>
    static void ResetStatics()
    {
        // Static, non-constant fields of the game's and the engine-side assemblies, skipping
        // Engine, open generic types and compiler-made types whose names hold '<'.
        // RunClassConstructor forces static initializers to run first, so values are read after
        // initialization rather than as defaults.
        var fields = new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => t != typeof(Engine) && !t.ContainsGenericParameters && !t.Name.Contains('<'))
            .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); })
            .Where(f => !f.IsLiteral);
        // The first call only records: at that point the statics still hold their starting values.
        if (firstStatics == null)
        {
            firstStatics = fields.Where(f => !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));
            return;
        }
        // Generic collections such as List, Dictionary or HashSet are recognised by their
        // namespace.
        static bool Collection(object o) => o?.GetType().Namespace == "System.Collections.Generic";
        foreach (var f in fields)
        {
            object value = f.GetValue(null);
            // Cleared in place, readonly fields included, because a readonly field cannot be given
            // a new instance and clearing is its only reset.
            if (Collection(value)) value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
            if (f.IsInitOnly) continue;
            object first = firstStatics[f];
            // Arrays get a fresh clone of the snapshot, collections keep their now-empty current
            // instance (or the snapshot's if the field is null), other values go back to the
            // snapshot, e.g. a static counter that reached 5 returns to its first value.
            f.SetValue(null, first is Array a ? a.Clone() : Collection(first) ? value ?? first : first);
        }
    }

    /// <summary>Runs one command; one that can't run says why, and the host goes on.</summary>
    public void Run(string line)
    {
        // "wait 2 # let it settle" becomes "wait 2"; a line starting with '#' becomes empty.
        line = line.Split('#')[0].Trim();
        // Blank lines and comment lines are not echoed.
        if (line.Length == 0 || Ended) return;
        output.WriteLine("> " + line);
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Execute(w);
        }
        catch (Exception e)
        {
            // Reflection wraps the invoked method's exception in TargetInvocationException;
            // unwrapping prints the game's own message. Missing words surface here as index
            // errors.
            output.WriteLine($"cannot run '{line}': {(e is TargetInvocationException t ? t.InnerException : e).Message}");
        }
        // Checked after the catch too, so a command that quits and then throws still ends the
        // host.
        if (Application.QuitRequested) Ended = true;
    }

    void Execute(string[] w)
    {
        // w has at least one word because the trimmed line is non-empty; missing later words throw
        // and are reported by Run.
        switch (w[0])
        {
            case "wait": Engine.RunSeconds(double.Parse(w[1], Invariant)); break;
            // Words after the target are joined back with single spaces into one argument, so
            // "call T.M a b" passes "a b".
            case "call": Call(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
            case "press": ((Button)Resolve(w[1])).onClick.Invoke(); break;
            // "on" activates the object; any other word deactivates it.
            case "set": AsObject(Resolve(w[1])).SetActive(w[2] == "on"); break;
            case "touch": Find<PlayerControl>().Move(w[1] == "down"); break;
            // Always presses Escape, whatever words follow, then runs one frame so the press is
            // seen.
            case "key": Input.PressKey(KeyCode.Escape); Engine.Frame(); break;
            case "pause":
            case "resume":
                // Only active behaviours get the message, taken as a list first because handlers
                // may switch objects on or off while it is sent; "pause" sends true and "resume"
                // false.
                foreach (var b in Engine.FindAll<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList())
                    Engine.Send(b, "OnApplicationPause", w[0] == "pause");
                break;
            case "touches":
                // Words after the command are x y pairs: "touches 1 2 3 4" gives (1,2) and (3,4);
                // an odd trailing number is dropped, and "touches" alone sets no touches.
                Input.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2)
                    .Select(i => new Vector2(float.Parse(w[1 + 2 * i], Invariant), float.Parse(w[2 + 2 * i], Invariant))).ToArray());
                break;
            case "ad": Heyzap.HZIncentivizedAd.NextIncomplete = w[1] == "incomplete"; break;
            case "permission":
                // "deny" gives Denied; any other word gives Granted.
                AndroidRuntimePermissions.NextAnswer = w[1] == "deny" ? AndroidRuntimePermissions.Permission.Denied : AndroidRuntimePermissions.Permission.Granted;
                break;
            case "contact": Contact(w[1], w.Length > 2 ? w[2] : null); break;
            case "show": Show(w[1], Resolve(w[1])); break;
            case "prefs": foreach (var l in PlayerPrefs.Lines) output.WriteLine(l); break;
            case "quit": Application.Quit(); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>A button's or an animation event's call: the public method on the scene's component of that type.</summary>
    void Call(string target, string arg)
    {
        // Split at the last dot, so a namespaced type such as "A.B.Type.Method" still yields the
        // method name.
        int dot = target.LastIndexOf('.');
        object component = FindByName(target.Substring(0, dot));
        int count = arg == null ? 0 : 1;
        // The first public method of that name with one parameter when an argument is given, else
        // none; First throws if nothing matches.
        MethodInfo m = component.GetType().GetMethods().First(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == count);
        // The text is converted to the parameter's type with the invariant culture, e.g. "2.5" for
        // a float parameter.
        object[] args = count == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, Invariant) };
        m.Invoke(component, args);
    }

    // The contacts the physics would report, as the README's table says.
    void Contact(string what, string value)
    {
        var pc = Find<PlayerControl>();
        GameObject player = pc.gameObject;
        GameObject body = Find<PlayerColliderControl>().gameObject;
        switch (what)
        {
            // onRail is set before the message, so HoldOnRail applies from the next physics step;
            // the rail is the active piece nearest the rider in x.
            case "land": onRail = pc._rigidbody; Engine.SendToObject(player, "OnCollisionEnter2D", new Collision2D { collider = RailUnder(player).GetComponent<Collider2D>() }); break;
            case "takeoff": onRail = null; Engine.SendToObject(player, "OnCollisionExit2D", new Collision2D { collider = RailUnder(player).GetComponent<Collider2D>() }); break;
            case "flip":
                // The rotate checker gets one trigger per rider child, Coll1 then Coll2.
                foreach (var name in new[] { "Coll1", "Coll2" })
                    Engine.SendToObject(pc._rotateChecker.gameObject, "OnTriggerEnter2D", Named(player, name));
                break;
            // The rightmost active rail piece gets the rider's collider.
            case "rail": Engine.SendToObject(Rails().OrderBy(r => r.transform.position.x).Last().gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>()); break;
            case "railmaker":
                // First the rider meets the nearest piece's RailMaker, then the leftmost piece
                // meets the camera rig's trailing RailMaker.
                Engine.SendToObject(player, "OnTriggerEnter2D", Named(RailUnder(player).gameObject, "RailMaker"));
                Engine.SendToObject(Rails().OrderBy(r => r.transform.position.x).First().gameObject, "OnTriggerEnter2D", Named(Find<CameraControl>().gameObject, "RailMaker"));
                break;
            case "coin": Engine.SendToObject(body, "OnTriggerEnter2D", ActiveCoin()); break;
            case "coingoal":
                // Taken as a list first since handlers may deactivate coins; each active intro
                // coin meets the coin goal.
                foreach (var coin in GameManager.me.introCoinPool.Where(c => c.activeInHierarchy).ToList())
                    Engine.SendToObject(coin, "OnTriggerEnter2D", GameManager.me.coinGoalPos.GetComponent<Collider2D>());
                break;
            case "booster":
                // A temporary object named by the second word, at the rider's position, is sent
                // once and destroyed.
                var booster = new GameObject(value) { layer = 17 };
                booster.transform.position = player.transform.position;
                Engine.SendToObject(body, "OnTriggerEnter2D", booster.AddComponent<Collider2D>());
                UnityEngine.Object.Destroy(booster);
                break;
            case "camerastop":
            case "goal":
                // The first active piece with a Goal child; First throws when no stage piece is
                // active.
                var stage = Rails().First(r => Named(r.gameObject, "Goal") != null).gameObject;
                Engine.SendToObject(body, "OnTriggerEnter2D", Named(stage, what == "goal" ? "Goal" : "CameraStopPos"));
                break;
            case "crash": Engine.SendToObject(Find<DieChecker>().gameObject, "OnTriggerEnter2D", RailUnder(player).GetComponent<Collider2D>()); break;
            case "destroyer": Engine.SendToObject(Find<Destroyer>().gameObject, "OnTriggerEnter2D", ActiveCoin()); break;
            default: throw new ArgumentException("unknown contact " + what);
        }
    }

    /// <summary>
    /// Only active pieces; inactive prefabs in the pools are left out.
    /// </summary>
    static RailControl[] Rails() => Engine.FindAll<RailControl>().Where(r => r.gameObject.activeInHierarchy).ToArray();

    /// <summary>The active rail piece nearest below the rider.</summary>
    static RailControl RailUnder(GameObject player) =>
        Rails().OrderBy(r => Math.Abs(r.transform.position.x - player.transform.position.x)).FirstOrDefault()
        ?? throw new InvalidOperationException("no active rail piece");

    /// <summary>
    /// The first active coin in the pool.
    /// </summary>
    static Collider2D ActiveCoin() =>
        GameManager.me.coinPool.Where(c => c.activeInHierarchy).Select(c => c.GetComponent<Collider2D>()).FirstOrDefault()
        ?? throw new InvalidOperationException("no active coin");

    /// <summary>
    /// Searches direct children only and returns null when none has a collider of that name.
    /// </summary>
    static Collider2D Named(GameObject parent, string name) =>
        Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).GetComponent<Collider2D>())
            .FirstOrDefault(c => c != null && c.name == name);

    static T Find<T>() where T : Component => (T)FindByName(typeof(T).Name);

    static Component FindByName(string typeName)
    {
        // Matches the short or the full type name; an active component wins, else any inactive
        // one, else it throws.
        var all = Engine.FindAll<Component>().Where(c => c.GetType().Name == typeName || c.GetType().FullName == typeName).ToList();
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault()
            ?? throw new ArgumentException("no " + typeName + " in the scene");
    }

    /// <summary>Type.field[i].member…: a value the scene holds.</summary>
    static object Resolve(string path)
    {
        string[] parts = path.Split('.');
        int start = 1;
        object value = null;
        for (; start <= parts.Length && value == null; start++)
            try { value = FindByName(string.Join(".", parts.Take(start))); } catch (ArgumentException) when (start < parts.Length) { }
        // start ends one past the matched prefix, so the remaining words are walked as members,
        // e.g. "GameManager.gameOverWindow[2]" reads gameOverWindow, then element 2.
        foreach (var part in parts.Skip(start - 1))
        {
            string name = part.Split('[')[0];
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Fields are tried before properties, public or private, on the value's runtime type.
            var member = (MemberInfo)value.GetType().GetField(name, flags) ?? value.GetType().GetProperty(name, flags)
                ?? throw new ArgumentException("no member " + name);
            value = member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member).GetValue(value);
            // One index per word, read through IList.
            if (part.Contains('[')) value = ((IList)value)[int.Parse(part.Split('[', ']')[1])];
        }
        return value;
    }

    /// <summary>
    /// A GameObject is used as is; for a component its object is taken.
    /// </summary>
    static GameObject AsObject(object value) => value as GameObject ?? ((Component)value).gameObject;

    void Show(string name, object value)
    {
        // Lists are expanded element by element with indexed names, e.g. "x[0] = on", recursively
        // for nested lists.
        if (value is IList list && !(value is string))
        {
            for (int i = 0; i < list.Count; i++) Show($"{name}[{i}]", list[i]);
            return;
        }
        output.WriteLine($"{name} = {Describe(value)}");
    }

    /// <summary>
    /// One short form per type: text quoted, objects on/off, animators as key=value pairs, floats
    /// with up to three decimals (1/3 prints "0.333").
    /// </summary>
    static string Describe(object value) => value switch
    {
        null => "null",
        Text t => $"\"{t.text}\"",
        GameObject go => go.activeSelf ? "on" : "off",
        Image i => $"fill {i.fillAmount.ToString("0.###", Invariant)}, colour {i.color}",
        GAui g => g.isIn ? "in" : "out",
        Animator a => "{" + string.Join(", ", a.parameters.Select(p => $"{p.Key}={p.Value}")) + "}",
        Transform t => $"position {t.position}",
        float f => f.ToString("0.###", Invariant),
        _ => Convert.ToString(value, Invariant),
    };
}
