// The scenes by build index, built in code as Unity's scene files would lay them out; sounds, art and the
// video are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    static readonly Action[] scenes = { BuildLoading, BuildCutscene, BuildStartMenu, BuildGame, BuildEnd, BuildSamples };

    public static void Build(int index)
    {
        scenes[index]();
        Console.WriteLine("scene " + index + " loaded");
    }

    static void BuildLoading()
    {
        GameObject canvas = Make("LoadingCanvas");
        canvas.AddComponent<LoadingScene>();
        GameObject disclaimer = Text(canvas.transform, "Disclaimer", "Disclaimer: this game is a work of fiction.").gameObject;
        disclaimer.AddComponent<CanvasGroup>().alpha = 0;
        Make("loading_bar", Panel(canvas.transform, "Loading_Screen"));
    }

    static void BuildCutscene()
    {
        VideoPlayer video = Make("Video").AddComponent<VideoPlayer>();
        video.clip = new VideoClip { name = "cutscene", length = 5 };
        Audio(Make("Music"), "cutscene_music");
        Make("Cutscene").AddComponent<Cutscene>().videoPlayer = video;
    }

    static void BuildStartMenu()
    {
        Audio(Make("Main Camera"), "menu_music");
        EternalScript eternal = Make("EternalScript").AddComponent<EternalScript>();
        eternal.bgVolume = 0.5f;
        eternal.uiVolume = 0.8f;
        GameObject canvas = Make("StartMenuCanvas");
        Transform t = canvas.transform;
        StartMenu menu = canvas.AddComponent<StartMenu>();
        canvas.AddComponent<Animator>();
        canvas.AddComponent<AudioSource>();
        menu.clickButtonAudio = new AudioClip("click");
        Button(t, "StartButton", menu.OnClickStart);
        Button(t, "ExitButton", menu.OnClickExit);
        Button(t, "CreditsButton", menu.ShowCredits);
        Button(t, "SettingsButton", menu.OnClickSettings);
        Button(t, "HighScoreButton", menu.OnClickVHighScore);
        Button(t, "AboutMeButton", menu.OnClickAboutMe);
        Button(t, "LoreButton", menu.ShowLore);
        Set(menu, "controlsButton", Button(t, "ControlsButton", null));
        Text(Panel(t, "Credits"), "credits_text", "Credits");
        Transform loading = Panel(t, "Loading_Screen");
        Make("loading_bar", loading);
        Text(loading, "tips_text");
        Settings(menu, t);
        Transform scores = Panel(t, "ViewHighScore");
        menu.datecreatedSave1 = Text(scores, "datecreatedSave1");
        menu.datecreatedSave2 = Text(scores, "datecreatedSave2");
        Button(scores, "ViewStats1", () => menu.OnClickViewStats(1));
        Button(scores, "ViewStats2", () => menu.OnClickViewStats(2));
        Button(scores, "Back", menu.OnReturnVHighScore);
        Transform stats = Panel(t, "StatsPage");
        menu.viewstats = Text(stats, "viewstats");
        Button(stats, "Back", menu.OnReturnViewStats);
        Transform about = Panel(t, "AboutMe");
        Button(about, "Twitter", menu.OnClickTwitter);
        Button(about, "Youtube", menu.OnClickYoutube);
        Button(about, "Linkedin", menu.OnClickLinkedin);
        Transform lore = Panel(t, "Lore");
        GameObject scroll = Make("Scroll", lore);
        menu.scrollRect = scroll.AddComponent<ScrollRect>();
        Transform pages = Make("Panel", scroll.transform).transform;
        for (int i = 1; i <= 8; i++)
        {
            Text(Make("content_wrapper", Text(pages, "Page" + i, "Lore page " + i).transform).transform, "collect_text");
        }
        menu.vertSlider = Make("Scrollbar", lore).AddComponent<Scrollbar>();
        menu.vertSlider.onValueChanged.AddListener(value => menu.ChangeScrollPos());
        Button(lore, "Back", menu.HideLore);
    }

    static void BuildGame()
    {
        Audio(Make("Main Camera"), "game_music");
        Transform hud = Make("HUD").transform;
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.health_bar = Make("health_bar", hud).AddComponent<Image>();
        Make("health", manager.health_bar.transform);
        Make("invincible_health", manager.health_bar.transform).SetActive(false);
        manager.scoreText = Text(hud, "scoreText");
        manager.invText = Text(hud, "invText", "Invincible!").gameObject;
        manager.invText.SetActive(false);
        manager.bosswaveText = Text(hud, "bosswaveText", "Boss Wave!");
        manager.bosswaveText.gameObject.SetActive(false);
        manager.maxSpawnIdx = new List<int> { 1, 0, 1 };

        SpawnManager spawner = Make("SpawnManager").AddComponent<SpawnManager>();
        spawner.enemyPrefabs = new[] { Prefab<MoveForward>("enemy_knife", "Enemy"), Prefab<MoveForward>("enemy_knife weaker", "Enemy"), Prefab<MoveForward>("mineSweeper", "Enemy") };
        spawner.enemyPrefabsHoriz = new[] { Prefab<MoveRight>("enemy_roller", "Enemy") };
        spawner.powerupPrefabs = new[] { Potion("health_potion", PowerUpType.Health), Potion("invincible_potion", PowerUpType.Invincible) };
        spawner.collectiblePrefabs = new[] { Prefab<MoveForward>("coin", "Collectible"), Prefab<MoveForward>("book_red", "Collectible"), Prefab<MoveForward>("book_blue", "Collectible") };
        spawner.bossPrefab = Prefab<MoveVertical>("boss", "Enemy");

        BackgroundManager background = Make("Background_").AddComponent<BackgroundManager>();
        background.bgObjects = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            background.bgObjects[i] = Make("ground_" + i, background.transform);
            background.bgObjects[i].SetActive(i == 0);
            background.bgObjects[i].AddComponent<MoveForward>().moveSpeed = 15;
            background.bgObjects[i].AddComponent<RepeatBackground>().repeatWidth = 30;
        }

        GameObject player = Make("Player_Potato");
        // Turned so that its local y runs along world x, the lane.
        player.transform.rotation = Quaternion.Euler(0, 0, -90);
        player.transform.position = new Vector3(0, 2, 8);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.speedFactor = 10;
        controller.enemyHitSound = new AudioClip("enemy_hit");
        controller.powerupPickupSound = new List<AudioClip> { new AudioClip("health_pickup"), new AudioClip("invincible_pickup") };
        controller.collectiblePickupSound = new List<AudioClip> { new AudioClip("coin_pickup"), new AudioClip("beer_pickup"), new AudioClip("book_pickup") };
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().radius = 1;
        player.AddComponent<AudioSource>();

        GameObject beer = Make("Beer_bottle");
        beer.tag = "Collectible";
        beer.AddComponent<Collider>().isTrigger = true;
        beer.transform.position = new Vector3(0, 2, 12);

        GameObject canvas = Make("PauseMenuCanvas");
        Transform t = canvas.transform;
        PauseMenu pause = canvas.AddComponent<PauseMenu>();
        canvas.AddComponent<AudioSource>();
        pause.clickPauseSound = new AudioClip("pause");
        pause.clickButtonAudio = new AudioClip("click");
        Transform menu = Panel(t, "PauseMenu");
        Button(menu, "Return", pause.OnClickReturn);
        Button(menu, "Menu", pause.BackToMenu);
        Button(menu, "Stats", pause.ShowStatsMenu);
        Button(menu, "SettingsButton", pause.OnClickSettings);
        Set(pause, "controlsButton", Button(menu, "ControlsButton", null));
        Transform stats = Panel(t, "StatsPage");
        manager.statsText = Text(stats, "statsText");
        Button(stats, "Back", pause.HideStatsMenu);
        Settings(pause, t);
        pause.movToggle = Make("movToggle", t.Find("Settings")).AddComponent<Toggle>();
    }

    static void BuildEnd()
    {
        Audio(Make("Main Camera"), "end_music");
        GameObject canvas = Make("EndCanvas");
        Transform t = canvas.transform;
        EndScene end = canvas.AddComponent<EndScene>();
        // The end scene has no pause panel, so Escape is kept from pausing it.
        Set(end, "cantUnPause", true);
        canvas.AddComponent<AudioSource>();
        end.clickButtonAudio = new AudioClip("click");
        end.statsText = Text(t, "statsText");
        Make("notif_banner", t).AddComponent<Animator>();
        Button(t, "Exit", end.OnClickExit);
        Button(t, "Menu", end.BackToMenu);
    }

    static void BuildSamples()
    {
        GameObject sample = Make("DropdownSample");
        Transform t = sample.transform;
        DropdownSample dropdowns = sample.AddComponent<DropdownSample>();
        Set(dropdowns, "text", Text(t, "Text"));
        Set(dropdowns, "dropdownWithoutPlaceholder", Make("DropdownWithoutPlaceholder", t).AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Make("DropdownWithPlaceholder", t).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        Set(dropdowns, "dropdownWithPlaceholder", withPlaceholder);
        Button(t, "Button", dropdowns.OnButtonClick);
        Make("DigitInput", t).AddComponent<TMP_InputField>().inputValidator = new TMP_DigitValidator();
        Make("PhoneInput", t).AddComponent<TMP_InputField>().inputValidator = new TMP_PhoneNumberValidator();
    }

    /// <summary>
    /// The settings panel with its three sliders, and the controls panel; both start hidden.
    /// </summary>
    static void Settings(StartMenu menu, Transform canvas)
    {
        Transform settings = Panel(canvas, "Settings");
        menu.volSlider = Make("volSlider", settings).AddComponent<Slider>();
        menu.uiVolSlider = Make("uiVolSlider", settings).AddComponent<Slider>();
        menu.MovSensi = Make("MovSensi", settings).AddComponent<Slider>();
        Button(settings, "Back", menu.ReturnFromSettings);
        Transform controls = Panel(canvas, "Controls");
        Text(controls, "controls_text", "Move: A/D (Horizontal) and W/S (Vertical). Pause: Escape.");
        Set(menu, "returnCtrlButton", Button(controls, "Back", null));
    }

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent);
        return o;
    }

    static Transform Panel(Transform parent, string name)
    {
        GameObject panel = Make(name, parent);
        panel.SetActive(false);
        return panel.transform;
    }

    static TextMeshProUGUI Text(Transform parent, string name, string words = "")
    {
        TextMeshProUGUI text = Make(name, parent).AddComponent<TextMeshProUGUI>();
        text.text = words;
        return text;
    }

    static Button Button(Transform parent, string name, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static void Audio(GameObject o, string clip)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        source.Play();
    }

    /// <summary>
    /// Not in the scene: a prefab that the spawns copy. Enemies have plain colliders, the rest triggers.
    /// </summary>
    static GameObject Prefab<TMove>(string name, string tag) where TMove : MonoBehaviour, new()
    {
        GameObject prefab = Make(name);
        Engine.objects.Remove(prefab);
        prefab.tag = tag;
        prefab.AddComponent<Collider>().isTrigger = tag != "Enemy";
        prefab.AddComponent<TMove>();
        return prefab;
    }

    static GameObject Potion(string name, PowerUpType type)
    {
        GameObject potion = Prefab<MoveForward>(name, "Powerup");
        potion.AddComponent<Powerup>().powerUpType = type;
        return potion;
    }

    /// <summary>
    /// Sets a serialized field as the inspector does, private ones of base classes too.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        FieldInfo info = null;
        for (Type type = target.GetType(); info == null; type = type.BaseType)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        info.SetValue(target, value);
    }
}
