/*
 * Updates the battle HUD for two players: the weapon icon, the health slider and the points
 * slider. Player number 1 selects player one's elements and any other number selects player two's.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChange : MonoBehaviour
{
    [SerializeField]
    private Sprite Sworld, Gun;
    [SerializeField]
    private Image playerOneWeapon, playerTwoWeapon;
    [SerializeField]
    private Slider playerOneHealth, playerTwoHealth;
    [SerializeField]
    private Slider playerOnePoint, playerTwoPoint;
    public static UIChange instance;
    private void Start()
    {
        instance = this;
    }

    /// <summary>
    /// A change value of 1 shows the sword sprite; any other value shows the gun.
    /// </summary>
    public void weaponImageChange(int num,int change)
    {
        if(num == 1)
        {
            playerOneWeapon.sprite = change == 1 ? Sworld : Gun;
        }else
            playerTwoWeapon.sprite= change==1?Sworld: Gun;
    }

    public void playerDamagedChange(int num , float health, float maxHealth)
    {
        if(num==1)
        {
            playerOneHealth.value =health/maxHealth;
        }else
            playerTwoHealth.value = health/maxHealth;
    }

    public void playerPointChange(int num,int nowPoint, int maxPoint)
    {
        if(num==1)
        {
            // The points bar shows the fraction still needed: maxPoint 10 and nowPoint 3 give 0.7,
            // which falls to 0 at the win.
            playerOnePoint.value = ((maxPoint-nowPoint)*1f )/ (maxPoint*1f) ;
        }else
            playerTwoPoint.value = ((maxPoint - nowPoint) * 1f) / (maxPoint * 1f); ;
    }
}
