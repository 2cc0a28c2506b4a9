/*
 * When the boss calls LaunchMissiles, spawns a missile copy at bulletPoint's position and rotation
 * and gives it a fixed speed of 2 units per second, aimed at the player's position at that moment.
 */
using UnityEngine;

public class FolderLauncher : MonoBehaviour
{
    [SerializeField] private GameObject missile;
    [SerializeField] Transform player;

    [SerializeField] Transform bulletPoint;
    Rigidbody2D missileRB;
    void Start()
    {
        missileRB = missile.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LaunchMissiles() //Missile Trickshot
    {
        GameObject launched = Instantiate(missile,bulletPoint.position,bulletPoint.rotation);
        launched.GetComponent<Rigidbody2D>().velocity = (player.position - launched.transform.position).normalized * 2;
    }
}
