/*
 * Keeps one scene-wide manager in the static instance, toggles pause from a key by freezing
 * Time.timeScale and showing a canvas, and once GameWon is set true marks the player finished and
 * shows the win canvas.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [SerializeField] private KeyCode pause;
    public bool IsPaused { get { return isPaused; } set {isPaused = value; } }

    private bool isPaused;

    public static GameManager instance;

    [SerializeField] private GameObject bossRoom;
    [SerializeField] private Canvas canvas;


    public GameObject BossRoom { get { return bossRoom; } set { bossRoom = value; } }
    [SerializeField] private PlayerController player;
    [SerializeField] private Canvas winCanvas;

    private bool gameWon;
    public bool GameWon { get { return gameWon; } set { gameWon = value; } }

    private void Awake()
    {
        // The first manager to wake claims instance; any later one destroys its whole GameObject,
        // not just this component.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        PauseInput();

        // Checked every frame, so the player flag and the win canvas are reapplied on each frame
        // while gameWon stays true.
        if (gameWon)
        {
            player.GameFinished = true;
            winCanvas.GetComponent<Canvas>().enabled = true;
        }
    }

    public void ClosePause()
    {

    }

    public void Resume()
    {
        // Always unpauses regardless of the current flag, matching the false branch of Pause.
        IsPaused = false;
        Time.timeScale = 1;
        canvas.enabled = false;
    }

    void PauseInput()
    {

        if (Input.GetKeyDown(pause))
        {
            // The flag is flipped first so Pause reads the new state: true freezes time and shows
            // the canvas, false restores both.
            IsPaused = !IsPaused; 
            Pause();
        }

        
        
    }

    void Pause()
    {
        if (IsPaused == true)
        {
            Time.timeScale = 0;
            canvas.enabled = true;
        }
        else
        {
            Time.timeScale = 1;
            canvas.enabled = false;
        }
    }

}
