/*
 * Holds shared scene references and tuning values.
 */
using UnityEngine;

public class ReferenceManager : MonoBehaviour
{
    public static ReferenceManager Instance;

    internal PlayerCamera gameCamera;
    internal GameObject playerObject;

    private PlayerEntity _playerEntity;
    internal PlayerEntity playerEntity
    {
        get {
            // Unity's == null is also true for a destroyed object, so a replaced player is found
            // again; if there is none, every access searches again.
            if (_playerEntity == null)
            {
                _playerEntity = FindObjectOfType<PlayerEntity>();
            }
            return _playerEntity;
        }
    }

    public float enemyChargeRange = 8f;
    public float ragdollAliveTime = 20f;
    
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }
}
