/*
 * Melee weapon that applies the Weapon damage value on each physics contact step while it touches
 * another player and its owning player's playerIsAttack flag is set.
 */
using UnityEngine;

public class Sword : Weapon
{
    [SerializeField]
    static float swordDamage;
    [SerializeField]
    GameObject player;
    
    // Start is called before the first frame update
    void Start()
    {
        type = WeaponType.MELLE;
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            PlayerController pc = other.GetComponent<PlayerController>();
            // The owner's own collider is skipped.
            if (pc == player.GetComponent<PlayerController>())
            {
                return;
            }
            if(player.GetComponent<PlayerController>().playerIsAttack)
            {
                pc.playerTakingDamage(damage);
            }
        }
        
    }

}
