/*
 * Tracks both players' kill points and reports each change to UIChange. When a player reaches
 * winPoints, it ends the match by showing the win message with that player's sprite and pausing
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsManager : MonoBehaviour
{
    int playerOnePoints = 0, playerTwoPoints = 0;
    [SerializeField]
    int winPoints;
    public static PointsManager instance;
    [SerializeField]
    Canvas canvas;
    [SerializeField]
    GameObject winMessage;
    [SerializeField]
    Image winImage;
    [SerializeField]
    Sprite rabbit, penguin;
    private void OnEnable()
    {
        instance = this;
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// num 1 credits player one and any other value credits player two. For example, with winPoints
    /// 10, a total of 10 or more wins.
    /// </summary>
    public void givePlayerPoints(int points,int num)
    {
        if(num ==1)
        {
            playerOnePoints += points;
            UIChange.instance.playerPointChange(1, playerOnePoints, winPoints);
            if (playerOnePoints >= winPoints) playerWinTheGame(1); 
        }
        else
        {
            playerTwoPoints += points;
            UIChange.instance.playerPointChange(2, playerTwoPoints, winPoints);
            if (playerTwoPoints >= winPoints) playerWinTheGame(2);

        }
    }
    public void playerWinTheGame( int num)
    {
        if(num == 1)
        {
            winMessage.SetActive(true );
            Time.timeScale = 0;
            // A win by player one shows the penguin sprite; a win by player two shows the rabbit.
            winImage. sprite = penguin;
        }
        else
        {
            winMessage.SetActive(true);
            Time.timeScale = 0;
            winImage.sprite = rabbit;
        }
    }
}
