// The host's part: what the Unity player and its first scene would provide. It points the game at the
// server through http_proxy, builds the first scene (Scene.cs), runs the frame loop, turns commands read
// one a line from stdin into taps, swipes, waits, pause/resume and the back key, and prints the screen.
//   tap <name>        press and let go the active, interactable button (or toggle) with that object name or text, or
//                     a text of the game item it belongs to (a list row: ShopItem, FriendItem, DateItem...), any case
//   swipe <LETTERS>   drag a finger over the letter tiles in that order and let go
//   wait <seconds>    run the game for that much game time (30 frames a second)
//   pause | resume    the app goes to the background / comes back
//   back              the Android back key
//   screen            print the screen
//   quit              end (so do the end of input and Application.Quit)
//   pvp               open the duel panel (PvpContext), as the duel result panels do: home's PvP button says "Coming Soon!"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float FrameTime = 1 / 30f;

    static int Main()
    {
        // The websocket goes where HTTP goes: the server stand-in behind http_proxy serves it at /ws/connect.
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        if (!string.IsNullOrEmpty(proxy))
        {
            URLConfig.PVPSocket = "ws://" + new Uri(proxy).Authority + "/ws/connect";
        }
        Scene.Build();

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "tap": Tap(arg); break;
                case "swipe": Swipe(arg); break;
                case "wait": Wait(arg); break;
                case "pause": Host.Pause(true); break;
                case "resume": Host.Pause(false); break;
                case "back": Host.PressKey(KeyCode.Escape); Frame(); break;
                case "screen": PrintScreen(); break;
                case "quit": Environment.Exit(0); break;
                case "pvp": PanelManager.Instance.PushPanel(new PvpContext()); Frame(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        Environment.Exit(0);
        return 0;
    }

    // One frame. Web requests in flight are waited for in real time first, so game time does not run
    // ahead of the server's answers.
    static void Frame()
    {
        DateTime limit = DateTime.UtcNow.AddSeconds(30);
        while (Host.PendingRequests > 0 && DateTime.UtcNow < limit)
        {
            Thread.Sleep(2);
        }
        // While a duel is on, frames keep to real time, as the server's clock and the opponent do.
        if (PPWebMsgManager.Instance.gamePhase > PPWebMsgManager.GamePhase.None && PPWebMsgManager.Instance.gamePhase < PPWebMsgManager.GamePhase.GameOk)
        {
            Thread.Sleep((int)(FrameTime * 1000));
        }
        Host.Step(FrameTime);
    }

    static void Wait(string arg)
    {
        float seconds;
        if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
        {
            Console.WriteLine("wait needs seconds");
            return;
        }
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !Host.QuitRequested; i--)
        {
            Frame();
        }
    }

    static void Tap(string name)
    {
        // The game items (list rows) with a text of that name: their buttons are found by it.
        HashSet<MonoBehaviour> items = new HashSet<MonoBehaviour>(Visible().SelectMany(go => go.transform.GetComponents<Text>())
            .Where(t => Same(t.text, name)).Select(t => Item(t.gameObject)).Where(item => item != null));
        // Among the matches the last in hierarchy order is the one drawn on top.
        Selectable hit = null;
        foreach (GameObject go in Visible())
        {
            foreach (Selectable button in go.transform.GetComponents<Button>().Concat<Selectable>(go.transform.GetComponents<Toggle>()))
            {
                if (button.interactable && (Same(go.name, name) || Texts(go).Any(t => Same(t.text, name)) || items.Contains(Item(go))))
                {
                    hit = button;
                }
            }
        }
        if (hit == null)
        {
            Console.WriteLine("no button " + name);
            return;
        }
        // The finger presses on the button, a frame sees it, and the click comes as it lets go there.
        Host.SetMouse(hit.transform.position, true);
        Frame();
        Host.SetMouse(hit.transform.position, false);
        if (hit is Toggle toggle)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            ((Button)hit).onClick.Invoke();
        }
        Frame();
    }

    static void Swipe(string word)
    {
        // The duel board takes the finger through the EventSystem's drag events.
        LetterConnectorDraw board = Visible().SelectMany(go => go.transform.GetComponents<LetterConnectorDraw>()).FirstOrDefault();
        if (board != null)
        {
            Drag(board, word);
            return;
        }
        // The finger touches each tile where LineDrawer hit-tests it: WordGrid stores every tile's ring
        // position, in LineDrawer's world space, in letterPositions under the tile's index.
        GameObject gridObject = GameObject.FindWithTag("Grid");
        WordGrid grid = gridObject == null ? null : gridObject.GetComponent<WordGrid>();
        LineDrawer drawer = LineDrawer.instance;
        if (grid == null || drawer == null || !drawer.gameObject.activeInHierarchy || word.Length == 0)
        {
            Console.WriteLine("no letters to swipe");
            return;
        }
        List<int> tiles = new List<int>();
        foreach (char letter in word)
        {
            int tile = -1;
            for (int i = 0; i < grid.letterItem.Count && i < drawer.letterPositions.Count && tile < 0; i++)
            {
                LetterPointItem item = grid.letterItem[i];
                if (item != null && item.gameObject.activeInHierarchy && !tiles.Contains(i) && item.image != null
                    && item.image.sprite != null && Same(item.image.sprite.name, letter.ToString()))
                {
                    tile = i;
                }
            }
            if (tile < 0)
            {
                Console.WriteLine("no tile " + letter);
                return;
            }
            tiles.Add(tile);
        }
        foreach (int tile in tiles)
        {
            Host.SetMouse(drawer.letterPositions[tile], true);
            Frame();
            Frame();
        }
        Host.SetMouse(drawer.letterPositions[tiles[tiles.Count - 1]], false);
        Frame();
    }

    // Each tile the finger passes is the raycast hit (the tile's touch area) of an OnDrag to the board;
    // letting go is its OnEndDrag.
    static void Drag(LetterConnectorDraw board, string word)
    {
        List<LetterPointItem> tiles = new List<LetterPointItem>();
        foreach (char letter in word)
        {
            LetterPointItem tile = board.transform.Find("Grid").GetComponent<WordGrid>().letterItem
                .FirstOrDefault(item => !tiles.Contains(item) && Same(item.image.sprite.name, letter.ToString()));
            if (tile == null)
            {
                Console.WriteLine("no tile " + letter);
                return;
            }
            tiles.Add(tile);
        }
        foreach (LetterPointItem tile in tiles)
        {
            RaycastResult hit = new RaycastResult { gameObject = tile.transform.GetChild(0).gameObject };
            board.OnDrag(new PointerEventData { position = tile.transform.position, pointerCurrentRaycast = hit });
            Frame();
        }
        board.OnEndDrag(new PointerEventData());
        Frame();
    }

    static void PrintScreen()
    {
        // Each active panel, in hierarchy order, with its own visible items (a nested panel's go under
        // it); the texts outside every panel come last.
        List<List<string>> panels = new List<List<string>>();
        List<string> loose = new List<string>();
        Collect(Scene.CanvasRoot, loose, panels, loose);
        Console.WriteLine("=== screen ===");
        foreach (List<string> panel in panels)
        {
            panel.ForEach(Console.WriteLine);
        }
        // The letter wheel, while it takes input.
        GameObject grid = GameObject.FindWithTag("Grid");
        if (grid != null && LineDrawer.instance != null && LineDrawer.instance.gameObject.activeInHierarchy)
        {
            List<string> letters = grid.GetComponent<WordGrid>().letterItem
                .Where(item => item != null && item.gameObject.activeInHierarchy && item.image != null && item.image.sprite != null)
                .Select(item => "  letter: " + item.image.sprite.name).ToList();
            if (letters.Count > 0)
            {
                Console.WriteLine("Grid");
                letters.ForEach(Console.WriteLine);
            }
        }
        if (loose.Count > 0)
        {
            Console.WriteLine("(outside panels)");
            loose.ForEach(Console.WriteLine);
        }
        Console.WriteLine("=== end ===");
    }

    static void Collect(Transform node, List<string> items, List<List<string>> panels, List<string> loose)
    {
        GameObject go = node.gameObject;
        if (!go.activeInHierarchy)
        {
            return;
        }
        PanelBase panel = go.transform.GetComponents<PanelBase>().FirstOrDefault();
        if (panel != null)
        {
            items = new List<string> { panel.GetType().Name };
            panels.Add(items);
        }
        // A first-guide tip, with the buttons it lifts, is shown like a panel while it is up.
        if (go.transform.GetComponents<FirstGuideTips>().Length > 0)
        {
            items = new List<string> { go.name.Replace("(Clone)", "") };
            panels.Add(items);
        }
        foreach (Text text in go.transform.GetComponents<Text>())
        {
            if (!string.IsNullOrWhiteSpace(text.text))
            {
                items.Add("  text: " + text.text.Replace("\n", " ").Trim());
            }
        }
        if (items != loose)
        {
            foreach (Image image in go.transform.GetComponents<Image>())
            {
                if (image.sprite != null && image.enabled)
                {
                    items.Add("  image: " + image.sprite.name);
                }
            }
            foreach (SpriteRenderer sprite in go.transform.GetComponents<SpriteRenderer>())
            {
                if (sprite.sprite != null)
                {
                    items.Add("  image: " + sprite.sprite.name);
                }
            }
            foreach (Button button in go.transform.GetComponents<Button>())
            {
                items.Add("  button: " + go.name.Replace("(Clone)", "") + (button.interactable ? "" : " (disabled)"));
            }
            foreach (Toggle toggle in go.transform.GetComponents<Toggle>())
            {
                items.Add("  toggle: " + go.name.Replace("(Clone)", "") + (toggle.isOn ? " on" : " off"));
            }
        }
        foreach (Transform child in node)
        {
            Collect(child, items, panels, loose);
        }
    }

    // Every active object of the scene, in hierarchy order.
    static IEnumerable<GameObject> Visible()
    {
        Stack<Transform> todo = new Stack<Transform>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects().Reverse())
        {
            todo.Push(root.transform);
        }
        while (todo.Count > 0)
        {
            Transform node = todo.Pop();
            if (!node.gameObject.activeInHierarchy)
            {
                continue;
            }
            yield return node.gameObject;
            for (int i = node.childCount - 1; i >= 0; i--)
            {
                todo.Push(node.GetChild(i));
            }
        }
    }

    static IEnumerable<Text> Texts(GameObject go)
    {
        foreach (Text text in go.transform.GetComponents<Text>())
        {
            yield return text;
        }
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                foreach (Text text in Texts(child.gameObject))
                {
                    yield return text;
                }
            }
        }
    }

    // The game item (ShopItem, FriendItem, DateItem...) an object is part of: the nearest script named so on it or above it.
    static MonoBehaviour Item(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            MonoBehaviour item = t.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name.EndsWith("Item"));
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }

    static bool Same(string a, string b)
    {
        return a != null && string.Equals(a.Replace("(Clone)", "").Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
