/*
 * Swaps the desktop view for the blink level and back on alternate Interact calls: entering shows
 * the level, hides the desktop and two file objects and plays an entry animation, while leaving
 * plays an exit animation and restores everything after 0.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlinkLevel : MonoBehaviour, IInteractable
{
    [SerializeField] private GameObject blinkLevel; //unlocks blink
    [SerializeField] private GameObject desktopLevel;
    [SerializeField] private GameObject fileToDisable;
    [SerializeField] private GameObject fileToDisable2;
    private Animator animator;
    private bool loadingBlinkLevel;

    public void Interact()
    {
        // The flag starts false, so the first call always enters and caches the animator that the
        // leave branch relies on.
        loadingBlinkLevel = !loadingBlinkLevel;

        if (loadingBlinkLevel)
        {
            print("lofo");
            blinkLevel.SetActive(true);
            fileToDisable.SetActive(false);
            fileToDisable2.SetActive(false);
            animator = blinkLevel.GetComponent<Animator>();
            animator.SetTrigger("LoadingBlink");
            desktopLevel.SetActive(false);
        }
        else
        {
            animator.SetTrigger("HideBlink");
            StartCoroutine(WaitToLoad());
        }
        
    }

    IEnumerator WaitToLoad()
    {
        // WaitForSeconds uses scaled time, so while the game is paused with Time.timeScale 0 the
        // restore waits.
        yield return new WaitForSeconds(.6f);
        desktopLevel.SetActive(true);
        fileToDisable.SetActive(true);
        fileToDisable2.SetActive(true);
        blinkLevel.SetActive(false);

    }

   
    
}
