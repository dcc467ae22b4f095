// The console host: plays the engine's part for the game's scripts. It creates the start object, steps
// frames at the game's 30 a second, and turns typed commands (standard input) into the player's taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        AnimalPrefabs.Prepare();
        new GameObject("GameStart").AddComponent<GameStart>();
        EngineHost.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "step": EngineHost.Step(int.Parse(words[1])); continue;
                    case "tap": Tap(words); break;
                    case "fire": Fire(words); break;
                    case "show": Show(); break;
                    case "quit": EngineHost.Quit(); return;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("failed: " + (e.InnerException ?? e).Message);
            }
            EngineHost.Step();
        }
        EngineHost.Quit();
    }

    /// <summary>"Type[i].rest": the i-th open component of that type (0 when no index), and the rest of the path.</summary>
    static object Find(string path, out string rest)
    {
        int dot = path.IndexOf('.');
        string head = dot < 0 ? path : path.Substring(0, dot);
        rest = dot < 0 ? "" : path.Substring(dot + 1);
        head = Indexed(head, out int index);
        if (index < 0) index = 0;
        Type type = typeof(GameStart).Assembly.GetType(head) ?? typeof(Button).Assembly.GetType(head) ?? throw new Exception("no type " + head);
        UnityEngine.Object[] open = UnityEngine.Object.FindObjectsOfType(type);
        if (index >= open.Length) throw new Exception(head + "[" + index + "] is not open (" + open.Length + " open)");
        return open[index];
    }

    /// <summary>"name[j]": the name, and j (-1 when there is no index).</summary>
    static string Indexed(string part, out int index)
    {
        int bracket = part.IndexOf('[');
        index = bracket < 0 ? -1 : int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
        return bracket < 0 ? part : part.Substring(0, bracket);
    }

    /// <summary>The words as the parameters' values; a PointerEventData takes two, the screen position.</summary>
    static object[] Convert(ParameterInfo[] parameters, string[] words, int from)
    {
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type t = parameters[i].ParameterType;
            string w = from < words.Length ? words[from++] : null;
            if (w == null) args[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
            else if (t.IsEnum) args[i] = Enum.Parse(t, w);
            else if (t == typeof(PointerEventData))
            {
                Vector2 position = new Vector2(float.Parse(w, CultureInfo.InvariantCulture), float.Parse(words[from++], CultureInfo.InvariantCulture));
                args[i] = new PointerEventData { position = position, pressPosition = position };
            }
            else args[i] = System.Convert.ChangeType(w, t, CultureInfo.InvariantCulture);
        }
        return args;
    }

    // The button that guards a handler where it is not the field named after it (XxxBtnClick: xxxBtn), as the prefab wires it.
    static readonly Dictionary<string, string> HandlerButtons = new Dictionary<string, string>
    {
        { "LevelItem.OnItemClick", "levelBtn" },
        { "HunterPanel.UpgradeSkillBtnClick", "upgradeBtn" },
        { "RewardMissionItem.RefreshMissionClick", "refreshMissionBtn" },
        { "GameUIPanel.DinosaurPosTipBtnClick", "dinosaurPosTipsBtn" },
        { "GiftItem.BuyClick", "buyBtn" },
        { "LevelConclusionPanel.GetDoubleRewardClick", "doubleRewardBtn" },
    };

    /// <summary>The handler's button, when it is hidden or not interactable (a screen can't press it); else null.</summary>
    static string ButtonOff(object target, string method)
    {
        if (!HandlerButtons.TryGetValue(target.GetType().Name + "." + method, out string name))
        {
            if (!method.EndsWith("BtnClick")) return null;
            name = char.ToLowerInvariant(method[0]) + method.Substring(1, method.Length - "Click".Length - 1);
        }
        object button = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(target);
        GameObject obj = button is Component c ? c.gameObject : button as GameObject;
        return obj != null && (!obj.activeInHierarchy || button is Selectable s && !s.interactable) ? name : null;
    }

    /// <summary>tap Type[i].Method args: presses the handler's button as a screen would (nothing when it is off).</summary>
    static void Tap(string[] words)
    {
        object target = Find(words[1], out string method);
        string off = ButtonOff(target, method);
        if (off != null)
        {
            Console.WriteLine(off + " is off: the tap does nothing");
            return;
        }
        int argCount = words.Length - 2;
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (m.Name == method && m.GetParameters().Sum(p => p.ParameterType == typeof(PointerEventData) ? 2 : 1) >= argCount)
            {
                object result = m.Invoke(target, Convert(m.GetParameters(), words, 2));
                if (result != null) Console.WriteLine(result);
                return;
            }
        }
        throw new Exception(target.GetType().Name + " has no " + method);
    }

    /// <summary>fire Type[i].field[j][.field] values: a toggle, slider, button, or a control's event, with its value (field[j]: the j-th of a list).</summary>
    static void Fire(string[] words)
    {
        object value = Find(words[1], out string rest);
        foreach (string part in rest.Split('.', StringSplitOptions.RemoveEmptyEntries))
        {
            string name = Indexed(part, out int index);
            FieldInfo f = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            value = f != null ? f.GetValue(value) : value.GetType().GetProperty(name).GetValue(value);
            if (index >= 0) value = ((System.Collections.IList)value)[index];
        }
        if (value is Toggle toggle) toggle.isOn = bool.Parse(words[2]);
        else if (value is Slider slider) slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
        else if (value is Button button) button.onClick.Invoke();
        else
        {
            MethodInfo invoke = value.GetType().GetMethod("Invoke");
            object[] args = invoke.GetParameters().Length == 0 ? new object[0]
                : invoke.GetParameters()[0].ParameterType == typeof(Vector2)
                    ? new object[] { new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)) }
                    : Convert(invoke.GetParameters(), words, 2);
            invoke.Invoke(value, args);
        }
    }

    /// <summary>Prints each open panel with the texts, toggles and sliders it shows.</summary>
    static void Show()
    {
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            MonoBehaviour panel = (MonoBehaviour)o;
            if (!(panel is BasePanel) && !(panel is LoadingPanel)) continue;
            Console.WriteLine("[" + panel.GetType().Name + "]");
            foreach (Component c in panel.GetComponentsInChildren<Component>())
            {
                string shown = c is TMP_Text text && !string.IsNullOrEmpty(text.text) ? text.text
                    : c is Toggle t ? "toggle " + t.isOn
                    : c is Slider s ? "slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture)
                    : null;
                if (shown != null) Console.WriteLine("  " + PathOf(c.transform, panel.transform) + ": " + shown);
            }
        }
        if (UnityEngine.Object.FindObjectsOfType(typeof(FPSController)).Length > 0) ShowHunt();
    }

    /// <summary>
    /// What the screen shows of the hunt and no text holds: the player's HP, and each active dinosaur with its index,
    /// what it does, its distance and direction from the sight to its body (a touch-pad drag of 1 turns aimSpeed × sensitivity degrees).
    /// </summary>
    static void ShowHunt()
    {
        FPSController player = FPSController.Instance;
        float hp = (float)typeof(FPSController).GetField("curHp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
        Console.WriteLine("[hunt] HP " + hp + "/" + player.maxHp + ", a drag of 1 turns " + player.aimSpeed * SettingData.Instance.Sensitive + "°");
        Transform eye = Camera.main.transform;
        UnityEngine.Object[] animals = UnityEngine.Object.FindObjectsOfType(typeof(EnemyAnimal));
        for (int i = 0; i < animals.Length; i++)
        {
            EnemyAnimal animal = (EnemyAnimal)animals[i];
            if (!AnimalMgr.Instance.GetEnemyAnimalList().Contains(animal)) continue; // a trophy's 3D model
            BoxCollider body = animal.GetComponentInChildren<Hit_Body>().GetComponent<BoxCollider>();
            Vector3 dir = body.transform.TransformPoint(body.center) - eye.position;
            float right = Turn(eye.eulerAngles.y, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg);
            float up = Mathf.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg + Turn(0f, eye.eulerAngles.x);
            Console.WriteLine("  EnemyAnimal[" + i + "] " + LocalizationManager.Instance.GetText(EnemyAnimalData.Instance.GetName(animal.id))
                + ": " + (animal.isDead ? "dead" : "alive, " + animal.curStateType) + ", " + dir.magnitude.ToString("0") + " m, "
                + (right < 0 ? "left " : "right ") + Mathf.Abs(right).ToString("0.#", CultureInfo.InvariantCulture) + "°, "
                + (up < 0 ? "down " : "up ") + Mathf.Abs(up).ToString("0.#", CultureInfo.InvariantCulture) + "°");
        }
    }

    /// <summary>The turn in degrees (-180 to 180) from one angle to another.</summary>
    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }

    static string PathOf(Transform t, Transform root)
    {
        string path = t.name;
        while (t != root && t.parent != null && t.parent != root)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }
}
