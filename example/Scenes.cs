// The scenes MainMenu and Level1, built from the game's scripts as Unity's scene files would load them: every
// object that the scripts' fields name, with the serialized fields set by name. Art and sound are blank.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each builder runs inside SceneManager.LoadScene after the old objects are unloaded; the menu
    /// scene is a single object carrying MenuManager.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["MainMenu"] = () => new GameObject("MainMenu").AddComponent<MenuManager>();
        SceneManager.builders["Level1"] = Level1;
    }

    /// <summary>
    /// Script fields are filled through Set by their names as strings, so a renamed field fails
    /// when the scene loads, not at compile time; each object is made before the Set call that
    /// stores it.
    /// </summary>
    static void Level1()
    {
        Make("Main Camera", 0, 0, tag: "MainCamera").AddComponent<Camera>();
        Canvas pauseCanvas = HiddenCanvas("PauseCanvas"), winCanvas = HiddenCanvas("WinCanvas"), deathCanvas = HiddenCanvas("DeathCanvas");
        deathCanvas.gameObject.AddComponent<MenuManager>();
        var ui = Make("UIManager", 0, 0).AddComponent<UIManager>();
        (ui.bossHp, ui.battery) = (Make("BossHp", 0, 0).AddComponent<Image>(), Make("Battery", 0, 0).AddComponent<Image>());
        (ui.heart1, ui.heart2, ui.heart3, ui.heart4) = (Make("Heart1", 0, 0).AddComponent<Image>(), Make("Heart2", 0, 0).AddComponent<Image>(), Make("Heart3", 0, 0).AddComponent<Image>(), Make("Heart4", 0, 0).AddComponent<Image>());

        // The floor's top edge sits at y 0 (its centre of -0.5 plus half its height of 1), and the
        // player's box, centred at 0.5 with height 1, starts with its bottom on that edge.
        Make("Floor", 0, -0.5f, tag: "Floor").Box(80, 1);
        var desktop = Make("Desktop", 0, 0);
        desktop.AddComponent<SpriteRenderer>();
        // Only the player gets a gravity scale of 1; Body's default of 0 keeps every other body
        // from falling or landing.
        var player = Make("Player", 0, 0.5f).Body(1).Box(1, 1);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        var cannon = Make("ShoulderCannon", 0, 0.5f, player);
        cannon.AddComponent<SpriteRenderer>().enabled = false;
        var shield = Make("Shield", 0, 0.5f, player);
        shield.SetActive(false);
        var pc = player.AddComponent<PlayerController>();
        ui.player = pc;

        // Their indexes 0, 1 and 2 are what Folder and the player's folderToHide fields rely on.
        var files = new[] { Make("GunFile", 2, 0.2f), Make("ShieldFile", 4, 0.2f), Make("BlinkFile", 6, 0.2f) };
        Folder<GunLevel, RepairEquipment>(files, 0, desktop, pc);
        Folder<ShieldLevel, RepairShield>(files, 1, desktop, pc);
        Folder<BlinkLevel, RepairBlink>(files, 2, desktop, pc);

        Make("MovingPlat", 12, 1.5f).Box(3, 0.5f).AddComponent<MovingPlatforms>().Set("speed", 2f, "startingPos", new Vector2(12, 1.5f), "endPos", new Vector2(17, 1.5f));
        Make("DestroyableWall", -10, 1.5f).Box(1, 3).AddComponent<DestroyableWall>().Set("curHp", 14);
        Make("RecycleBin", -16, 0.5f, tag: "Lethal").Box(2, 1, true);
        Make("BossDoor", 9, 1, tag: "BossDoor").Box(1, 2, true).AddComponent<BossDoor>();
        // Shot templates: Prefab takes them out of the scene list, so they get no updates, no
        // physics and no Find hits, and only serve as values for the fields they are set into.
        var orb = Prefab(Make("EnergyOrb", 0, 0, tag: "StandardATK").Body().Box(0.3f, 0.3f, true));
        var beam = Prefab(Make("Beam", 0, 0).Body().Box(0.3f, 0.3f));
        beam.AddComponent<Bullet>();
        var missile = Prefab(Make("Missile", 0, 0).Body().Box(0.4f, 0.4f));
        missile.AddComponent<Missile>();
        var virusBot = Prefab(Bot(Make("VirusBot", 0, 0), new Vector2(-3, 8), new Vector2(3, 8), orb));
        Bot(Make("ShooterBot", 20, 0.5f), new Vector2(20, 0.5f), new Vector2(23, 0.5f), orb);

        GameObject music1 = Make("Music1", 0, 0), music2 = Make("Music2", 0, 0);
        music1.AddComponent<AudioSource>();
        music2.AddComponent<AudioSource>();
        music2.SetActive(false);
        var bossRoom = Make("BossRoom", 0, 0);
        bossRoom.AddComponent<Animator>();
        var launchers = new List<FolderLauncher>();
        foreach (float x in new[] { -6f, 6f })
        {
            var launcher = Make("FolderLauncher", x, 4, bossRoom);
            launchers.Add(launcher.AddComponent<FolderLauncher>().Set("missile", missile, "player", player.transform, "bulletPoint", Make("BulletPoint", x, 3.4f, launcher).transform));
        }
        Make("Boss", 0, 6, bossRoom).Box(2, 2).AddComponent<Boss>().Set("curHp", 100f, "folderLaunchers", launchers, "phase2", 75, "phase3", 50, "nukePhase", 25,
            "timeBetweenAttacks", 3f, "ui", ui, "virusBot", virusBot, "maxVirusBot", 2, "restoredHP", 5);
        // It is deactivated after its children exist, so the boss and launchers are inactive
        // through their parent, and Find("Boss") and Status see no boss until bossRoom is set
        // active.
        bossRoom.SetActive(false);

        // The three folderToHide fields follow the order of files, and animator is the boss room's
        // Animator.
        pc.Set("deathCanvas", deathCanvas, "speed", 5f, "jump", KeyCode.Space, "jumpHeight", 350f, "shoulderCannonBeam", beam, "fireShoulderCannon", KeyCode.F,
            "turretTip", Make("TurretTip", 0, 1.5f, cannon).transform, "interactKey", KeyCode.E, "beamSpeed", 20, "player", pc, "cannonCharge", 100f,
            "blinkKey", KeyCode.LeftShift, "blinkDist", 3f, "shieldsf", new AudioClip { name = "ShieldSound" }, "fire", new AudioClip { name = "FireSound" },
            "curHp", 4, "ui", ui, "cannonChargeCost", 20f, "shield", shield, "shieldKey", KeyCode.Q, "folderToHide", files[0], "folderToHide2", files[1],
            "folderToHide3", files[2], "animator", bossRoom.GetComponent<Animator>(), "music1", music1, "music2", music2);
        Make("GameManager", 0, 0).AddComponent<GameManager>().Set("pause", KeyCode.Escape, "bossRoom", bossRoom, "canvas", pauseCanvas, "player", pc, "winCanvas", winCanvas);
    }

    // A desktop file, the level it opens and, inside that level, the broken file whose repair unlocks an ability.
    static void Folder<TLevel, TRepair>(GameObject[] files, int i, GameObject desktop, PlayerController pc) where TLevel : MonoBehaviour, new() where TRepair : MonoBehaviour, new()
    {
        // The level type's name gives both the room and the field filled below: for GunLevel the
        // room is GunLevelRoom and the field is gunLevel.
        string name = typeof(TLevel).Name;
        var level = Make(name + "Room", 0, 0);
        level.AddComponent<Animator>();
        // The broken file is a child of the room, named after its desktop file (BrokenGunFile, for
        // example), so it is active only while the room is.
        var broken = Make("Broken" + files[i].name, -3, 0.2f, level).Box(1, 0.4f, true);
        broken.AddComponent<SpriteRenderer>();
        broken.AddComponent<TRepair>().Set("player", pc, "file1", files[i], "file2", broken, "repairedSprite", new Sprite { name = "Repaired" });
        level.SetActive(false);
        files[i].Box(1, 0.4f, true).AddComponent<SpriteRenderer>();
        // The other two files come from wrapping the index: for i = 2, (2 + 1) % 3 = 0 and (2 + 2)
        // % 3 = 1, so BlinkFile gets GunFile and then ShieldFile.
        files[i].AddComponent<TLevel>().Set(char.ToLower(name[0]) + name.Substring(1), level, "desktopLevel", desktop, "fileToDisable", files[(i + 1) % 3], "fileToDisable2", files[(i + 2) % 3]);
    }

    static GameObject Bot(GameObject bot, Vector2 from, Vector2 to, GameObject orb)
    {
        bot.AddComponent<ShooterBot>().Set("speed", 1f, "startingPos", from, "endPos", to, "energyOrb", orb, "offset", new Vector3(0.6f, 0), "fireRate", 2f);
        return bot;
    }

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates: a BulletPoint made
    /// at y 3.4 under a launcher at y 4 ends up with local y -0.6.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y);
        return made;
    }

    static Canvas HiddenCanvas(string name)
    {
        var canvas = Make(name, 0, 0).AddComponent<Canvas>();
        canvas.enabled = false;
        return canvas;
    }

    static GameObject Box(this GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<Collider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
        return go;
    }

    static GameObject Body(this GameObject go, float gravityScale = 0)
    {
        go.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        return go;
    }

    // Prefabs are assets, kept out of the scene.
    static GameObject Prefab(GameObject go)
    {
        // The GameObject constructor has already listed the object, so removing it here also keeps
        // a later scene load from marking it destroyed.
        Engine.objects.Remove(go);
        return go;
    }

    /// <summary>
    /// Takes name and value pairs and looks fields up on the static type T, public or not; a
    /// misspelled name makes GetField return null, and the call then throws.
    /// </summary>
    static T Set<T>(this T script, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
        return script;
    }

    public static string Status()
    {
        var status = $"[{SceneManager.loaded}]";
        var pc = GameObject.Find("Player")?.GetComponent<PlayerController>();
        if (pc != null)
        {
            status += $" player {(Vector2)pc.transform.position} hp {pc.CurHp} charge {pc.CannonCharge:F0} cannon {pc.CanUseCannon} shield {pc.CanUseShield} blink {pc.CanUseBlink}";
        }
        var boss = GameObject.Find("Boss")?.GetComponent<Boss>();
        if (boss != null)
        {
            status += $" boss {boss.curHp}";
        }
        // The ?? binds more loosely than ||, so an object with a Canvas counts only while that
        // canvas is enabled, and the name tests apply only to objects without one.
        var shown = Engine.objects.Where(o => o.activeInHierarchy && (o.GetComponent<Canvas>()?.enabled ?? o.name is "Desktop" or "Shield" or "DestroyableWall" || o.name.EndsWith("Room") || o.name.EndsWith("(Clone)")));
        // Equal names are merged with a count, so two EnergyOrb(Clone) objects print as
        // EnergyOrb(Clone) x2.
        return status + " shown: " + string.Join(", ", shown.GroupBy(o => o.name).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key));
    }
}
