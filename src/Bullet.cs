/*
 * On any collision the bullet damages the struck object if it has an IHittable, then destroys
 * itself whether or not it hit one.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [Header("Bullet Stats")]
    [SerializeField] int damage = 7;
    [SerializeField] private GameObject player;


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // GetComponent checks only the struck object itself, not its parents.
        var hittable = collision.transform.GetComponent<IHittable>();
        if (hittable != null)
        {
             hittable.TakeDamage(damage);
        }
        
        Destroy(gameObject);
            
    }
}
