// The start: a console program that does the engine's part. It builds what the game scene holds, runs
// frames and reads typed commands until its input ends.
using System;
using System.Globalization;
using GameContent;
using GameFrame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Sets up the objects the game scene holds and lets the console drive them by name.
    /// </summary>
    public static class GameScene
    {
        // Where the config server is asked for the update address (PurchaseManager.UploadConfig).
        public const string ConfigHost = "127.0.0.1:8765";

        // Builds the game scene and runs its first frame. Objects are set up inactive, as a scene
        // file would fill their fields before Awake.
        public static GameObject Build()
        {
            // Set before any component is made, so anything reading it at startup sees it.
            PurchaseManager.configHost = ConfigHost;
            // Tagged so Camera.main finds it, as GameController falls back to Camera.main.
            Make<Camera>("Main Camera", c => c.tag = "MainCamera");
            var mainRoot = new GameObject("MainRoot");
            var secondaryRoot = new GameObject("SecondaryRoot");
            // The roots are assigned in setup, before activation runs Awake.
            Make<GameController>("GameController", g =>
            {
                g.mainRoot = mainRoot.transform;
                g.secondaryRoot = secondaryRoot.transform;
            });
            Make<SoundsManager>("SoundsManager", s =>
            {
                // Added here, so SoundsManager.Awake finds a source instead of adding its own.
                s.gameObject.AddComponent<AudioSource>();
                // Each clip is non-null, so PlaySound does not skip it.
                s.Pick = new AudioClip { name = "Pick" };
                s.Key = new AudioClip { name = "Key" };
                s.OpenDoor = new AudioClip { name = "OpenDoor" };
                s.Bubble = new AudioClip { name = "Bubble" };
                s.Congratulation = new AudioClip { name = "Congratulation" };
            });
            Make<GameInformation>("GameInformation", g =>
            {
                g.switchID = "escape";
                g.moreGameURL = "http://" + ConfigHost + "/moregames";
                g.pjURL = "http://" + ConfigHost + "/review";
            });
            Make<GameSave>("GameSave", null);
            Make<ReadXml>("ReadXml", null);
            Make<SaveBuy>("SaveBuy", null);
            Make<PurchaseManager>("PurchaseManager", null);
            Make<UnityAD>("UnityAD", null);
            Make<ADS>("ADS", null);
            var canvas = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UICanvas_UIManager"));
            canvas.name = "UICanvas_UIManager";
            // One frame runs Awake and Start of everything made above; Start coroutines that
            // yield, like GameSave's, continue in later frames.
            Host.Step();
            return canvas;
        }

        static void Make<T>(string name, Action<T> setup) where T : Component
        {
            var go = new GameObject(name);
            // AddComponent on an inactive object holds back Awake until SetActive(true) below.
            go.SetActive(false);
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            go.SetActive(true);
        }

        // The active object of that name or path (Parent/Child, matched from the end), the last made
        // first; a UI element whose Graphic has raycastTarget off is skipped when clickable is asked.
        public static GameObject Find(string name, bool clickable = false)
        {
            GameObject found = null;
            foreach (var root in Host.roots)
                found = Find(root.transform, name.Split('/'), clickable) ?? found;
            return found;
        }

        static GameObject Find(Transform t, string[] path, bool clickable)
        {
            if (!t.gameObject.activeInHierarchy)
                return null;
            var graphic = t.GetComponent<Graphic>();
            // With clickable set, an object whose Graphic has raycastTarget off never matches, but
            // its children are still searched.
            bool match = !(clickable && graphic != null && !graphic.raycastTarget);
            Transform p = t;
            // Walks up from t comparing names from the last path part backward; running out of
            // parents fails the match.
            for (int i = path.Length - 1; i >= 0 && match; i--, p = p.parent)
                match = p != null && p.name == path[i];
            GameObject found = match ? t.gameObject : null;
            foreach (Transform child in t)
                found = Find(child, path, clickable) ?? found;
            return found;
        }

        // A Button is pressed, an IPointerClickHandler clicked, anything else tapped where it is.
        public static bool Click(string name)
        {
            GameObject go = Find(name, true);
            if (go == null)
                return false;
            var button = go.GetComponent<Button>();
            var handlers = go.GetComponents<IPointerClickHandler>();
            if (button != null)
            {
                // A disabled or non-interactable button is found but does nothing, and Click still
                // reports true.
                if (button.enabled && button.interactable)
                    Host.Run(button.onClick.Invoke);
            }
            else if (handlers.Length > 0)
            {
                foreach (var h in handlers)
                    Host.Run(() => h.OnPointerClick(new PointerEventData()));
            }
            else
            {
                // Other objects get a press and release at their world position, so
                // GameController's raycast delivers the tap; this path returns without the extra
                // Step.
                Host.Press(go.transform.position);
                Host.Release();
                return true;
            }
            // Runs one frame so what the click scheduled takes effect before the next command.
            Host.Step();
            return true;
        }

        public static void Show(Transform t, string indent, System.IO.TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            var text = t.GetComponent<Text>();
            // Text content is printed in quotes after the name; inactive branches are left out
            // entirely.
            output.WriteLine(indent + t.name + (text != null ? " \"" + text.text + "\"" : string.Empty));
            foreach (Transform child in t)
                Show(child, indent + "  ", output);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            GameScene.Build();
            string line;
            // A null line marks the end of input and ends the loop.
            while ((line = Console.ReadLine()) != null)
            {
                // Runs of spaces count as one separator, and blank lines are skipped.
                string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0)
                    continue;
                // Echoes each command so the output shows what produced each result.
                Console.WriteLine("> " + line);
                switch (a[0])
                {
                    case "load":
                        // Missing arguments make a[1] or a[2] throw, which ends the program.
                        Host.Run(() => ClickToLoadScene.LoadMain(a[1], a[2]));
                        Host.Step();
                        break;
                    case "click":
                        if (!GameScene.Click(a[1]))
                            Console.WriteLine("no active object " + a[1]);
                        break;
                    case "press":
                        Host.Press(Point(a));
                        break;
                    case "move":
                        Host.Move(Point(a));
                        break;
                    case "release":
                        Host.Release();
                        break;
                    case "wait":
                        // Invariant culture, so "0.5" parses the same in every locale.
                        Host.Wait(float.Parse(a[1], CultureInfo.InvariantCulture), true);
                        break;
                    case "show":
                        foreach (var root in Host.roots)
                            GameScene.Show(root.transform, string.Empty, Console.Out);
                        break;
                    default:
                        // Any unknown command prints this usage line.
                        Console.WriteLine("commands: load FOLDER ASSET, click NAME, press X Y, move X Y, release, wait SECONDS, show");
                        break;
                }
            }
        }

        static Vector3 Point(string[] a)
        {
            // Z is always 0; the point goes to Host.Press or Host.Move as given.
            return new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0);
        }
    }
}
