/*
 * Declares a choice counter, a map-load flag and an int-to-int choice map. Its three methods have
 * empty bodies and reference no other class.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PlayerChoose : MonoBehaviour
{
    int chooseProgress = 0;
    bool canLoadMap = false;
    Dictionary<int, int> playerChoose;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void LoadMap()
    {
        
    }

    void SavePlayerChoose()
    {

    }
}
