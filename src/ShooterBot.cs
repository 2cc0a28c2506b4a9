/*
 * Patrols back and forth between two local positions and, each time its timer passes fireRate
 * seconds, spawns an energy orb at an offset from itself and launches it along a direction set by
 * its horizontal scale.
 */
using UnityEngine;

public class ShooterBot : MonoBehaviour
{
    [SerializeField] public float speed;
    [SerializeField] public Vector2 startingPos;
    [SerializeField] public Vector2 endPos;
    public Vector2 targetPos;

    [SerializeField] private GameObject energyOrb;
    [SerializeField] private int energyOrbSpeed;
    [SerializeField] private Vector3 offset;
    [SerializeField] private Transform turretTip;
    private float timer;
    [SerializeField] private float fireRate;

    private void Start()
    {
        targetPos = startingPos;
    }

    private void Update()
    {
        // Same ping-pong as a moving platform: near either end (0.1 units) the target switches to
        // the other end.
        if (Vector2.Distance(transform.localPosition, startingPos) <= 0.1f)
        {
            targetPos = endPos;
        }
        else if (Vector2.Distance(transform.localPosition, endPos) <= 0.1f)
        {
            targetPos = startingPos;
        }
        transform.localPosition = Vector2.MoveTowards(transform.localPosition, targetPos, speed * Time.deltaTime);

        timer += Time.deltaTime;

        // The strict check and the reset to 0 drop any time past fireRate, so shots come slightly
        // slower than once per fireRate seconds.
        if(timer > fireRate)
        {
            Fire();
            timer = 0;
        }
    }

    void Fire()
    {
        GameObject orb = Instantiate(energyOrb, transform.position + offset, transform.rotation);
        // The orb travels along its own right axis at 5 units per second times this bot's
        // localScale.x, so a scale of -1 reverses it and 2 doubles its speed.
        orb.GetComponent<Rigidbody2D>().velocity = transform.localScale.x * orb.transform.right * 5;
    }

   
}
