/*
 * Interacting unlocks the player's cannon and shows the repaired sprite on two file objects;
 * repeated calls just reapply the same state.
 */
using UnityEngine;

public class RepairEquipment : MonoBehaviour, IInteractable
{
    [SerializeField] private PlayerController player;
    [SerializeField] private GameObject file1;
    [SerializeField] private GameObject file2;
    [SerializeField] private Sprite repairedSprite;

    public void Interact()
    {
        player.CanUseCannon = true;
        file1.GetComponent<SpriteRenderer>().sprite = repairedSprite;
        file2.GetComponent<SpriteRenderer>().sprite = repairedSprite;
        Debug.Log(player.CanUseCannon);

    }
}
