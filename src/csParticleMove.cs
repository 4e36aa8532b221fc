using UnityEngine;

public class csParticleMove : MonoBehaviour
{
    public float speed = 0.1f;

    // Update is called once per frame
    void Update()
    {
        // Speed is per frame, not per second: 0.1 at 60 fps moves 6 units a second.
        transform.Translate(Vector3.back * speed);
    }
}
