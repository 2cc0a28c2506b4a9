/*
 * Holds no behaviour; its Start and Update bodies are empty.
 */
using UnityEngine;

public class BossDoor : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
