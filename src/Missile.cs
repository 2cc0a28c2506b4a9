/*
 * Destroys itself on its first 2D collision; its Start and Update bodies are empty, so nothing
 * here moves it.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    private float moveSpeed;
    [SerializeField] PlayerController player;

    Rigidbody2D rb;
    Vector2 moveDir;

    void Start()
    {
       
    }


    void Update()
    {
        
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
