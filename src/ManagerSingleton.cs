/*
 * Lives across scenes and remembers whether the player came back to the main menu from the game.
 */
using UnityEngine;

public class ManagerSingleton : MonoBehaviour
{
    public static ManagerSingleton Instance { get; private set; }

    public bool IsBackFromGame;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
