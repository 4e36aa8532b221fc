/*
 * Activates the assigned GameObject once on Start, ignoring an unset reference.
 */
using UnityEngine;

public class TurnOnAtStart : MonoBehaviour
{
	public GameObject ToTurnOn;

	void Start()
	{
		if (ToTurnOn != null)
			ToTurnOn.SetActive(true);
	}
}
