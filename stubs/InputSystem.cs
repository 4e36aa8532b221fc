// Stand-in for Unity's Input System package: PlayerInputManager joins players from its prefab,
// PlayerInput marks a joined player, InputValue carries an action's value. The devices are the
// host's: it sends "On<Action>" messages with an InputValue to the player's object.
using UnityEngine;

namespace UnityEngine.InputSystem
{
    public class PlayerInputManager : MonoBehaviour
    {
        public static PlayerInputManager instance { get; private set; }

        public GameObject playerPrefab;

        void Awake()
        {
            instance = this;
        }

        /// <summary>Instantiates playerPrefab and sends OnPlayerJoined(its PlayerInput) to this object.</summary>
        public PlayerInput JoinPlayer()
        {
            PlayerInput player = Instantiate(playerPrefab).GetComponent<PlayerInput>();
            SendMessage("OnPlayerJoined", player);
            return player;
        }
    }

    public class PlayerInput : MonoBehaviour
    {
    }

    public class InputValue
    {
        readonly object value;

        public InputValue(object value) { this.value = value; }

        public T Get<T>() => value is T typed ? typed : default;

        public bool isPressed => value is float f ? f != 0 : value is bool b && b;
    }
}
