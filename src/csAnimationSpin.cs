/*
 * Looks up the Animation component and calls Play on it every frame.
 */
using UnityEngine;

public class csAnimationSpin : MonoBehaviour
{
    private Animation an;

    void Update()
    {
        an = this.gameObject.GetComponent<Animation>();
        an.Play();
    }
}
