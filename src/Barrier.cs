using UnityEngine;

public class Barrier : MonoBehaviour
{
    private float speed;

    public void SetSpeed(float s)
    {
        speed = s;
    }

    void Update()
    {
        // Turns about y by its speed in degrees each frame.
        transform.Rotate(Vector3.up * speed);
    }
}
