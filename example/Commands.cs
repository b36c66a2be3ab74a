using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Delivers one typed line as the engine's UI and event system would: a button's click
    /// (Object.Method [argument]), a pointer drag (drag Object x y), a key (key Escape), time
    /// passing (wait seconds) or a look at the screen (look).
    /// </summary>
    public static class Commands
    {
        public static void Type(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "look":
                    Look();
                    break;
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "drag":
                    GameObject target = Engine.Objects.LastOrDefault(go => Named(go, words[1]) && go.activeInHierarchy && go.GetComponent<Image>() != null && go.GetComponent<Image>().raycastTarget);
                    if (target == null || !Engine.Drag(target, new Vector2(Number(words[2]), Number(words[3]))))
                        Console.WriteLine("nothing to drag: " + words[1]);
                    break;
                default:
                    Click(words[0], words.Length > 1 ? words[1] : null);
                    break;
            }
        }

        // A button may name a component on an inactive object, as a pause button names the pause
        // panel; an active object of that name comes first. The store's callbacks are no buttons:
        // only the store calls them.
        static void Click(string call, string argument)
        {
            string[] parts = call.Split('.');
            MethodInfo method = null;
            Component component = Engine.Objects.Where(go => go.name == parts[0]).OrderBy(go => !go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Component>())
                .FirstOrDefault(c => !(c is IGSSInAppPurchases && typeof(IGSSInAppPurchases).GetMethod(parts.Last()) != null) && (method = c.GetType().GetMethod(parts.Last(), BindingFlags.Public | BindingFlags.Instance)) != null);
            if (component == null)
            {
                Console.WriteLine("no such button: " + call);
                return;
            }
            object[] arguments = method.GetParameters()
                .Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            Engine.Try(() => method.Invoke(component, arguments));
        }

        static bool Named(GameObject go, string name)
        {
            return go.name.Replace("(Clone)", "") == name;
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        // Each active object with its text, fill and sprite; each audio source with its clip.
        public static void Look()
        {
            foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                Image image = go.GetComponent<Image>();
                AudioSource source = go.GetComponent<AudioSource>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine(go.name + ": \"" + text.text.Replace("\n", "\\n") + "\"");
                else if (image != null && image.enabled && image.fillAmount > 0)
                    Console.WriteLine(go.name + ": " + image.sprite.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00") : ""));
                else if (source != null && source.clip != null)
                    Console.WriteLine(go.name + ": " + source.clip.name + (source.isPlaying ? " playing" : ""));
            }
        }
    }
}
