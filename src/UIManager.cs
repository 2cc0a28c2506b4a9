/*
 * Mirrors game values onto UI images: boss health and cannon charge become fill amounts on a 0 to
 * 100 scale, and the player's current hp decides which of four heart images show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public UnityEngine.UI.Image bossHp;
    public UnityEngine.UI.Image battery;

    public UnityEngine.UI.Image heart1;
    public UnityEngine.UI.Image heart2;
    public UnityEngine.UI.Image heart3;
    public UnityEngine.UI.Image heart4;
    public PlayerController player;

    public void UpdateBossHp(float curHp)
    {
        // Expects hp on a 0 to 100 scale; 50 gives a half-filled bar.
        bossHp.fillAmount = curHp / 100;
    }

    public void UpdateStamina(float cannonCharge)
    {
        battery.fillAmount = cannonCharge / 100;
    }

    private void Start()
    {
        
    }
    public void UpdateHp()
    {
        // Each passing threshold turns on one more heart and hides all higher ones, so the last
        // passing check decides; with CurHp 3, hearts 1 to 3 show and heart 4 is hidden.
        if(player.CurHp >= 1)
        {
            heart1.enabled = true;
            heart2.enabled = false;
            heart3.enabled = false;
            heart4.enabled = false;

        }

        if (player.CurHp >= 2)
        {
            heart2.enabled = true;
            heart3.enabled = false;
            heart4.enabled = false;
        }

        if (player.CurHp >= 3)
        {
            heart3.enabled = true;
            heart4.enabled = false;
        }

        if (player.CurHp >= 4)
        {
            heart4.enabled = true;
        }

        // At zero or below none of the checks above runs, so without this block the hearts would
        // keep their previous state.
        if (player.CurHp <= 0)
        {
            heart1.enabled = false;
            heart2.enabled = false;
            heart3.enabled = false;
            heart4.enabled = false;
        }

    }

    private void Update()
    {
        
    }
}
