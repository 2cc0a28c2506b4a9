/*
 * Swaps the desktop view for the shield level and back on alternate Interact calls: entering shows
 * the level, hides the desktop and two file objects and plays an entry animation, while leaving
 * plays an exit animation and restores them after 0.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldLevel : MonoBehaviour, IInteractable
{
    [SerializeField] private GameObject shieldLevel; //unlocks shield
    [SerializeField] private GameObject desktopLevel;
    [SerializeField] private GameObject fileToDisable;
    [SerializeField] private GameObject fileToDisable2;
    private Animator animator;
    private bool loadingShieldLevel;
  
    public void Interact()
    {
        // The flag starts false, so the first call always enters and caches the animator used when
        // leaving.
        loadingShieldLevel = !loadingShieldLevel;

        if (loadingShieldLevel)
        {
            shieldLevel.SetActive(true);
            fileToDisable.SetActive(false);
            fileToDisable2.SetActive(false);
            animator = shieldLevel.GetComponent<Animator>();
            animator.SetTrigger("LoadingShield");
            desktopLevel.SetActive(false);
        }
        else
        {
            animator.SetTrigger("HideShield");
            StartCoroutine(WaitToLoad());
        }
    }

    IEnumerator WaitToLoad()
    {
        // Scaled time, so the restore waits while Time.timeScale is 0.
        yield return new WaitForSeconds(.6f);
        desktopLevel.SetActive(true);
        fileToDisable.SetActive(true);
        fileToDisable2.SetActive(true);
        shieldLevel.SetActive(false);

    }
}
