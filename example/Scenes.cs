/*
 * Builds the object trees of the two scenes, "Loading" and "BotSelection", and registers each
 * builder with Player under its scene name so a scene load can run it. Every object comes from
 * Make, which names it, parents it and shows or hides it. Add, MakeButton, Cover and Sound then
 * put on a component, a click listener, hidden badges or an sfx clip. Builders set the fields that
 * scene components read and wire each control to its handler. The panels are hidden after their
 * children are built, and Player.Load wakes only behaviours active in the hierarchy, so a hidden
 * panel's Awake waits until it is first shown.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's two Unity scenes hold: the objects, their components and the fields the
/// inspector sets, with each button, toggle and slider wired to its handler. Each clickable
/// object has a plain unique name for the typed commands.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first load, since Player.Load looks the builder up in a dictionary and
    /// an unknown scene name throws.
    /// </summary>
    public static void Register()
    {
        Player.RegisterScene("Loading", Loading);
        Player.RegisterScene("BotSelection", BotSelection);
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // The object holds only its transform so far, so this fires no Awake or OnEnable; on a
        // hidden object, later AddComponent calls wake nothing until it is shown.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The cast holds because every GameObject is created with a RectTransform.
    /// </summary>
    static RectTransform Rect(Component c)
    {
        return (RectTransform)c.transform;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    // A book cover with its lock and complete badges, both hidden.
    static Image Cover(string name, GameObject parent)
    {
        Image cover = Add<Image>(name, parent);
        StoryStatus status = cover.gameObject.AddComponent<StoryStatus>();
        // Badge names add Lock or Complete to the cover's name, e.g. GridCover3Lock, which keeps
        // them unique, since the typed commands take the first object with a given name.
        status.lockImage = Add<Image>(name + "Lock", cover.gameObject, false);
        status.completeImage = Add<Image>(name + "Complete", cover.gameObject, false);
        return cover;
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // Loads sfx/ plus the clip constant, without extension; if no file matches, clip stays
        // null and playing it prints none.
        source.clip = Resources.Load<AudioClip>("sfx/" + clip);
        return source;
    }

    static void Loading()
    {
        GameObject canvas = Make("Canvas", null);
        LoadPanel load = Add<LoadPanel>("LoadPanel", canvas);
        load.belletixLogo = Rect(Add<Image>("Logo", load.gameObject));
        load.triangle = Rect(Add<Image>("Triangle", load.gameObject));
        load.glow = Rect(Add<Image>("Glow", load.gameObject));
        Text text = Add<Text>("LogoText", load.gameObject);
        text.text = "Story Book";
        load.eIText = Rect(text);
    }

    static void BotSelection()
    {
        GameObject canvas = Make("Canvas", null);

        // A parentless, active object, so AndroidInterface.INSTANCE finds it instead of making
        // one; its Awake, which asks the host for user data, runs once Load finishes the build.
        AndroidInterface android = Add<AndroidInterface>("AndroidInterface", null);
        RobotDisconnectPanel disconnect = Add<RobotDisconnectPanel>("RobotDisconnectPanel", canvas);
        MakeButton("DisconnectExit", disconnect.gameObject, disconnect.OnExit);
        // Hidden after wiring; OnRobotDisconnect shows it through robotDisconnectPanel, so that
        // field must be set before a disconnect arrives.
        disconnect.gameObject.SetActive(false);
        android.robotDisconnectPanel = disconnect.gameObject;

        GameManager game = Add<GameManager>("GameManager", null);
        // Each load takes the first TextAsset whose file name is Stories and so on under the
        // resources root; with none, the field stays null.
        game.stories = Resources.Load<TextAsset>("Stories");
        game.wrongWords = Resources.Load<TextAsset>("WrongWords");
        game.correctWords = Resources.Load<TextAsset>("CorrectWords");
        game.configuration = Resources.Load<TextAsset>("Configuration");

        Add<DataManager>("DataManager", null);
        SoundManager sound = Add<SoundManager>("SoundManager", null);
        sound.pageTurn = Sound(sound.gameObject, Constants.PAGE_TURN);
        sound.playSelection = Sound(sound.gameObject, Constants.PLAY_OR_SELECTION);
        sound.rewindSelect = Sound(sound.gameObject, Constants.REWIND_OR_BACK);
        sound.stopPause = Sound(sound.gameObject, Constants.STOP_OR_PAUSE);
        Add<TTSManager>("TTSManager", null);
        Add<FAnalytics>("FAnalytics", null);
        Expressions expressions = Add<Expressions>("Expressions", null);
        // Fills each public TextAsset field from Expressions/ plus the field's own name, so a new
        // field of that type needs only a matching file.
        foreach (FieldInfo field in typeof(Expressions).GetFields())
        {
            if (field.FieldType == typeof(TextAsset))
            {
                field.SetValue(expressions, Resources.Load<TextAsset>("Expressions/" + field.Name));
            }
        }

        BatteryIndicator battery = Add<BatteryIndicator>("BatteryIndicator", canvas);
        battery.batteryIcon = Add<Image>("BatteryIcon", battery.gameObject, false).gameObject;

        SelectBot select = Add<SelectBot>("BotSelection", canvas);
        select.connectingBot = Add<Text>("BotMessage", select.gameObject);
        Dropdown dropdown = Add<Dropdown>("BotDropdown", select.gameObject);
        dropdown.captionText = Add<Text>("BotCaption", dropdown.gameObject);
        dropdown.options.Add(new Dropdown.OptionData("Robot A"));
        dropdown.options.Add(new Dropdown.OptionData("Robot B"));
        dropdown.captionText.text = "Robot A";
        // The listener drops the index and hands over the dropdown, so OnBotSelected reads the
        // choice from it; Connect's lambda does the same.
        dropdown.onValueChanged.AddListener(i => select.OnBotSelected(dropdown));
        MakeButton("Connect", select.gameObject, () => select.OnConnect(dropdown));
        game.botSelection = select.gameObject;

        // The splash panel stays active, while the book, story, setting, exit and pop-up panels
        // are built hidden.
        game.spalshPanel = Add<SpalshPanel>("Splash", canvas);

        game.bookPanel = Books(canvas);
        game.storyPanel = Story(canvas);

        SettingPanel settings = Add<SettingPanel>("SettingPanel", canvas);
        settings.ambSlider = Add<Slider>("MusicSlider", settings.gameObject);
        settings.clipSlider = Add<Slider>("EffectsSlider", settings.gameObject);
        settings.ambSlider.onValueChanged.AddListener(v => settings.OnMusicValue(settings.ambSlider));
        settings.clipSlider.onValueChanged.AddListener(v => settings.OnSFXValue(settings.clipSlider));
        MakeButton("SettingsClose", settings.gameObject, settings.OnClose);
        // Hidden after wiring, so SettingPanel stays asleep until it is first shown, when its
        // Awake and OnEnable run.
        settings.gameObject.SetActive(false);
        game.settingPanel = settings;

        ExitPanel exit = Add<ExitPanel>("ExitPanel", canvas);
        exit.yes = MakeButton("ExitYes", exit.gameObject, exit.OnYes);
        exit.no = MakeButton("ExitNo", exit.gameObject, exit.OnNo);
        exit.gameObject.SetActive(false);
        game.exitPanel = exit;

        PopUp popUp = Add<PopUp>("PopUp", canvas);
        popUp.topStrip = Add<Text>("PopUpTop", popUp.gameObject);
        popUp.messageStrip = Add<Text>("PopUpMessage", popUp.gameObject);
        popUp.topStrip.text = "Locked";
        popUp.messageStrip.text = "Finish the stories before to open these.";
        MakeButton("PopUpOK", popUp.gameObject, popUp.OnOk);
        Rect(popUp).anchoredPosition = new Vector2(0, 500);
        popUp.gameObject.SetActive(false);
        game.popUpPanel = popUp;
    }

    static BookPanel Books(GameObject canvas)
    {
        BookPanel books = Add<BookPanel>("BookPanel", canvas);
        GameObject panel = books.gameObject;
        books.title = Add<Text>("BooksTitle", panel);
        // Files sort by ordinal path, so 1.png, 10.png and 2.png load in that order; their count
        // sets how many page buttons are made below, none for a missing folder.
        books.frontPages = Resources.LoadAll<Sprite>("SplashFront");
        books.gridViewFrontPages = Resources.LoadAll<Sprite>("SplashGrid");
        books.comingSoon = new Sprite { name = "ComingSoon" };
        books.grayScaleMaterial = new Material { name = "Grayscale" };

        books.booksList = Rect(Make("BooksList", panel).transform);
        books.listViewFrontPage = Cover("Cover", books.booksList.gameObject);
        books.listViewFrontPage.gameObject.AddComponent<Button>().onClick.AddListener(books.OnBookClickList);

        // Each grid image sits two levels under its button.
        books.booksGrid = Rect(Make("BooksGrid", panel, false).transform);
        books.gridViewFrontButtons = new Image[8];
        for (int i = 0; i < books.gridViewFrontButtons.Length; i++)
        {
            // slot copies i so each lambda keeps its own index; capturing i itself would give
            // every button 8. Grid3 thus calls OnBookClickGrid(2).
            int slot = i;
            Button button = MakeButton("Grid" + (i + 1), books.booksGrid.gameObject, () => books.OnBookClickGrid(slot));
            books.gridViewFrontButtons[i] = Cover("GridCover" + (i + 1), Make("GridFrame" + (i + 1), button.gameObject));
        }

        books.pageNumberpanel = Rect(Make("PageNumbers", panel).transform);
        books.pageNumbers = new Button[books.frontPages.Length];
        for (int i = 0; i < books.pageNumbers.Length; i++)
        {
            int page = i;
            books.pageNumbers[i] = MakeButton("Page" + (i + 1), books.pageNumberpanel.gameObject, () => books.OnClickPageNumber(page));
        }

        ToggleGroup group = panel.AddComponent<ToggleGroup>();
        Toggle list = Add<Toggle>("ListToggle", panel);
        Toggle grid = Add<Toggle>("GridToggle", panel);
        list.group = group;
        grid.group = group;
        // Set before any listener is added, so neither OnList nor OnGrid runs for this starting
        // state.
        list.isOn = true;
        list.onValueChanged.AddListener(on => books.OnList(list));
        grid.onValueChanged.AddListener(on => books.OnGrid(grid));
        books.listUnselect = Add<Image>("ListUnselected", list.gameObject, false);
        books.gridUnselect = Add<Image>("GridUnselected", grid.gameObject);

        books.nextButton = MakeButton("BooksNext", panel, books.OnNext);
        books.backButton = MakeButton("BooksBack", panel, books.OnBack);
        MakeButton("BooksClose", panel, books.OnClose);
        MakeButton("Settings", panel, books.OnSettings);
        // Hidden last, so BookPanel wakes on first show; the grid, hidden on its own, stays hidden
        // when the panel appears.
        panel.SetActive(false);
        return books;
    }

    static StoryPanel Story(GameObject canvas)
    {
        StoryPanel story = Add<StoryPanel>("StoryPanel", canvas);
        GameObject panel = story.gameObject;
        story.title = Add<Text>("StoryTitle", panel);
        story.storyImage = Add<Image>("StoryImage", panel);
        story.storyText = Add<Text>("StoryText", panel);
        story.storyTextOverlay = Add<Text>("StoryOverlay", panel);
        story.playButton = MakeButton("Play", panel, story.Play);
        story.pauseButton = MakeButton("Pause", panel, story.Pause);
        story.stopButton = MakeButton("Stop", panel, story.Stop);
        story.nextButton = MakeButton("StoryNext", panel, story.Forward);
        story.backButton = MakeButton("StoryBack", panel, story.Back);
        MakeButton("StoryClose", panel, story.OnCLose);

        story.pageCurl = Add<PageCurl>("PageCurl", panel);
        story.pageCurl.spriteRenderer = Add<Image>("Curl", story.pageCurl.gameObject);
        story.pageCurl.spriteRenderer.enabled = false;
        story.pageCurl.sprite = new[] { new Sprite { name = "Curl1" }, new Sprite { name = "Curl2" }, new Sprite { name = "Curl3" } };
        story.pageCurl.time = 0.05f;
        // Hidden last, so the behaviours under it wait until the story panel is first shown.
        panel.SetActive(false);
        return story;
    }
}
