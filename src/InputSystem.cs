using UnityEngine;

/// <summary>
/// Both players share one keyboard: player one moves with W A S D and attacks with E, player two
/// moves with the arrows and attacks with Keypad8.
/// </summary>
public class InputSystem : MonoBehaviour
{
    public static InputSystem instance;
    private void OnEnable()
    {
        instance = this;
    }

    public Vector2 getPlayerOne_Move_Normalize()
    {
        return readMove(KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D);
    }

    public Vector2 getPlayerTow_Move_Normalize()
    {
        return readMove(KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow);
    }

    public bool playerOne_Attack()
    {
        return Input.GetKeyDown(KeyCode.E);
    }

    public bool playerTwo_Attack()
    {
        return Input.GetKeyDown(KeyCode.Keypad8);
    }

    /// <summary>
    /// x is right and y is up; none held gives zero.
    /// </summary>
    Vector2 readMove(KeyCode up, KeyCode down, KeyCode left, KeyCode right)
    {
        Vector2 move = new Vector2(0, 0);
        if (Input.GetKey(up)) move.y += 1;
        if (Input.GetKey(down)) move.y -= 1;
        if (Input.GetKey(left)) move.x -= 1;
        if (Input.GetKey(right)) move.x += 1;
        return move.normalized;
    }
}
