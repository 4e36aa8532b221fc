using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Tracks local players joined through PlayerInputManager. Each player object is parented under
/// this object.
/// </summary>
public class LobbyManager : MonoBehaviour
{
    public static LobbyManager Instance;
    [SerializeField] private List<PlayerInput> players = new List<PlayerInput>();
    public List<PlayerInput> Players => players;

    public static System.Action<PlayerInput> NewPlayerJoined;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    #region Player Joining

    void OnPlayerJoined (UnityEngine.InputSystem.PlayerInput pInput)
    {
        pInput.transform.SetParent(transform);
        // IDs are 1-based, one above the highest ID still joined, so the first join is ID 1,
        // "Player 1", and a join after a leave takes no ID that is in use.
        int playerID = players.Count == 0 ? 1 : players.Max(p => p.playerID) + 1;

        string playerName = "Player " + playerID;
        pInput.gameObject.name = playerName;

        var playerInput = pInput.GetComponent<PlayerInput>();
        playerInput.playerName = playerName;
        playerInput.playerID = playerID;

        players.Add(playerInput);
        NewPlayerJoined?.Invoke(playerInput);
    }

    #endregion

    public void Join()
    {
        PlayerInputManager.instance.JoinPlayer();
    }

    /// <summary>
    /// Needs at least one player. It removes the first listed player and destroys the first child,
    /// assuming both refer to the same object.
    /// </summary>
    public void Leave()
    {
        players.Remove(players[0]);
        Destroy(transform.GetChild(0).gameObject);
    }
}
