/*
 * xUnit tests that load a scene, step it with Engine.Step at 0.02 seconds a frame, and then read
 * positions, counters and component fields. Load resets the static time, input and quit state an
 * earlier test may have changed and caches the player. The tests share that static state, which is
 * why parallel runs are disabled. Helpers walk at 0.1 unit a frame and replay the key sequences
 * that repair a file or open the boss room.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static PlayerController player;

    static void Load(string scene)
    {
        Scenes.Register();
        (Time.timeScale, Input.horizontal, Input.mousePosition, Application.quit) = (1, 0, new Vector3(0, 0), false);
        SceneManager.LoadScene(scene);
        Run(1);
        // One frame has run before the lookup; player is null when Find returns null, as in a
        // scene without a Player.
        player = GameObject.Find("Player")?.GetComponent<PlayerController>();
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        // Keys join the pressed set once, before the first frame; how long they stay pressed is up
        // to Engine.Step.
        Input.pressed.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.02f);
        }
    }

    static void WalkTo(float x)
    {
        // Ten frames per unit: from 0 to 1.9 is 19 frames right, and from 1.9 to -3.1 is 50 frames
        // left.
        int frames = (int)Math.Round((x - player.transform.position.x) * 10);
        Input.horizontal = Math.Sign(frames);
        Run(Math.Abs(frames));
        Input.horizontal = 0;
    }

    // Opens a desktop file's level, repairs its broken file and goes back to the desktop.
    static void Repair(int file)
    {
        // Files sit 2 units apart from 1.9: file 0 at 1.9, file 1 at 3.9, file 2 at 5.9.
        WalkTo(1.9f + 2 * file);
        Run(1, KeyCode.E);
        WalkTo(-3.1f);
        Run(1, KeyCode.E);
        WalkTo(1.9f + 2 * file);
        // The E frame plus 30 more is the time the closing level needs before the desktop returns.
        Run(31, KeyCode.E);
    }

    static Boss OpenBossRoom()
    {
        WalkTo(8.9f);
        Run(1, KeyCode.E);
        return Find<Boss>("Boss");
    }

    // Moves the first energy orb that a shooter bot fired onto the player.
    static GameObject OrbHits()
    {
        var orb = GameObject.Find("EnergyOrb(Clone)");
        // Placed on the player so the hit lands in the next frame instead of waiting for the orb
        // to fly.
        orb.transform.position = player.transform.position;
        Run(1);
        // Tests pass the orb to Assert.False, expecting it to convert to false once a hit has
        // removed it.
        return orb;
    }

    /// <summary>
    /// Throws NullReferenceException when Find returns null, since GetComponent is then called on
    /// null.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static int Count(string name) => Engine.objects.Count(o => o.name == name && o.activeInHierarchy);

    static bool Active(string name) => GameObject.Find(name) != null;

    static bool Shown(string canvas) => Find<Canvas>(canvas).enabled;

    [Fact]
    public void MenuStartsReturnsAndExits()
    {
        Load("MainMenu");
        Find<MenuManager>("MainMenu").StartGame();
        Assert.Equal("Level1", SceneManager.loaded);
        Find<MenuManager>("DeathCanvas").ReturnToMenu();
        Assert.Null(GameObject.Find("Player"));
        Find<MenuManager>("MainMenu").StartGame();
        Run(1, KeyCode.Escape);
        Assert.True(Shown("PauseCanvas"));
        Find<MenuManager>("DeathCanvas").ExitGame();
        Assert.True(Application.quit);
    }

    [Fact]
    public void WalkFacesTheWayWalked()
    {
        Load("Level1");
        var sprite = player.GetComponent<SpriteRenderer>();
        Input.horizontal = 1;
        Run(10);
        // 10 frames at 0.1 unit give x 1; 20 frames back give x -1, with the sprite flipped.
        Assert.Equal(1, player.transform.position.x, 3);
        Assert.False(sprite.flipX);
        Input.horizontal = -1;
        Run(20);
        Assert.Equal(-1, player.transform.position.x, 3);
        Assert.True(sprite.flipX);
    }

    [Fact]
    public void JumpsOnlyFromTheFloor()
    {
        Load("Level1");
        var body = player.GetComponent<Rigidbody2D>();
        Run(10, KeyCode.Space);
        Assert.True(player.transform.position.y > 1);
        float rising = body.velocity.y;
        // A second Space while airborne gives no new push, so gravity has lowered the upward
        // speed.
        Run(1, KeyCode.Space);
        Assert.True(body.velocity.y < rising);
        Run(100);
        Assert.Equal(0.5f, player.transform.position.y, 3);
        Run(10, KeyCode.Space);
        Assert.True(player.transform.position.y > 1);
    }

    [Fact]
    public void PauseKeyAndResumeButton()
    {
        Load("Level1");
        Run(1, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseCanvas"));
        Input.horizontal = 1;
        Run(10);
        Assert.Equal(0, player.transform.position.x);
        Run(1, KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseCanvas"));
        // Pausing again and pressing Resume undoes it the same way the second Escape did.
        Run(1, KeyCode.Escape);
        Find<GameManager>("GameManager").Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseCanvas"));
    }

    [Fact]
    public void PlayerRidesTheMovingPlatform()
    {
        Load("Level1");
        var platform = GameObject.Find("MovingPlat").transform;
        WalkTo(15);
        Run(50);
        Run(70, KeyCode.Space);
        Assert.Equal(platform, player.transform.parent);
        Assert.Equal(2.25f, player.transform.position.y, 2);
        float offset = player.transform.position.x - platform.position.x;
        Run(100);
        // As its child the player keeps its offset from the platform while the platform moves
        // between x 12 and 17.
        Assert.Equal(offset, player.transform.position.x - platform.position.x, 3);
        Assert.InRange(platform.position.x, 12, 17);
        WalkTo(player.transform.position.x - 4);
        Run(50);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void DesktopFileOpensAndClosesItsLevel()
    {
        Load("Level1");
        WalkTo(1.9f);
        Run(1, KeyCode.E);
        var animator = Find<Animator>("GunLevelRoom");
        Assert.False(Active("Desktop") || Active("ShieldFile") || Active("BlinkFile"));
        // Closing takes 31 frames: after the E frame and 29 more the desktop is still hidden, and
        // the next frame shows it with both other files.
        Run(1, KeyCode.E);
        Run(29);
        Assert.False(Active("Desktop"));
        Run(1);
        Assert.True(Active("Desktop") && Active("ShieldFile") && Active("BlinkFile"));
        Assert.False(Active("GunLevelRoom"));
        Assert.Equal(new[] { "LoadingGun", "HideGun" }, animator.triggers);
    }

    [Fact]
    public void RepairsUnlockAbilitiesAndFixTheirFiles()
    {
        Load("Level1");
        // Cooldown already met, so a missing shield comes from the lock; charge 100, no beam and x
        // 0 show cannon and blink locked too.
        player.coolDownTimer = 2;
        Run(1, KeyCode.F, KeyCode.Q, KeyCode.LeftShift);
        Assert.Equal((100, 0, 0f, false), (player.CannonCharge, Count("Beam(Clone)"), player.transform.position.x, Active("Shield")));
        for (int file = 0; file < 3; file++)
        {
            // Files 0, 1 and 2 unlock cannon, shield and blink in that order.
            Repair(file);
        }
        Assert.True(player.CanUseCannon && player.CanUseShield && player.CanUseBlink);
        Assert.Equal("Repaired", Find<SpriteRenderer>("BlinkFile").sprite.name);
    }

    [Fact]
    public void CannonAimsFiresAndRecharges()
    {
        Load("Level1");
        Repair(0);
        Assert.True(Find<SpriteRenderer>("ShoulderCannon").enabled);
        Input.mousePosition = new Vector3(-10, 0.5f);
        Run(1, KeyCode.F);
        Assert.Equal(90, GameObject.Find("ShoulderCannon").transform.rotation.z, 3);
        Assert.Equal(-20, Find<Rigidbody2D>("Beam(Clone)").velocity.x, 3);
        Run(1, KeyCode.F);
        Run(1, KeyCode.F);
        Run(1, KeyCode.F);
        Run(1, KeyCode.F);
        Run(1, KeyCode.F);
        Assert.Equal(5, Count("Beam(Clone)"));
        Assert.Equal(1, player.CannonCharge, 3);
        // Battery fill follows charge on a scale of 100: charge 1 shows 0.01; 500 frames, ten
        // seconds, refill it to 100.
        Assert.Equal(0.01f, Find<UnityEngine.UI.Image>("Battery").fillAmount, 3);
        Run(500);
        Assert.Equal(100, player.CannonCharge);
        // A mistyped aim is reported as unknown words; the start goes on and the aim stays.
        Console.SetIn(new System.IO.StringReader("mouse 3 x"));
        // The program's entry point runs its console loop on the one-line reader and returns when
        // ReadLine reaches the end.
        typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        Assert.Equal(-10, Input.mousePosition.x);
    }

    [Fact]
    public void ShieldBlocksHitsOnceCooledDown()
    {
        Load("Level1");
        Repair(1);
        player.coolDownTimer = 0;
        // With the timer at 0, Q does nothing; 100 frames, two seconds, later it raises the shield
        // and plays ShieldSound once.
        Run(1, KeyCode.Q);
        Assert.False(Active("Shield"));
        Run(100);
        Run(1, KeyCode.Q);
        Assert.True(Active("Shield"));
        Assert.Equal("ShieldSound", player.GetComponent<AudioSource>().played.Single().name);
        Assert.False(OrbHits());
        Assert.Equal(4, player.CurHp);
        Run(100);
        Assert.False(Active("Shield"));
        OrbHits();
        Assert.Equal(3, player.CurHp);
    }

    [Fact]
    public void BlinkJumpsTheWayThePlayerFaces()
    {
        Load("Level1");
        Repair(2);
        float x = player.transform.position.x;
        Run(1, KeyCode.LeftShift);
        Assert.Equal(x + 3, player.transform.position.x, 3);
        WalkTo(x + 2.9f);
        // WalkTo from x+3 to x+2.9 is one frame left, which turns the player, so the blink lands 3
        // units left at x-0.1.
        Run(1, KeyCode.LeftShift);
        Assert.Equal(x - 0.1f, player.transform.position.x, 3);
    }

    [Fact]
    public void HitsCostHeartsAndLethalKills()
    {
        Load("Level1");
        Run(110);
        Assert.False(OrbHits());
        Assert.Equal(3, player.CurHp);
        Assert.True(Find<UnityEngine.UI.Image>("Heart3").enabled);
        Assert.False(Find<UnityEngine.UI.Image>("Heart4").enabled);
        player.CurHp = 9;
        Run(1);
        Assert.Equal(4, player.CurHp);
        WalkTo(-16);
        Assert.Equal(0, player.CurHp);
        Assert.True(Shown("DeathCanvas"));
        Assert.False(Find<UnityEngine.UI.Image>("Heart1").enabled);
        float x = player.transform.position.x;
        WalkTo(x + 1);
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void BeamsBreakTheWall()
    {
        Load("Level1");
        Repair(0);
        Input.mousePosition = new Vector3(-10, 0.5f);
        Run(60, KeyCode.F);
        Assert.True(Active("DestroyableWall"));
        // Sixty frames fire and clear every beam without breaking the wall; a second sixty does
        // break it.
        Assert.Equal(0, Count("Beam(Clone)"));
        Run(60, KeyCode.F);
        Assert.False(Active("DestroyableWall"));
    }

    [Fact]
    public void ShooterBotPatrolsAndFires()
    {
        Load("Level1");
        Run(98);
        Assert.Equal(0, Count("EnergyOrb(Clone)"));
        // Load's frame plus 98 leaves no orb; three more frames bring the first, flying right at 5
        // while the bot stands at 22.04.
        Run(3);
        Assert.Equal(5, Find<Rigidbody2D>("EnergyOrb(Clone)").velocity.x, 3);
        Assert.Equal(22.04f, GameObject.Find("ShooterBot").transform.position.x, 3);
        WalkTo(25);
        Run(200);
        Assert.Equal(2, player.CurHp);
        Assert.InRange(GameObject.Find("ShooterBot").transform.position.x, 20, 23);
    }

    [Fact]
    public void BossDoorOpensTheBossRoom()
    {
        Load("Level1");
        Run(1, KeyCode.E);
        Assert.False(Active("BossRoom"));
        player.CurHp = 2;
        OpenBossRoom();
        // Entering the room restores hp to 4, switches the music and hides the desktop files.
        Assert.Equal(4, player.CurHp);
        Assert.True(Active("BossRoom") && Active("Music2"));
        Assert.False(Active("Music1") || Active("GunFile") || Active("ShieldFile") || Active("BlinkFile"));
        Assert.Equal("LoadingBoss", Find<Animator>("BossRoom").triggers.Single());
    }

    [Fact]
    public void BossSummonsHealsAndEscalates()
    {
        Load("Level1");
        var boss = OpenBossRoom();
        Run(460);
        // After 460 frames two VirusBots are out, and the boss has healed to 105, shown as bar
        // 1.05 since the bar is hp over 100.
        Assert.Equal((2, 105f, 1.05f), (Count("VirusBot(Clone)"), boss.curHp, Find<UnityEngine.UI.Image>("BossHp").fillAmount));
        boss.TakeDamage(31);
        boss.TakeDamage(30);
        Run(150);
        // 61 damage leaves 44; 150 frames heal 5 to 49 while two missiles are out, and 120 more
        // leave one.
        Assert.Equal((49f, 2), (boss.curHp, Count("Missile(Clone)")));
        Run(120);
        Assert.Equal(1, Count("Missile(Clone)"));
        boss.TakeDamage(25);
        Run(30);
        Assert.False(boss.curHp > 24 && Count("Missile(Clone)") > 1);
    }

    [Fact]
    public void BossTiersChangeAtTheirBorders()
    {
        Load("Level1");
        var boss = OpenBossRoom();
        var state = typeof(Boss).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (var (hp, tier) in new[] { (76, "Fine"), (75, "Annoyed"), (51, "Annoyed"), (50, "Angry"), (26, "Angry"), (25, "Enraged"), (76, "Fine") })
        {
            // Setting hp one above and dealing 1 damage lands exactly on each border value; the
            // final 76 shows the tier climbing back as hp rises.
            boss.curHp = hp + 1;
            boss.TakeDamage(1);
            Assert.Equal(tier, state.GetValue(boss).ToString());
        }
    }

    [Fact]
    public void BeamsBringTheBossDownToAWin()
    {
        Load("Level1");
        Repair(0);
        var boss = OpenBossRoom();
        boss.curHp = 7;
        Input.mousePosition = new Vector3(0, 6);
        Run(40, KeyCode.F);
        Assert.True(Find<GameManager>("GameManager").GameWon && Shown("WinCanvas") && player.GameFinished);
        Run(50);
        Assert.False(Active("Boss"));
        WalkTo(0);
        // After the win the player stays at the boss door, x 8.9, and does not walk.
        Assert.Equal(8.9f, player.transform.position.x, 3);
    }
}
