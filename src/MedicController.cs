/*
 * Sets the medic flag on the player and each mob in the player's mobs list, turning group healing
 * on or off.
 */
using UnityEngine;

public class MedicController : MonoBehaviour
{
    private GameObject player;
    private PlayerController playerController;

    private void Start()
    {
        // Start must run before MedicON or MedicOFF; a missing Player tag leaves player null and
        // the next line throws.
        player = GameObject.FindWithTag("Player"); 
        playerController = player.GetComponent<PlayerController>();
    }

    public void MedicON()
    {
        playerController.medicON = true;
        foreach (GameObject mob in playerController.mobs)
        {
            MobController _mob = mob.GetComponent<MobController>();
            _mob.medicON = true;
        }
    }

    public void MedicOFF()
    {
        playerController.medicON = false;
        foreach (GameObject mob in playerController.mobs)
        {
            MobController _mob = mob.GetComponent<MobController>();
            _mob.medicON = false;
        }
    }

}
