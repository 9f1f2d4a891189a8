// The host's part: builds the game's one scene in code (what the Unity scene would hold), registers it as
// level 0, then plays one step of typed input a line and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Host.levels.Add(Example.Build);
Host.Load(0);
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
    Example.Step(line);

public static class Example
{
    public static PlayerController player;
    public static PlayerDamage playerDamage;
    public static CameraController cam;
    public static GameObject cursor, follower, menuPanel, healthBar;
    public static AudioSource rumble, music, sound;
    public static Slider musicSlider, soundSlider;
    public static Toggle bloodToggle;
    public static Text restartText;
    public static SoundVolumeControl soundControl;
    public static ExitGame exitButton;

    static GameObject Prefab(string name) => new GameObject(name, true);

    static GameObject Make(string name, float x, float y, float z, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, float z)
    {
        GameObject o = Make(name, x, y, z);
        o.transform.parent = parent.transform;
        return o;
    }

    static Rigidbody Body(GameObject o, bool kinematic, float mass)
    {
        var b = o.AddComponent<Rigidbody>();
        b.isKinematic = kinematic;
        b.useGravity = false; // nothing holds a body up: there is no collision response
        b.mass = mass;
        b.drag = 5;
        o.AddComponent<Collider>();
        return b;
    }

    static void Monster(GameObject o, float hitpoints, ParticleSystem blood, GameObject corpse)
    {
        Body(o, true, 1);
        o.collider.size = new Vector3(1, 2, 1);
        var ai = o.AddComponent<MonsterAI>();
        ai.agroRange = 20; ai.attackRange = 1.5f; ai.speed = .05f; ai.attackTime = 1; ai.strength = 10; ai.knockbackForce = 5;
        var d = o.AddComponent<MonsterDamage>();
        d.hitpoints = hitpoints; d.blood = blood; d.corpse = corpse;
    }

