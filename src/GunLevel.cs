/*
 * Swaps the desktop view for the gun level and back on alternate Interact calls: entering shows
 * the level, hides the desktop and two file objects and plays an entry animation, while leaving
 * plays an exit animation and restores the desktop and files after a 0.6 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunLevel : MonoBehaviour, IInteractable
{

    [SerializeField] private GameObject gunLevel; //unlocks gun
    [SerializeField] private GameObject desktopLevel;
    private Animator animator;
    [SerializeField] private List<GameObject> levelObjects = new List<GameObject>();
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject fileToDisable;
    [SerializeField] private GameObject fileToDisable2;
    private bool loadingGunLevel;

    public void Interact()
    {
        // The flag starts false, so the first call always enters and caches the animator that the
        // leave branch uses.
        loadingGunLevel = !loadingGunLevel;

        if (loadingGunLevel)
        {
            gunLevel.SetActive(true);
            fileToDisable.SetActive(false);
            fileToDisable2.SetActive(false);
            animator = gunLevel.GetComponent<Animator>();
            animator.SetTrigger("LoadingGun");
            desktopLevel.SetActive(false);
        }
        else
        {
            animator.SetTrigger("HideGun");
            StartCoroutine(WaitToLoad());
        }
       
    }

    IEnumerator WaitToLoad()
    {
        // Scaled time, so a pause that sets Time.timeScale to 0 holds the restore.
        yield return new WaitForSeconds(.6f);
        desktopLevel.SetActive(true);
        fileToDisable.SetActive(true);
        fileToDisable2.SetActive(true);
        gunLevel.SetActive(false);

    }
}
