using UnityEngine;

public class PlayerProperties : MonoBehaviour
{
    public GameObject GunMachine;
    public GameObject GunTT;
    public GameObject RL;
    // 1000 is full health.
    public int playerHealth = 1000;

    /// <summary>
    /// Sets the player up for the level: full health, with the machine gun in hand.
    /// </summary>
    public virtual void loadPlayerProperties()
    {
        playerHealth = 1000;
        GunMachine.SetActive(true);
        GunTT.SetActive(false);
        RL.SetActive(false);
    }
}
