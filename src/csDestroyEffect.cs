using UnityEngine;

public class csDestroyEffect : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Pressing any one of x, z or c removes this effect object.
        if (Input.GetKeyDown("x") || Input.GetKeyDown("z") || Input.GetKeyDown("c"))
        {
            Destroy(this.gameObject);
        }
    }
}
