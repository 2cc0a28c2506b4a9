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
        (Time.timeScale, Input.horizontal, Application.quit) = (1, 0, false);
        SceneManager.LoadScene(scene);
        Run(1);
        player = GameObject.Find("Player")?.GetComponent<PlayerController>();
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        Input.pressed.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.02f);
        }
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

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
        Run(1, KeyCode.Escape);
        Find<GameManager>("GameManager").Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseCanvas"));
    }
}
