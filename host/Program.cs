// The start: does the engine's part. It builds each scene from src/'s scripts with the values
// the inspector would hold, loads StartMenu and plays it from typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Four placeholder sprites shared by both select scenes, named char1 to char4 as the tests
    /// check; every preview image starts on the first one.
    /// </summary>
    private static readonly Sprite[] chars = { new Sprite("char1"), new Sprite("char2"), new Sprite("char3"), new Sprite("char4") };

    public static void Main()
    {
        // Setup must run before LoadScene, which looks the name up in the build list and only
        // marks it pending; the Engine.Frame after it builds StartMenu and starts its behaviours
        // before the first listing.
        Setup();
        // The game's Application.Quit raises quitting, and here that ends the process with exit
        // code 0.
        Application.quitting += () => Environment.Exit(0);
        SceneManager.LoadScene("StartMenu");
        Engine.Frame();
        Print();
        string line;
        // Reads until end of input or a line that trims to quit; blank lines split into no words
        // and are skipped, and a failed command prints its error without a new listing.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && Command(words))
            {
                Print();
            }
        }
    }

    public static void Setup()
    {
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("StartMenu", StartMenu));
        SceneManager.buildList.Add(("VerseSelect", Select));
        SceneManager.buildList.Add(("TrainingSelect", Select));
        SceneManager.buildList.Add(("Arena", Arena));
    }

    private static bool Command(string[] words)
    {
        int frames;
        // click takes Component.Method and an optional number, for example click MainMenu.Verse or
        // click SettingsMenu.SetVolume -20.
        if (words[0] == "click" && words.Length >= 2 && words.Length <= 3)
        {
            string[] name = words[1].Split('.');
            // Picks the first active object, in creation order, with a component whose type name
            // equals the part before the dot; with none, target and method stay null.
            Component target = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(name[0])).FirstOrDefault(c => c != null);
            // Only a public instance method declared on that exact type is found, not an inherited
            // one, and a name with no dot or with more than one dot gives no method.
            MethodInfo method = name.Length == 2 ? target?.GetType().GetMethod(name[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) : null;
            // The number is read with the invariant culture, so the decimal point is always a dot;
            // a third word that does not parse leaves no argument, which the next check rejects.
            object[] arguments = words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? new object[] { number } : new object[0];
            // The argument count must match both the method's parameters and the words given, so a
            // one-parameter method cannot be clicked without its number, nor a plain one with a
            // number.
            if (method == null || method.GetParameters().Length != words.Length - 2 || arguments.Length != words.Length - 2)
            {
                Console.WriteLine("Unknown button: " + string.Join(" ", words.Skip(1)));
                return false;
            }
            method.Invoke(target, arguments);
            // One frame follows each click so that any scene load the button asked for has taken
            // effect before the listing.
            Engine.Frame();
            return true;
        }
        // run N advances N frames with no key held; zero or a negative count runs none.
        if (words[0] == "run" && words.Length == 2 && int.TryParse(words[1], out frames))
        {
            Frames(frames);
            return true;
        }
        if (words[0] == "hold" && words.Length >= 2)
        {
            // If the last word is a whole number it is the frame count, otherwise one frame runs:
            // hold W Space 10 holds both keys for ten frames, hold W holds W for one frame, and
            // hold 5 runs five frames with nothing held.
            bool counted = int.TryParse(words[words.Length - 1], out frames);
            string[] keys = words.Skip(1).Take(counted ? words.Length - 2 : words.Length - 1).ToArray();
            // Key names must match KeyCode exactly, case included, so w is reported as unknown and
            // nothing is held.
            string unknown = keys.FirstOrDefault(word => !Enum.IsDefined(typeof(KeyCode), word));
            if (unknown != null)
            {
                Console.WriteLine("Unknown key: " + unknown);
                return false;
            }
            Frames(counted ? frames : 1, keys.Select(Enum.Parse<KeyCode>).ToArray());
            return true;
        }
        Console.WriteLine("Unknown command: " + string.Join(" ", words));
        return false;
    }

    /// <summary>
    /// Runs frames with these keys held, then lets go of them.
    /// </summary>
    public static void Frames(int count, params KeyCode[] keys)
    {
        // Newly held keys count as down only in the first frame, since each Engine.Frame clears
        // the down set at its end; later frames see them through GetKey alone.
        Input.Hold(keys);
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
        // Releasing every key afterwards means the next command starts with nothing held, so a key
        // held again is down again.
        Input.Hold();
    }

    private static void Print()
    {
        // Prints the scene name, then each active object in creation order with its body's
        // position to at most two decimals, its text in quotes and its sprite's name; a player at
        // x -5 shows as Player1 (-5, 0).
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string line = "  " + o.name;
            Rigidbody2D body = o.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                line += string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", body.position.x, body.position.y);
            }
            if (o.TryGetComponent(out Text text))
            {
                line += " \"" + text.text + "\"";
            }
            // An Image's sprite is used first; with no Image or no sprite on it, the
            // SpriteRenderer's is used, and a sprite prints as its name.
            Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            Console.WriteLine(sprite == null ? line : line + " " + sprite);
        }
    }

    private static void MainCamera()
    {
        // With x and y at zero, the world origin is the centre of the view that ScreenToWorldPoint
        // maps; Camera.main finds this one as the first object holding a camera.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
    }

    private static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Preview(string name)
    {
        Image image = new GameObject(name).AddComponent<Image>();
        image.sprite = chars[0];
        return image;
    }

    private static void StartMenu()
    {
        MainCamera();
        new GameObject("MainMenu").AddComponent<MainMenu>();
        // The mixer exposes only masterVolume, so a SetFloat on any other name returns false and
        // prints nothing.
        new GameObject("SettingsMenu").AddComponent<SettingsMenu>().audioMixer = new AudioMixer("masterVolume");
    }

    /// <summary>
    /// Serves both VerseSelect and TrainingSelect; both labels start at 1 and both previews on the
    /// first sprite.
    /// </summary>
    private static void Select()
    {
        MainCamera();
        MenuControls menu = new GameObject("MenuControls").AddComponent<MenuControls>();
        menu.char1 = chars[0];
        menu.char2 = chars[1];
        menu.char3 = chars[2];
        menu.char4 = chars[3];
        menu.player1Text = Label("Player1Text", "1");
        menu.image1 = Preview("Image1");
        menu.player2Text = Label("Player2Text", "1");
        menu.image2 = Preview("Image2");
    }

    private static void Arena()
    {
        MainCamera();
        // The director holds the bullet templates: long ones with decay 500 and short ones with
        // 100, one pair for each bullet script.
        CharterDirector director = new GameObject("CharterDirector").AddComponent<CharterDirector>();
        director.bullet_1 = Bullet<Bullet1>("bullet_1", 500);
        director.bullet_1short = Bullet<Bullet1>("bullet_1short", 100);
        director.bullet_2 = Bullet<Bullet2>("bullet_2", 500);
        director.bullet_2short = Bullet<Bullet2>("bullet_2short", 100);
        // The players start at x -5 and 5, and each holds the other through opp.
        Player1Con player1 = Player<Player1Con>("Player1", -5, director);
        Player2Con player2 = Player<Player2Con>("Player2", 5, director);
        player1.opp = player2;
        player2.opp = player1;

        GameDirector game = new GameObject("GameDirector").AddComponent<GameDirector>();
        game.player1 = player1;
        game.player2 = player2;
        game.player1Health = Label("P1Health", "3");
        game.player2Health = Label("P2Health", "3");
        game.win = Label("WinScreen", "");
        // The win label's own object is the screen, so the label stays hidden until it is shown;
        // inactive objects get no frame messages and are left out of the listing.
        game.screen = game.win.gameObject;
        game.screen.SetActive(false);

        PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        pause.pauseMenuUI = new GameObject("PauseMenuUI");
        // Only the pause UI is hidden; the PauseMenu object stays active so it keeps receiving
        // Update.
        pause.pauseMenuUI.SetActive(false);
    }

    private static GameObject Bullet<T>(string name, int decay) where T : MonoBehaviour, new()
    {
        var bullet = new GameObject(name);
        bullet.AddComponent<Rigidbody2D>();
        Collider2D collider = bullet.AddComponent<Collider2D>();
        collider.radius = 0.1f;
        // dynamic lets the fields be set on any T, which must have public assignable members named
        // collider and decay, bound at run time.
        dynamic script = bullet.AddComponent<T>();
        script.collider = collider;
        script.decay = decay;
        // The template is taken out of the scene and serves only as the original for copies.
        return Engine.Prefab(bullet);
    }

    private static T Player<T>(string name, float x, CharterDirector director) where T : MonoBehaviour, new()
    {
        var player = new GameObject(name);
        // Placed before the body is added; the body reads and writes its position through this
        // transform.
        player.transform.position = new Vector3(x, 0);
        dynamic script = player.AddComponent<T>();
        script.body = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>().radius = 0.5f;
        script.CharDirector = director;
        script.coolDown1 = 25;
        script.coolDown2 = 100;
        script.coolDown3 = 400;
        script.coolDown4 = 50;
        // A child whose SpriteRenderer shows the chosen character, which the arena test reads
        // back.
        var tag = new GameObject("tag");
        tag.transform.parent = player.transform;
        tag.AddComponent<SpriteRenderer>();
        script.tag = tag;
        // The child sits 0.8 above the player's centre in local terms, so it moves and turns with
        // the player.
        var orgin = new GameObject("orgin");
        orgin.transform.parent = player.transform;
        orgin.transform.localPosition = new Vector3(0, 0.8f);
        script.orgin = orgin.transform;
        // The dynamic value is converted back to T on return.
        return script;
    }
}
