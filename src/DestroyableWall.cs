/*
 * Loses hp with each hit and is destroyed at 0 or below; with 10 hp, two 7-damage bullets destroy
 * it (10, 3, -4).
 */
using UnityEngine;

public class DestroyableWall : MonoBehaviour, IHittable
{
    [SerializeField] private int curHp;

    public void TakeDamage(int damage)
    {
        curHp -= damage;

        if (curHp <= 0)
        {
            Destroy(gameObject);
        }
    }
}
