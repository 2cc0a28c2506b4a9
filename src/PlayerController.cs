/*
 * Controls the player character. While it is neither dead nor finished, Update runs the shield,
 * energy regeneration, HP clamping, unlockable abilities, movement, jumping, the cannon and
 * interaction input each frame. The cannon, blink and shield stay off until their flags are set
 * through the public properties, as the repair objects do. Trigger hits lower curHp, and
 * TakeDamage turns zero HP into Die, which stops Update's work. The interact key casts a ray
 * downward to reach IInteractable objects and, inside the boss door trigger, starts the boss
 * fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private Canvas deathCanvas;

    public bool CanUseCannon { get { return canUseCannon; } set { canUseCannon = value; } }

    private bool isDead;
    private bool isPaused;
    private bool gameFinished;

    [SerializeField] private float speed;
    [SerializeField] private KeyCode jump;
    [SerializeField] private float jumpHeight;
    private bool canJump;
    Rigidbody2D rb;

    [SerializeField] private GameObject shoulderCannon;
    [SerializeField] private GameObject shoulderCannonBeam;
    private Vector2 lookDir;
    private float lookAngle;
    private int shoulderCannonEnergy;
    private int shoulderCannonEnergyCost;
    [SerializeField] private KeyCode fireShoulderCannon;
    [SerializeField] private Transform turretTip;
    [SerializeField] private int interactRange;

    public float CannonCharge { get { return cannonCharge; } set { cannonCharge = value; } }
    [SerializeField] private bool canLoadBoss;
    [SerializeField] private KeyCode interactKey;
    private GameManager gameManager;

    [SerializeField] private int beamSpeed;

    private SpriteRenderer sr;
    [SerializeField] private PlayerController player;

    private bool canUseCannon;
    [SerializeField] private float cannonCharge;
    [SerializeField] private bool canUseBlink;
    public bool CanUseBlink { get { return canUseBlink; }  set { canUseBlink = value; } }
    [SerializeField] private KeyCode blinkKey;
    [SerializeField] private float blinkDist;

    [SerializeField] private AudioClip shieldsf;
    [SerializeField] private AudioClip fire;
    AudioSource aS;
    public int CurHp { get { return curHp; } set { curHp = value; } }

    [SerializeField] private int curHp;
    

    public bool CanUseShield { get { return canUseShield; } set { canUseShield = value; } }
    private bool canUseShield;
    [SerializeField] private UIManager ui;
    [SerializeField] private float cannonChargeCost;
    private bool defenseSystemOnline;
    [SerializeField] GameObject shield; 

    public float coolDownTimer;
    [SerializeField] private KeyCode shieldKey;

    [SerializeField] private GameObject folderToHide;
    [SerializeField] private GameObject folderToHide2;
    [SerializeField] private GameObject folderToHide3;
    [SerializeField] private Animator animator;

    [SerializeField] private GameObject music1;
    [SerializeField] private GameObject music2;

    public bool GameFinished { get { return gameFinished; } set { gameFinished = value; } }
    void Start()
    {
        aS = GetComponent<AudioSource>();
        gameManager = GameManager.instance;
        shoulderCannon = GameObject.Find("ShoulderCannon");
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Once Die sets isDead or GameFinished is set, no input, regeneration or UI refresh runs.
        if (isDead == false && GameFinished == false)
        {
            ActivateShield();
            RestoreEnergy();
            CheckHP();
            ui.UpdateHp();

            ActivateBlink();
            ActivateCannon();
            Movement();
            Jump();
            FireTurret();
            InteractInput();
        }
        
    }

    void RestoreEnergy()
    {
        // Regenerates 10 charge per second and clamps to 0 to 100, so an empty cannon refills
        // fully in 10 seconds.
        CannonCharge += Time.deltaTime *10;
        ui.UpdateStamina(CannonCharge);

        if (CannonCharge >= 100)
        {
            CannonCharge = 100;
        }

        if (CannonCharge <= 0)
        {
            CannonCharge = 0;
        }
    }


    
    void FireTurret()
    {
        // Fires once per key press when the cannon is unlocked and charged enough; with a cost of
        // 25 and a charge of 30, one shot leaves 5, and the next shot needs two more seconds of
        // regeneration.
        if (Input.GetKeyDown(fireShoulderCannon) && canUseCannon == true && CannonCharge >= cannonChargeCost)
        {
            GameObject beam = Instantiate(shoulderCannonBeam, turretTip.position, turretTip.rotation);
            beam.GetComponent<Rigidbody2D>().velocity = turretTip.up * beamSpeed;
            aS.PlayOneShot(fire, 1f);
            CannonCharge -= cannonChargeCost;
            ui.UpdateStamina(CannonCharge);

        }
    }

    void LookDirection() //Rotating Objects
    {
        lookDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        lookAngle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
        // Atan2 gives the angle from the +x axis, while the cannon aims along its up axis, hence
        // the 90 degree shift. A cursor straight to the right gives 0 and turns the cannon to -90,
        // so its up faces right, which is also the direction FireTurret launches the beam.
        shoulderCannon.transform.rotation = Quaternion.Euler(0, 0, lookAngle -90);
    }

    public void ActivateCannon() //Unlockables
    {
        if (canUseCannon == true)
        {

            // Runs every frame once the cannon is unlocked, so the cannon only shows and tracks
            // the cursor after CanUseCannon is set.
            shoulderCannon.GetComponent<SpriteRenderer>().enabled = true;
            LookDirection();
        }
    }

    void ActivateShield() //Unlockables
    {
        if (canUseShield)
        {
            print("lel");
            // The cooldown only accumulates while the shield is unlocked, and a press needs at
            // least 2 seconds on it.
            coolDownTimer += Time.deltaTime;
            if (Input.GetKeyDown(shieldKey) && coolDownTimer >= 2)
            {
                StartCoroutine(UpTime());
            }
        }
    }

    /// <summary>
    /// Keeps defenseSystemOnline true for 2 seconds, during which StandardATK hits cost no HP, then
    /// zeroes the cooldown, so the next shield can start 2 seconds after this one ends.
    /// </summary>
    IEnumerator UpTime() //Invincibility window
    {
   
        aS.PlayOneShot(shieldsf, 1f);
        shield.SetActive(true);
        defenseSystemOnline = true;
        yield return new WaitForSeconds(2);
        defenseSystemOnline = false;
        shield.SetActive(false);
        coolDownTimer = 0;
    }

    void CheckHP()
    {
        // Keeps HP within 0 to 4, matching the 4 set when entering the boss room.
        if (curHp >= 4)
        {
            curHp = 4;
        }

        if(curHp <= 0)
        {
            curHp = 0;
        }
    }

    public void ActivateBlink() //Unlockables
    {
        if (CanUseBlink)
        {
            if (Input.GetKeyDown(blinkKey))
            {
                // Moves the serialized player reference by blinkDist along its right axis,
                // backward when the sprite is flipped to face left.
                if (sr.flipX)
                {
                    player.transform.position += -player.transform.right * blinkDist;
                }
                else
                {
                    player.transform.position += player.transform.right * blinkDist;
                }
            }
        }
    }

    void Movement()
    {
        float h = Input.GetAxisRaw("Horizontal");
        // Zero input also clears flipX, so the sprite faces right whenever no key is held.
        if (h < 0)
        {
            sr.flipX = true;
        }
        else
        {
            sr.flipX = false;
        }

        transform.Translate(Vector2.right * h * speed * Time.deltaTime);
    
    }

    void Jump()
    {
        // canJump is set again only by touching a Floor-tagged collision, which allows one jump
        // per landing.
        if (Input.GetKeyDown(jump) && canJump == true)
        {
            rb.AddForce(Vector2.up * jumpHeight);
            canJump = false;
            
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Floor")
        {
            canJump = true;
        }

        // Parenting to the platform carries the player along with it. The platform is matched by
        // object name here, and any other collision clears the parent.
        if (collision.gameObject.name == "MovingPlat")
        {
            gameObject.transform.parent = collision.transform;
        }
        else
        {
            gameObject.transform.parent = null;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "BossDoor")
        {
            canLoadBoss = true;
        }

        if (collision.tag == "StandardATK")
        {
            // The shield only blocks the HP loss; the projectile is still destroyed below unless
            // the game is already won.
            if (defenseSystemOnline == false)
            {
                curHp -= 1;

            }
            if (gameManager.GameWon == false)
            {
                TakeDamage();
                ui.UpdateHp();
                Destroy(collision.gameObject);
            }
            
           
            
        }

        if (collision.tag == "Lethal")
        {
            // Lethal triggers ignore the shield and drop HP straight to zero, so the following
            // TakeDamage always calls Die.
            curHp = 0;
            TakeDamage();
            ui.UpdateHp();
        }

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "BossDoor")
        {
            canLoadBoss = false;
        }

        if (collision.gameObject.tag == "MovingPlat")
        {
            gameObject.transform.parent = null;
        }
    }

    public void Interact()
    {
        // Casts from the player's position straight down and uses only the first collider hit.
        var hit = Physics2D.Raycast(transform.position, -Vector2.up);

        if (hit)
        {
            var interactable = hit.transform.GetComponent<IInteractable>();
            if(interactable != null)
            {
                interactable.Interact();
            }
            
        }
    }
    void InteractInput()
    {
        Debug.DrawRay(transform.position, -Vector2.up);

        if (Input.GetKeyDown(interactKey))
        {
            Interact();
            // The same press has already run Interact above. Inside the boss door trigger, it also
            // refills HP to 4, swaps the music objects, shows the boss room, hides the three
            // folders and starts the loading animation.
            if (canLoadBoss == true)
            {
                curHp = 4;
                ui.UpdateHp();
                music1.SetActive(false);
                music2.SetActive(true);
                gameManager.BossRoom.SetActive(true);
                folderToHide.SetActive(false);
                folderToHide2.SetActive(false);
                folderToHide3.SetActive(false);
                animator.SetTrigger("LoadingBoss");
            }
        }
    }

    void Die()
    {
        deathCanvas.GetComponent<Canvas>().enabled = true;
        isDead= true;
    }

    /// <summary>
    /// Does not subtract HP itself; callers lower curHp first, and this only checks for death.
    /// </summary>
    public void TakeDamage()
    {
        if (curHp <= 0)
        {
            Die();
        }
    }
}
