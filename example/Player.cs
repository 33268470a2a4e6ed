/*
 * Drives the game without a window. Start resets the engine and reads Data.json, turning level
 * files into text assets and art into named placeholders. It then builds detached prefabs,
 * registers the Menu and Game scene builders, loads Menu and steps one frame. Run turns each text
 * command into a button press, mouse or key input, or a wait, and a valid command then advances at
 * least one frame. The scene builders fill the static panel and list fields that Show reads back
 * into a text dump. Start must come before any Run, since data and the prefabs are null until
 * then.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: loads the game's data, makes the prefabs and the "Menu" and
/// "Game" scenes that the scripts' fields expect, turns commands into input and prints the screen.
/// </summary>
public static class Player
{
    public const string WebsiteUrl = "https://example.org/realms";
    public const string CreditsUrl = "https://example.org/realms/credits";

    /// <summary>
    /// The particle field names come from these names: each one lowercased plus "PS", so
    /// "Citrouille" fills citrouillePS. The menu's AssetsManager also gets one sprite set per name,
    /// in this order.
    /// </summary>
    static readonly string[] Realms = { "Citrouille", "Navet", "Poireau" };

    /// <summary>
    /// Loaded by Start. BuildGame hands this same instance to SceneController, and Show compares
    /// frontier mesh colours with its select colours.
    /// </summary>
    public static DataScriptable data;
    /// <summary>
    /// Filled by the scene builders and read by Show. tutorial, winScreen and popup stay null until
    /// the Game scene is built, which Show's checks allow for.
    /// </summary>
    public static GameObject mainMenu, credits, gameCanvas, nextLevel, tutorial, winScreen, popup;
    public static Transform realmsList, progressionList;

    /// <summary>
    /// Made once per Start, outside any scene, then handed to the scripts' fields; tilePrefab also
    /// goes to every BlocScriptable.
    /// </summary>
    static GameObject tilePrefab, frontierPrefab, resourcePrefab;
    static Transform realmPrefab, progressionPrefab;

    /// <summary>
    /// Starts afresh: loads the data from that folder, then the menu scene, and runs one frame.
    /// </summary>
    public static void Start(string dataFolder)
    {
        // Invariant culture makes float.Parse in "wait 0.5", and every number Show formats, use a
        // dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Clears objects, queued destroys, invokes, scenes, input, time and the random seed, so a
        // second Start begins from the same state as the first.
        Engine.Reset();
        data = LoadData(dataFolder);
        MakePrefabs();
        // Must follow MakePrefabs, since tilePrefab is null before it; every bloc shares that one
        // prefab.
        foreach (BlocScriptable bloc in data.blocScriptablesList)
        {
            bloc.blocPrefab = tilePrefab;
        }
        SceneManager.AddSceneBuilder("Menu", BuildMenu);
        SceneManager.AddSceneBuilder("Game", BuildGame);
        SceneManager.LoadScene("Menu");
        // One frame lets Engine.Step load the scene that LoadScene left pending and run its first
        // Start and Update before any command.
        Engine.Step();
    }

    /// <summary>
    /// Runs one command: press NAME, hover X Y, click X Y, rclick X Y, key NAME, wait SECONDS, show.
    /// </summary>
    public static void Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
        // so "click  3 4" gives three words. Blank lines and lines starting with # return at once
        // without running a frame.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Stays 0 except for wait. Engine.Run turns 0 into one frame and otherwise rounds up, so
        // "wait 1" runs 50 frames of 0.02 s.
        float seconds = 0;
        // Anything thrown while parsing or acting, such as a missing argument, a bad number or an
        // unknown key name, prints one error line and returns before Engine.Run. A bad command
        // therefore advances no time.
        try
        {
            switch (words[0])
            {
                case "press":
                    Press(words[1]);
                    break;
                case "hover":
                    // -1 only moves the mouse; 0 and 1 are the left and right buttons, as Unity
                    // numbers them.
                    Point(words, -1);
                    break;
                case "click":
                    Point(words, 0);
                    break;
                case "rclick":
                    Point(words, 1);
                    break;
                case "key":
                    // Enum.Parse is case-sensitive here and also takes a number, so "key Return"
                    // and "key 13" press the same key.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    seconds = float.Parse(words[1]);
                    break;
                // The dump is printed only after the frame below runs, so it shows the state one
                // frame after the previous command.
                case "show":
                    break;
                default:
                    throw new FormatException("unknown command");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + line.Trim() + ": " + e.Message);
            return;
        }
        Engine.Run(seconds);
        if (words[0] == "show")
        {
            Console.Write(Show());
        }
    }

    static void Press(string name)
    {
        // Only the first matching button is pressed. One whose interactable is false is passed
        // over, so a disabled button reports as missing.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
        if (button == null)
        {
            throw new ArgumentException("no active button " + name);
        }
        // The listeners run now, between frames. Engine.Step's first DestroyQueued handles
        // anything they destroy, before that frame's Update.
        button.onClick.Invoke();
    }

    /// <summary>
    /// Puts the mouse over grid tile X,Y through Camera.main, and presses a mouse button if one is
    /// given.
    /// </summary>
    static void Point(string[] words, int mouseButton)
    {
        Vector2Int cell = new Vector2Int(int.Parse(words[1]), int.Parse(words[2]));
        SceneController scene = GameManager.instance.activeScene;
        // activeScene is null outside the Game scene, and a coordinate missing from blocs fails
        // too; both print an error and run no frame.
        if (scene == null || !scene.blocs.TryGetValue(cell, out BlocBehaviour tile))
        {
            throw new ArgumentException("no tile at " + cell);
        }
        // WorldToScreenPoint with the camera at (0, 0, -10) and size 5 makes one screen pixel
        // 5/540 world units. A tile at world (4.25, 0) therefore lands at screen (1419, 540).
        Input.mousePosition = Camera.main.WorldToScreenPoint(tile.transform.position);
        if (mouseButton >= 0)
        {
            // The press is only queued. Input.BeginFrame in the next Step makes GetMouseButtonDown
            // true for that one frame, while mousePosition stays put for later frames.
            Input.PressMouseButton(mouseButton);
        }
    }

    /// <summary>
    /// What the screen shows, read from the objects that draw it.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("menu: " + Shown(mainMenu) + ", credits: " + Shown(credits) + ", win screen: " + Shown(winScreen) + ", next level: " + Shown(nextLevel));
        // Find relies on the child names BuildGame gives, "Next" and "Text". Next is read with
        // activeSelf, its own flag, since the tutorial's flag is already checked.
        if (tutorial && tutorial.activeInHierarchy)
        {
            string next = tutorial.transform.Find("Next").gameObject.activeSelf ? " [Next]" : "";
            screen.AppendLine("tutorial: " + tutorial.transform.Find("Text").GetComponent<TextMeshProUGUI>().text + next);
        }
        AudioSource music = GameManager.instance.GetComponent<AudioSource>();
        // A placeholder clip prints only its name; volume prints with two decimals, as 1.00.
        screen.AppendLine($"music: {(music.clip ? music.clip.name : "none")}, volume {music.volume:0.00}");
        Camera camera = Camera.main;
        Vector3 position = camera.transform.position;
        Color background = camera.backgroundColor;
        // Each colour channel is scaled to 0-255, rounded and written as two hex digits. Black
        // gives #000000, and (1, 0.5, 0) gives #FF8000, because Math.Round takes 127.5 to the even
        // 128.
        screen.AppendLine($"camera: ({position.x:0.##}, {position.y:0.##}, {position.z:0.##}), size {camera.orthographicSize:0.##}, background #{(int)Math.Round(background.r * 255):X2}{(int)Math.Round(background.g * 255):X2}{(int)Math.Round(background.b * 255):X2}");
        SceneController scene = GameManager.instance.activeScene;
        if (scene != null)
        {
            // The map is read as a square whose side is the largest x plus one. The indexer below
            // needs every cell from (0, 0) to (size-1, size-1) in blocs, and Max needs blocs not
            // empty, or they throw.
            int size = scene.blocs.Keys.Max(cell => cell.x) + 1;
            // Columns are 18 characters wide and the row label is padded to 8, matching "map:
            // ", so headers line up with cells; TrimEnd drops the trailing padding.
            screen.AppendLine(("map:    " + string.Concat(Enumerable.Range(0, size).Select(x => ("x" + x).PadRight(18)))).TrimEnd());
            for (int y = 0; y < size; y++)
            {
                // Each cell shows the name of its tile's sprite, with y0 as the first text row.
                screen.AppendLine(("  y" + y).PadRight(8) + string.Concat(Enumerable.Range(0, size).Select(x => scene.blocs[new Vector2Int(x, y)].GetComponent<SpriteRenderer>().sprite.name.PadRight(18))).TrimEnd());
            }
        }
        // The canvas check sits in the loop condition, so a hidden canvas prints no realm rows.
        // Each row is paired with the progression bar of the same name.
        for (int i = 0; gameCanvas.activeInHierarchy && i < realmsList.childCount; i++)
        {
            Transform row = realmsList.GetChild(i);
            Transform progression = progressionList.Find(row.name);
            // An Image alpha below 1 is reported as dimmed, and anything else as selected.
            screen.Append($"realm {row.name}: {(row.GetComponent<Image>().color.a < 1 ? "dimmed" : "selected")}, power {(progression ? Bar(progression) : "none")}");
            for (int j = 0; j < row.childCount; j++)
            {
                // Every child of a row is read as a resource bar through its Slider.
                screen.Append(", " + row.GetChild(j).name + " " + Bar(row.GetChild(j)));
            }
            screen.AppendLine();
        }
        FrontierDrawer drawer = UnityEngine.Object.FindObjectOfType<FrontierDrawer>();
        for (int i = 0; drawer && i < drawer.transform.childCount; i++)
        {
            Mesh mesh = drawer.transform.GetChild(i).GetComponent<MeshFilter>().mesh;
            // The first vertex colour names the realm by exact match. citrouilleSelectColor prints
            // Citrouille, radisSelectColor prints Navet, and any other colour prints Poireau.
            Color color = mesh.colors[0];
            string realm = color.Equals(data.citrouilleSelectColor) ? "Citrouille" : color.Equals(data.radisSelectColor) ? "Navet" : "Poireau";
            // Four vertices count as one cell, so a mesh of 12 vertices prints 3 cells.
            screen.AppendLine($"frontier {realm}: {mesh.vertices.Length / 4} cells");
        }
        // A null title text means no tile is described. The six children are read by index in the
        // order BuildGame adds them, title first, and hidden value texts are left out.
        if (popup && popup.activeInHierarchy && popup.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text != null)
        {
            TextMeshProUGUI[] texts = Enumerable.Range(0, 6).Select(i => popup.transform.GetChild(i).GetComponent<TextMeshProUGUI>()).ToArray();
            screen.AppendLine("popup: " + texts[0].text + ": " + string.Join(", ", texts.Skip(1).Where(text => text.gameObject.activeSelf).Select(text => text.text)));
        }
        return screen.ToString();
    }

    static string Shown(GameObject panel)
    {
        // Unity's bool conversion makes a null or destroyed panel count as hidden.
        return panel && panel.activeInHierarchy ? "shown" : "hidden";
    }

    static string Bar(Transform bar)
    {
        Slider slider = bar.GetComponent<Slider>();
        // "0.##" drops needless decimals, so value 2.5 of max 10 prints 2.5/10.
        return $"{slider.value:0.##}/{slider.maxValue:0.##}";
    }

    static DataScriptable LoadData(string folder)
    {
        // IncludeFields lets the serializer fill public fields, not only properties.
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        options.Converters.Add(new LevelFileConverter(Path.Combine(folder, "Levels")));
        DataScriptable loaded = JsonSerializer.Deserialize<DataScriptable>(File.ReadAllText(Path.Combine(folder, "Data.json")), options);
        // Art names are built from blocName, so a bloc "X" gets the sprites "X" and "X top" and
        // the clip "X ambient".
        foreach (BlocScriptable bloc in loaded.blocScriptablesList)
        {
            bloc.name = bloc.blocName;
            bloc.blocSprite = Art<Sprite>(bloc.blocName);
            bloc.topSprite = Art<Sprite>(bloc.blocName + " top");
            bloc.ambiant = Art<AudioClip>(bloc.blocName + " ambient");
        }
        loaded.onAddTileSound = Art<AudioClip>("add tile");
        loaded.onLevelUpSound = Art<AudioClip>("level up");
        return loaded;
    }

    /// <summary>
    /// A level file's name in Data.json becomes a TextAsset holding that file's text.
    /// </summary>
    class LevelFileConverter : JsonConverter<TextAsset>
    {
        readonly string folder;

        public LevelFileConverter(string folder)
        {
            this.folder = folder;
        }

        public override TextAsset Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string file = reader.GetString();
            // The file is read during Deserialize, so a missing level file makes Start throw; the
            // asset is named after its file.
            return new TextAsset(File.ReadAllText(Path.Combine(folder, file))) { name = file };
        }

        public override void Write(Utf8JsonWriter writer, TextAsset value, JsonSerializerOptions options)
        {
            // Only reading is needed; writing a DataScriptable with this converter throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Blank placeholder art: a sprite or a clip is only its name here.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new()
    {
        // The new() constraint lets any parameterless asset type be made; the result carries its
        // name and nothing else.
        return new T { name = name };
    }

    /// <summary>
    /// Sets a serialized field, private or public, as Unity's serializer does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // GetField does not see private fields declared on a base class, and a wrong name gives
        // null. In either case SetValue's call throws NullReferenceException during Start or a
        // scene build.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static void AddButton(GameObject parent, string name, UnityAction onClick)
    {
        Child(parent, name).AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>
    /// Prefabs are made outside any scene, so they are assets and get no messages.
    /// </summary>
    static void MakePrefabs()
    {
        tilePrefab = new GameObject("Bloc");
        tilePrefab.AddComponent<SpriteRenderer>();
        tilePrefab.AddComponent<AudioSource>();
        // OverlapPoint treats size as the full width and height around the position. A point
        // within 2.125 sideways and 1.25 up or down of an unscaled tile's position therefore hits
        // it.
        tilePrefab.AddComponent<BoxCollider2D>().size = new Vector2(4.25f, 2.5f);
        BlocBehaviour bloc = tilePrefab.AddComponent<BlocBehaviour>();
        // Keys (0, 0) and (1, 1) with flat tangents, so Evaluate(0.5) gives 0.5 and both ends
        // ease.
        Set(bloc, "spawnCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
        Set(bloc, "topSprite", Child(tilePrefab, "Top").AddComponent<SpriteRenderer>());
        foreach (string realm in Realms)
        {
            Set(bloc, realm.ToLowerInvariant() + "PS", Child(tilePrefab, realm + "Particles").AddComponent<ParticleSystem>());
        }

        frontierPrefab = new GameObject("Frontier");
        frontierPrefab.AddComponent<MeshFilter>();
        frontierPrefab.AddComponent<MeshRenderer>();

        // A realm row is only an Image, whose alpha Show reads.
        realmPrefab = new GameObject("Realm").AddComponent<Image>().transform;

        resourcePrefab = new GameObject("Resource");
        ResourceUI resource = resourcePrefab.AddComponent<ResourceUI>();
        Set(resource, "slider", resourcePrefab.AddComponent<Slider>());
        Set(resource, "fill", Child(resourcePrefab, "Fill").AddComponent<Image>());
        // Red at 0 to green at 1, so Evaluate(0.5) is (0.5, 0.5, 0).
        Set(resource, "gradient", new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 1, 0), 1) } });
        Child(resourcePrefab, "Icon").AddComponent<Image>();

        GameObject progression = new GameObject("Progression");
        RealmProgression bar = progression.AddComponent<RealmProgression>();
        Set(bar, "slider", progression.AddComponent<Slider>());
        // background and icon are public fields and are set directly; slider goes through Set as a
        // serialized field.
        bar.background = Child(progression, "Background").AddComponent<Image>();
        bar.icon = Child(progression, "Icon").AddComponent<Image>();
        progressionPrefab = progression.transform;
    }

    static void BuildMenu()
    {
        GameObject manager = new GameObject("GameManager");
        // Show reads the music from this AudioSource on the GameManager's object.
        manager.AddComponent<AudioSource>();
        GameManager gameManager = manager.AddComponent<GameManager>();

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraBehaviour>();
        camera.transform.position = new Vector3(0, 0, -10);

        mainMenu = new GameObject("MainMenu");
        MainMenu menu = mainMenu.AddComponent<MainMenu>();
        credits = new GameObject("Credits");
        CreditScript creditScript = credits.AddComponent<CreditScript>();
        // Credits starts hidden; its buttons below toggle it directly, not through a script.
        credits.SetActive(false);
        AddButton(mainMenu, "Start", menu.StartGame);
        AddButton(mainMenu, "Tutorial", menu.Tuto);
        AddButton(mainMenu, "Credits", () => credits.SetActive(true));
        AddButton(mainMenu, "Quit", menu.QuitGame);
        AddButton(mainMenu, "Website", () => menu.CreditClick(WebsiteUrl));
        AddButton(credits, "Close", () => credits.SetActive(false));
        AddButton(credits, "Link", () => creditScript.CreditClick(CreditsUrl));

        gameCanvas = new GameObject("GameCanvas");
        realmsList = Child(gameCanvas, "Realms").transform;
        progressionList = Child(gameCanvas, "Progression").transform;
        nextLevel = Child(gameCanvas, "NextLevel");
        nextLevel.AddComponent<Button>();
        nextLevel.SetActive(false);
        gameCanvas.SetActive(false);

        Set(gameManager, "mainMenu", menu);
        Set(gameManager, "gameCanvas", gameCanvas);
        // Fills musique1 to musique4 with clips named music1 to music4.
        for (int i = 1; i <= 4; i++)
        {
            Set(gameManager, "musique" + i, Art<AudioClip>("music" + i));
        }

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        Set(ui, "nextLevelBtn", nextLevel);
        Set(ui, "realmsListUI", realmsList);
        Set(ui, "realmPrefab", realmPrefab);
        Set(ui, "resourcePrefab", resourcePrefab);
        Set(ui, "realmsProgressionListUI", progressionList);
        Set(ui, "realmProgressionPrefab", progressionPrefab);

        AssetsManager assets = new GameObject("AssetsManager").AddComponent<AssetsManager>();
        foreach (string realm in Realms)
        {
            assets.realmSprites.Add(new AssetsManager.RealmSprites
            {
                realmIcon = Art<Sprite>(realm + " icon"),
                foodIcon = Art<Sprite>(realm + " food"),
                goodsIcon = Art<Sprite>(realm + " goods"),
                peopleIcon = Art<Sprite>(realm + " people"),
                goldIcon = Art<Sprite>(realm + " gold"),
                realmProgressIcon = Art<Sprite>(realm + " progress icon"),
                realmProgressBar = Art<Sprite>(realm + " progress bar")
            });
        }
    }

    static void BuildGame()
    {
        GameObject sceneObject = new GameObject("SceneController");
        SceneController scene = sceneObject.AddComponent<SceneController>();
        sceneObject.AddComponent<RealmController>();
        // SceneController gets the data loaded by Start.
        scene.data = data;

        tutorial = new GameObject("Tutorial");
        TutoBehaviour tuto = tutorial.AddComponent<TutoBehaviour>();
        Set(tuto, "tutoTMP", Child(tutorial, "Text").AddComponent<TextMeshProUGUI>());
        Set(tuto, "bgIMG", Child(tutorial, "Background").AddComponent<Image>());
        GameObject next = Child(tutorial, "Next");
        Button nextButton = next.AddComponent<Button>();
        nextButton.onClick.AddListener(tuto.OnClickNext);
        Set(tuto, "tutoNextBTN", nextButton);
        // Next and the tutorial start hidden, and Show prints the tutorial only once something
        // shows it.
        next.SetActive(false);
        tutorial.SetActive(false);

        winScreen = new GameObject("WinScreen");
        winScreen.SetActive(false);
        // Title is a root object, not a child of winScreen.
        SpriteRenderer title = new GameObject("Title").AddComponent<SpriteRenderer>();
        title.sprite = Art<Sprite>("title");
        Set(scene, "tuto", tutorial);
        Set(scene, "winScreen", winScreen);
        Set(scene, "title", title);

        Set(new GameObject("FrontierDrawer").AddComponent<FrontierDrawer>(), "frontierMeshPrefab", frontierPrefab);

        popup = new GameObject("TilePopup");
        TilePopupBehaviour popupBehaviour = popup.AddComponent<TilePopupBehaviour>();
        // Each field name is also the child's name, and this order fixes the child indexes Show
        // reads: titleTMP is child 0.
        foreach (string field in new[] { "titleTMP", "powerTMP", "foodTMP", "goodTMP", "peopleTMP", "goldTMP" })
        {
            Set(popupBehaviour, field, Child(popup, field).AddComponent<TextMeshProUGUI>());
        }

        GameObject audio = new GameObject("AudioEventController");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioEventController>();
    }
}
