/*
 * Destroys any object tagged "Speech Box" that enters this object's 2D trigger.
 */
using UnityEngine;

public class DestroyOnContact : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Speech Box")
        {
            Destroy(other.gameObject);
        }
    }
}
