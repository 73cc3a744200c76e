/*
 * Builds the four scenes and plays them from typed lines. Engine.Start gets Menu, Choose, Loading
 * and Battle as build indexes 0 to 3 and calls one of them whenever its scene loads. Each creates
 * fresh GameObjects, fills their fields by name through Engine.Set, and stores the objects that
 * Screen and the tests read in static fields, which are overwritten on each build. Main steps one
 * frame, then for each console line Run clicks buttons and steps frames with keys held, and Screen
 * prints what the current scene shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds the four scenes and sets their fields as scene files would, runs
/// frames with the keys of each typed line held, and prints what a player would see.
/// </summary>
public static class Game
{
    /// <summary>
    /// Menu, Choose and Battle set this again; Loading does not, so during scene 2 it still refers
    /// to the ButtonManager of the scene before.
    /// </summary>
    public static ButtonManager buttons;
    /// <summary>
    /// Kills, WinRonds and Wins, in the same order in which JsonLoader gets them as textList.
    /// </summary>
    public static List<TMP_Text> records;
    public static Slider loadingBar;
    public static Animator fader;
    public static PlayerController playerOne, playerTwo;
    /// <summary>Health one, health two, points one, points two.</summary>
    public static Slider[] bars;
    public static Image[] weapons;
    public static GameObject pauseMenu, winMessage;
    public static Image winImage;
    public static readonly AudioClip menuClip = new AudioClip { name = "Menu" }, battleClip = new AudioClip { name = "Battle" };
    public static readonly Sprite sword = new Sprite { name = "Sword" }, gun = new Sprite { name = "Gun" };
    public static readonly Sprite penguin = new Sprite { name = "penguin" }, rabbit = new Sprite { name = "rabbit" };

    /// <summary>
    /// Engine.Start destroys every object and resets routines, loads, time, time scale and quit, so
    /// calling this again begins afresh from the menu.
    /// </summary>
    public static void Start()
    {
        Engine.Start(new List<Action> { Menu, Choose, Loading, Battle }, 0);
    }

    static void Main()
    {
        Start();
        // AudioManager.instance, which Screen reads, is set and the music started only in
        // OnEnable. Newly built behaviours get OnEnable only inside a Step, so this frame must
        // come before the first print.
        Engine.Step();
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// A line holds KeyCode names and a number of frames (1 if none), or names a ButtonManager
    /// method to click first.
    /// </summary>
    public static void Run(string line)
    {
        // One frame unless a number is given; with several numbers the last wins, so "E 10" holds
        // E for 10 frames.
        int frames = 1;
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A button method runs as soon as its word is read, before any frame of the line is
            // stepped. It must take no arguments, since Invoke gets null.
            if (int.TryParse(word, out int count)) frames = count;
            else if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
            else if (buttons != null && typeof(ButtonManager).GetMethod(word) is MethodInfo click) click.Invoke(buttons, null);
            else Console.WriteLine($"nothing here answers to {word}");
        }
        // Empties the keys of the last line, so the first Step sees nothing held before. A key
        // typed on two lines in a row then counts as pressed down on both lines.
        Engine.ReleaseKeys();
        // The same keys are held in every frame, so GetKeyDown is true only in the first frame and
        // GetKey in all of them.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Step(keys.ToArray());
    }

    public static string Screen()
    {
        if (Engine.quit) return "the game has quit";
        AudioSource music = AudioManager.instance.audioSource;
        List<string> lines = new List<string> { $"scene {Engine.scene}, music {music.clip.name}{(music.isPlaying ? "" : " (stopped)")}, time scale {Time.timeScale}" };
        if (Engine.scene == 0) lines.Add("records: " + string.Join(", ", records.Select(t => $"{t.gameObject.name} {t.text}")));
        if (Engine.scene == 2) lines.Add($"loading {loadingBar.value:0.00}");
        if (Engine.scene == 3)
        {
            lines.Add(Player("player one", playerOne, bars[0], bars[2], weapons[0]));
            lines.Add(Player("player two", playerTwo, bars[1], bars[3], weapons[1]));
            lines.Add($"pause menu {(pauseMenu.activeSelf ? "shown" : "hidden")}, win message {(winMessage.activeSelf ? "shown with " + winImage.sprite?.name : "hidden")}");
            List<Monster> monsters = Engine.Find<Monster>();
            // Find sees only objects active in the hierarchy, so the inactive monster template
            // under Monsters is never counted.
            lines.Add($"monsters {monsters.Count}" + string.Concat(monsters.Select(m => $", {m.transform.position}{(m.GetComponent<Animator>().GetBool("Dead") ? " dead" : "")}")));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string Player(string who, PlayerController player, Slider health, Slider points, Image weapon)
    {
        string dead = player.GetComponent<Animator>().GetBool("Dead") ? ", dead" : "";
        return $"{who} {player.transform.position}, health {health.value:0.00}, points {points.value:0.00}, weapon {weapon.sprite.name}{dead}";
    }

    static T Add<T>(string name, params object[] fields) where T : Component, new()
    {
        // Engine.Set finds fields by name whatever their access. A name that isn't a field of T
        // throws, and so does an odd number of arguments.
        T component = new GameObject(name).AddComponent<T>();
        Engine.Set(component, fields);
        return component;
    }

    static GameObject Point(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject point = new GameObject(name);
        // The parent is set before the position so that x, y, z are world coordinates, which the
        // setter stores as an offset from the parent. A sword at (-2,1,0) under a player at
        // (-3,1,0) keeps the offset (1,0,0).
        point.transform.SetParent(parent);
        point.transform.position = new Vector3(x, y, z);
        return point;
    }

    /// <summary>The loader of each scene, with its fade animator.</summary>
    static LoadSence Loader(params object[] fields)
    {
        fader = new GameObject("Fade").AddComponent<Animator>();
        LoadSence loader = fader.gameObject.AddComponent<LoadSence>();
        // The defaults are set first and the caller's pairs after, so a caller can override
        // animator or fadeTime as well as add fields.
        Engine.Set(loader, "animator", fader, "fadeTime", 0.1f);
        Engine.Set(loader, fields);
        return loader;
    }

    static void Menu()
    {
        // The source gets its clip before AudioManager's OnEnable plays it in the first Step. On a
        // later menu build, this new manager destroys itself because instance is already set.
        AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
        music.clip = menuClip;
        Engine.Set(music.gameObject.AddComponent<AudioManager>(), "audioSource", music);
        Loader();
        buttons = Add<ButtonManager>("Buttons", "menuClip", menuClip);
        records = new[] { "Kills", "WinRonds", "Wins" }.Select(name => Add<TMP_Text>(name)).ToList();
        Add<JsonLoader>("Records", "textList", records);
    }

    static void Choose()
    {
        Loader();
        buttons = Add<ButtonManager>("Buttons", "menuClip", menuClip);
        Add<PlayerChoose>("Choose");
    }

    static void Loading()
    {
        loadingBar = Add<Slider>("Loading bar");
        Loader("mapLoadSlider", loadingBar);
        Add<LoadMap>("Map", "battleClip", battleClip);
    }

    static void Battle()
    {
        Loader();
        // The ground box spans y -1 to 0 and x, z -6 to 6, so its top is at y 0. Layer 6 is the
        // bit that the players' Ground mask of 64 (1 << 6) selects.
        GameObject ground = Point("Ground", 0, -0.5f, 0);
        ground.layer = 6;
        ground.AddComponent<Collider>().size = new Vector3(12, 1, 12);
        bars = Enumerable.Range(0, 4).Select(i => Add<Slider>("Bar", "value", 1f)).ToArray();
        weapons = Enumerable.Range(0, 2).Select(i => Add<Image>("Weapon", "sprite", gun)).ToArray();
        Add<UIChange>("UI", "Sworld", sword, "Gun", gun, "playerOneWeapon", weapons[0], "playerTwoWeapon", weapons[1],
            "playerOneHealth", bars[0], "playerTwoHealth", bars[1], "playerOnePoint", bars[2], "playerTwoPoint", bars[3]);
        pauseMenu = new GameObject("Pause menu");
        pauseMenu.SetActive(false);
        winMessage = new GameObject("Win message");
        winImage = winMessage.AddComponent<Image>();
        winMessage.SetActive(false);
        Add<PointsManager>("Points", "winPoints", 3, "canvas", Add<Canvas>("Canvas"), "winMessage", winMessage, "winImage", winImage, "rabbit", rabbit, "penguin", penguin);
        buttons = Add<ButtonManager>("Buttons", "menuClip", menuClip);
        Add<InputSystem>("Input");

        GameObject bullet = new GameObject("Bullet") { tag = "Bullet" };
        Collider bulletBox = bullet.AddComponent<Collider>();
        bulletBox.isTrigger = true;
        bulletBox.size = new Vector3(0.2f, 0.2f, 0.2f);
        Engine.Set(bullet.AddComponent<Bullet>(), "lastTime", 1f, "bulletSpeed", 10f);
        // Takes the template out of the scene list, so it is never updated, found or touched;
        // Instantiate adds copies back in. Only player one gets the bullet, so only player one has
        // a Rifle.
        Engine.Prefab(bullet);
        List<Transform> respawns = new List<Transform> { Point("Respawn one", -3, 1, 0).transform, Point("Respawn two", 3, 1, 0).transform };
        playerOne = Player(1, respawns, bullet);
        playerTwo = Player(2, respawns, null);

        GameObject spawner = new GameObject("Monsters");
        GameObject monster = Point("Monster", 0, 1, 0, spawner.transform);
        monster.tag = "Monster";
        monster.AddComponent<Animator>();
        monster.AddComponent<Rigidbody>();
        monster.AddComponent<Collider>().isTrigger = true;
        Engine.Set(monster.AddComponent<Monster>(), "moveSpeed", 1f, "health", 2f, "damage", 1f,
            "wayPoints", new List<Transform> { Point("Waypoint", -1, 1, 4).transform, Point("Waypoint", 1, 1, -4).transform });
        // The template is an inactive child of the spawner, so it gets no frames and no triggers.
        // The spawn points are plain objects, and the first one lies between the players' starting
        // positions.
        monster.SetActive(false);
        Engine.Set(spawner.AddComponent<MonsterSpawn>(), "maxNum", 2, "monster", monster, "summonTime", 4f,
            "spawnList", new List<GameObject> { Point("Spawn on the line of fire", 0, 1, 0), Point("Spawn", 0, 1, 2) });
    }

    /// <summary>
    /// Player one stands left facing right, player two right facing left. The rifle is on player
    /// one's gun and points up, so a bullet leaves one unit above either fire position.
    /// </summary>
    static PlayerController Player(int num, List<Transform> respawns, GameObject bullet)
    {
        // Every x offset below is multiplied by facing, so player two mirrors player one: one
        // starts at x -3, two at 3.
        float facing = num == 1 ? 1 : -1;
        GameObject player = Point("Player " + num, -3 * facing, 1, 0);
        player.tag = "Player";
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        player.AddComponent<Animator>();
        GameObject blade = Point("Sword", -2 * facing, 1, 0, player.transform);
        Collider bladeBox = blade.AddComponent<Collider>();
        bladeBox.isTrigger = true;
        bladeBox.size = new Vector3(1.2f, 1, 1);
        Engine.Set(blade.AddComponent<Sword>(), "damage", 1f, "player", player);
        blade.SetActive(false);
        GameObject rifle = Point("Gun", -2.5f * facing, 1, 0, player.transform);
        if (bullet != null)
        {
            rifle.transform.forward = new Vector3(0, 1, 0);
            Engine.Set(rifle.AddComponent<Rifle>(), "damage", 1f, "fireCD", 0.2f, "bulletPrefb", bullet);
        }
        GameObject fire = Point("Fire position", -2 * facing, 0.5f, 0, player.transform);
        fire.transform.forward = new Vector3(facing, 0, 0);
        // The fire position goes into firePosPlayer1 or firePosPlayer2 according to num. checkPos
        // sits 0.1 above the bottom of the 2-high controller box, whose bottom rests on the
        // ground's top at y 0.
        Engine.Set(player.AddComponent<PlayerController>(), "maxHealth", 5f, "playerNum", num, "playerStamina", 5f, "fireCD", 0.2f,
            "moveSpeed", 5f, "respawnPoints", respawns, "weaponObject", new List<GameObject> { blade, rifle }, "killPoints", 1,
            "menu", pauseMenu, num == 1 ? "firePosPlayer1" : "firePosPlayer2", fire, "checkPos", Point("Check position", -3 * facing, 0.1f, 0, player.transform).transform,
            "Ground", new LayerMask { value = 64 }, "checkRad", 0.5f, "maxCheckDis", 0.2f, "Gravity", 9.8f);
        return player.GetComponent<PlayerController>();
    }
}
