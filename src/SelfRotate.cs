/*
 * Spins its object about its local up axis at 100 degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.up * -100 * Time.deltaTime);
    }
}
