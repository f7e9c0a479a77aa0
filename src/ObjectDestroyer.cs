/*
 * Destroys its own game object delay seconds after Start.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    public float delay = 1;

    void Start()
    {
        Destroy(this.gameObject, delay);
    }
}
