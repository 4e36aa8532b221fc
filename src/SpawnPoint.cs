/*
 * Marks a spawn location for one enemy type and reports it free when no Enemy-layer collider lies
 * within two units of it.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	Color[]  colors = {Color.white, Color.blue, Color.red, Color.yellow, Color.green };
	public EnemyData.EnemyType enemyType;
	Collider[] collisions = new Collider[5];

	public bool IsAvailable()
    {
        int enemyCount = Physics.OverlapSphereNonAlloc(transform.position, 2, collisions, LayerMask.GetMask("Enemy"));
        if (enemyCount > 0)
        {
            return false;
        }
        return true;
    }

    void OnDrawGizmos()   
    {
		// The enum's integer value picks the colour, so values 0 to 4 map to the five entries.
		Gizmos.color = colors[(int)enemyType];
        Gizmos.DrawWireSphere(transform.position, 1);
    }
}
