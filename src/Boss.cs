/*
 * Runs a boss that fires the attacks held in a list of parameterless delegates every
 * timeBetweenAttacks seconds. Start seeds the list with SummonVirus. TakeDamage lowers curHp and,
 * through CheckBossState and CheckBossHP, moves the boss to a harsher state and adds ChargeLaser
 * or MissileBarrage, each only once. Outside the Enraged state every listed attack fires each
 * cycle, while Enraged fires one at random. At zero hp the GameManager is told the game is won.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour, IHittable
{
    [SerializeField] public float curHp;

    List<SelectAttackMethod> attackList = new List<SelectAttackMethod>();
    [SerializeField] List<FolderLauncher> folderLaunchers = new List<FolderLauncher>();
    [SerializeField] private int phase2;
    [SerializeField] private int phase3;
    [SerializeField] private int nukePhase;
    [SerializeField] private CurrentState currentState;
    [SerializeField] private float timeBetweenAttacks;
    private float timer;
    [SerializeField] private UIManager ui;
    private GameManager gameManager;
    [SerializeField] private Vector2 virusSpawnOffset;
    [SerializeField] private GameObject virusBot;
    [SerializeField] private int virusBotCount; //Enemy Spawner
    [SerializeField] private int maxVirusBot;
    [SerializeField] private int restoredHP;
    [SerializeField] private Vector3 offset;
    [SerializeField] GameObject energyBall;

    private void Start()
    {
        gameManager = GameManager.instance;
        attackList.Add(SummonVirus);
    }

    private void Update()
    {
        ui.UpdateBossHp(curHp);
        timer += Time.deltaTime;

        if (timer >= timeBetweenAttacks) //List of Attacks, when high enough hp you can only do small attacks like summon virus, and then when lower up to next tier, gets more deadly attacks
        {
            OneShot();

            if (currentState != CurrentState.Enraged)
            {
                for(int i = 0; i < attackList.Count; i++)
                {
                    attackList[i]();
                }

            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so with three attacks
                // random is 0, 1 or 2.
                int random = Random.Range(0, attackList.Count);
                attackList[random]();
            }

            // The timer is set to zero rather than reduced by the interval, so any time past the
            // threshold in the firing frame is dropped.
            timer = 0;

        }

    }

    void CheckBossHP()
    {
        // The tests run from the lowest threshold upward, so they expect nukePhase < phase3 <
        // phase2; with 10, 30 and 60, an hp of 25 fails the first test and becomes Angry.
        if (curHp <= nukePhase)
        {
            currentState = CurrentState.Enraged;
        }
        else if (curHp <= phase3)
        {
            currentState = CurrentState.Angry;
        }
        else if (curHp <= phase2)
        {
            currentState = CurrentState.Annoyed;
        }
        else
        {
            currentState = CurrentState.Fine;
        }
    }

    void CheckBossState()
    {
        CheckBossHP();
        switch(currentState)
        {
            case CurrentState.Fine:
                if (!attackList.Contains(SummonVirus)) { }
                break;
            case CurrentState.Annoyed:
                {
                    // Delegate equality compares target and method, so Contains finds the
                    // ChargeLaser added earlier and the attack enters the list only once.
                    if (!attackList.Contains(ChargeLaser))
                    {
                        attackList.Add(ChargeLaser);
                        Debug.Log(attackList);
                    }
                }
                break;
            case CurrentState.Angry:
                {
                    if (!attackList.Contains(MissileBarrage))
                    {
                        attackList.Add(MissileBarrage);
                        Debug.Log(attackList);
                    }
                }
                break;
        }
        
    }

    public void TakeDamage(int damage) //Bosses have 4 tiers of HP, tied in with attack patterns
    {
        curHp -= damage;
        ui.UpdateBossHp(curHp);

        // Destroy waits one second, so Update can still run attack cycles during that second.
        if (curHp <= 0)
        {
            gameManager.GameWon = true;
            Destroy(gameObject,1);
        }
        else
        {
            // Healing in SummonVirus does not pass through here, so the state changes only when
            // damage is taken.
            CheckBossState();
        }
    }

    enum CurrentState
    {
        Fine,
        Annoyed,
        Angry,
        Enraged
    }

    [SerializeField]delegate void SelectAttackMethod();


    void ChargeLaser() //burns you, still bouncable
    {
        Debug.Log("LASER CHARGING");
    }

    void OneShot()
    {
        
    }

    void SummonVirus()
    {
        // Spawns until virusBotCount reaches maxVirusBot, and nothing in this class lowers the
        // count; with a maximum of 3, the first three calls spawn and every later call heals by
        // restoredHP.
        if (virusBotCount < maxVirusBot) //Enemy Spawner
        {
            Instantiate(virusBot, transform.position + offset + transform.up* 2, Quaternion.identity);
            virusBotCount++;
        }
        else
        {
            curHp += restoredHP;
        }
    }
    void MissileBarrage()
    {
        foreach(FolderLauncher f  in folderLaunchers)
        {
            Debug.Log(f);
            f.LaunchMissiles();
        }
    }


}
