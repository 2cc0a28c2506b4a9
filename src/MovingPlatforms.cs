/*
 * Moves the object back and forth between two positions in its parent's local space at a constant
 * speed.
 */
using UnityEngine;

public class MovingPlatforms : MonoBehaviour
{
    [SerializeField] public float speed;
    [SerializeField] public Vector2 startingPos;
    [SerializeField] public Vector2 endPos;
    public Vector2 targetPos;

    private void Start()
    {
        targetPos = startingPos;
    }

    private void Update()
    {
        // Within 0.1 units of one end the target flips to the other; in between the current target
        // is kept, so motion continues one way.
        if (Vector2.Distance(transform.localPosition, startingPos) <= 0.1f)
        {
            targetPos = endPos;
        }
        else if (Vector2.Distance(transform.localPosition, endPos) <= 0.1f)
        {
            targetPos = startingPos;
        }
        // Moves at speed units per second; MoveTowards lands exactly on the target, so the 0.1
        // check is always reached.
        transform.localPosition = Vector2.MoveTowards(transform.localPosition, targetPos, speed * Time.deltaTime);
    }
}
