/*
 * Links this object to the BaseEntity assigned in the inspector.
 */
using UnityEngine;

public class Limb : MonoBehaviour
{
    public BaseEntity attachedEntity;
}