    // Level 0.
    public static void Build()
    {
        // Prefabs: blank placeholders where they stand for art.
        var blood = Prefab("blood").AddComponent<ParticleSystem>();
        var corpse = Prefab("corpse");
        var dustCloud = Prefab("dust cloud");
        var guard = Prefab("guard");
        guard.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        var minion = Prefab("minion");
        Monster(minion, 1, blood, corpse);
        var monster = Prefab("monster");
        Monster(monster, 2, blood, corpse);
        var spawn = monster.AddComponent<SpawnMinion>();
        spawn.minionCount = 2; spawn.minion = minion; spawn.spawnRadius = 2;
        var weapon = Prefab("weapon");
        Body(weapon, false, 1).drag = 0;
        var pick = weapon.AddComponent<PickUpWeapon>();
        pick.height = new Vector3(0, 1, 0); pick.speed = .2f; pick.maxSpin = 5; pick.toughness = 5; pick.dustCloud = dustCloud;

        Make("Ground", 0, 0, 0, "Ground").AddComponent<Collider>().size = new Vector3(200, .2f, 200);

        // The UI.
        var pause = Make("pause menu", 0, 0, 0).AddComponent<Menu>();
        menuPanel = Make("menu panel", 0, 0, 0);
        menuPanel.AddComponent<RectTransform>();
        pause.menu = menuPanel;
        var musicObject = Make("music slider", 0, 0, 0);
        musicSlider = musicObject.AddComponent<Slider>();
        musicSlider.value = 1;
        music = musicObject.AddComponent<AudioSource>();
        musicObject.AddComponent<MusicVolumeControl>().volumeControl = musicSlider;
        var soundObject = Make("sound slider", 0, 0, 0, "SoundVolumeSlider");
        soundSlider = soundObject.AddComponent<Slider>();
        soundSlider.value = 1;
        sound = soundObject.AddComponent<AudioSource>();
        soundControl = soundObject.AddComponent<SoundVolumeControl>();
        soundControl.volumeSlider = soundSlider;
        bloodToggle = Make("blood toggle", 0, 0, 0, "BloodToggle").AddComponent<Toggle>();
        bloodToggle.isOn = true;
        exitButton = Make("exit button", 0, 0, 0).AddComponent<ExitGame>();
        restartText = Make("restart text", 0, 0, 0).AddComponent<Text>();
        healthBar = Make("health bar", 0, 0, 0);

        var controller = Make("game controller", 0, 0, 0, "GameController");
        var bank = controller.AddComponent<SoundBank>();
        bank.PlayOnHit = new List<AudioClip> { new AudioClip { name = "hit" } };
        bank.HitGround = new List<AudioClip> { new AudioClip { name = "hit ground" } };
        controller.AddComponent<Restart>().restartPrompt = restartText;

        // The player, the camera and what follows them.
        var playerObject = Make("Player", 0, 1, 0, "Player");
        Body(playerObject, false, 1);
        var wheel = Child(playerObject, "weapon wheel", 0, 0, 0);
        wheel.tag = "WeaponWheel";
        wheel.AddComponent<PreventRotation>();
        var camObject = Make("camera", 0, 16, 0);
        cam = camObject.AddComponent<CameraController>();
        cam.player = playerObject; cam.height = new Vector3(0, 15, 0); cam.zoomSpeed = 1; cam.minZoom = 5; cam.maxZoom = 30;
        cam.listener = Child(camObject, "listener", 0, 16, 15);
        rumble = Make("rumble", 0, 0, 0).AddComponent<AudioSource>();
        player = playerObject.AddComponent<PlayerController>();
        player.speed = 5; player.weaponWheel = wheel; player.spinSpeed = .05f; player.spinRadius = 2;
        player.minSpinRadius = 1; player.maxSpinRadius = 3; player.throwSpeed = 20; player.grabRange = 5;
        player.rumble = rumble.gameObject; player.menu = pause; player.cam = camObject.AddComponent<Camera>();
        player.soundVolumeSlider = soundSlider;
        playerDamage = playerObject.AddComponent<PlayerDamage>();
        player.dmg = playerDamage;
        playerDamage.hitpoints = 100; playerDamage.corpse = Prefab("player corpse");
        playerDamage.dust = Prefab("dust");
        playerDamage.dustLocations = new List<Vector3> { new Vector3(1, .2f, 0), new Vector3(-1, .2f, 0) };
        playerDamage.gameController = controller;
        var bar = healthBar.AddComponent<HealthBarPlayer>();
        bar.player = playerDamage;
        bar.t = healthBar.AddComponent<RectTransform>();
        cursor = Make("cursor", 0, 0, 0);
        cursor.AddComponent<MouseFollow>().cam = player.cam;
        follower = Make("follower", 0, 0, 0);
        var catchUp = follower.AddComponent<CatchUp>();
        catchUp.player = playerObject; catchUp.relativePos = new Vector3(0, 2, -3);

        // The spawners, and a weapon within grab range.
        var guards = Make("guard spawner", 0, 0, 0);
        var guardSpawn = guards.AddComponent<GuardSpawn>();
        guardSpawn.plaza = new Vector3(-10, 0, 10); guardSpawn.radius = 3; guardSpawn.guard = guard;
        guardSpawn.guardDensity = 1.5f; guardSpawn.guardRoster = new List<GameObject>(); guardSpawn.spawnChance = 20;
        Child(guards, "building", -12, 1, 12);
        Child(guards, "building", -8, 1, 12);
        var weapons = Make("weapon spawner", 0, 0, 0).AddComponent<RespawnWeapons>();
        weapons.weapon = weapon; weapons.chanceOfSpawn = 20;
        Child(weapons.gameObject, "spawn point", 5, .5f, -5);
        Child(weapons.gameObject, "spawn point", -5, .5f, -5);
        var monsters = Make("monster spawner", 8, 1, 0).AddComponent<MonsterSpawn>();
        monsters.monster = monster; monsters.respawnTime = 3;
        UnityEngine.Object.Instantiate(weapon, new Vector3(4, .5f, 0), Quaternion.identity);
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // One step: "[N] word...", N frames with the words held; key presses count on the first frame.
    public static void Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        int frames = int.TryParse(words[0], out int n) ? n : 1;
        Input.axes.Clear();
        Array.Clear(Input.buttons);
        foreach (string word in words)
        {
            string[] kv = word.Split('=', 2);
            string arg = kv.Length > 1 ? kv[1] : "";
            switch (kv[0])
            {
                case "h": Input.axes["Horizontal"] = F(arg); break;
                case "v": Input.axes["Vertical"] = F(arg); break;
                case "scroll": Input.axes["Mouse ScrollWheel"] = F(arg); break;
                case "mouse":
                    string[] xy = arg.Split(',');
                    Input.mousePosition = new Vector3(F(xy[0]), F(xy[1]), 0);
                    break;
                case "lmb": Input.buttons[0] = true; break;
                case "rmb": Input.buttons[1] = true; break;
                case "esc": Input.keysDown.Add("escape"); break;
                case "r": Input.keysDown.Add("r"); break;
                case "music": musicSlider.value = F(arg); break;
                // The sound slider's change handlers, as the scene wires them.
                case "sound":
                    soundSlider.value = F(arg);
                    soundControl.UpdateVolume();
                    if (player) player.updateSoundVolume();
                    break;
                case "blood": bloodToggle.isOn = arg == "on"; break;
                case "exit": exitButton.exitGame(); break;
            }
        }
        for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
        Console.WriteLine(State());
        if (Array.IndexOf(words, "show") >= 0) Show();
    }

    public static string State() =>
        $"t {Time.time:0.00} x{Time.timeScale} menu {(menuPanel.transform.position.x < -1 ? "off" : "on")}"
        + " | player " + (player ? $"{player.transform.position} hp {playerDamage.hitpoints} ragdoll {playerDamage.ragdoll}" : "dead")
        + $" | bar {healthBar.transform.localScale.x:0.000} | orbit {player.weapons?.Count ?? 0} r {player.spinRadius:0.00}"
        + $" | camera {cam.transform.position} zoom {cam.height.y} listener {cam.listener.transform.localPosition.z}"
        + $" | cursor {cursor.transform.position} follower {follower.transform.position} | restart \"{restartText.text}\""
        + $" | music {music.volume} sound {sound.volume} rumble {(rumble.isPlaying ? "on" : "off")} {rumble.volume:0.00}";

    // Every scene object: name, tag, position, and hitpoints where it takes damage.
    public static void Show()
    {
        foreach (GameObject o in Host.objects)
        {
            Damage d = o.GetComponent<Damage>();
            Console.WriteLine($"  {o.name} [{o.tag}] {o.transform.position}" + (d ? $" hp {d.hitpoints}" : ""));
        }
    }
}
