using UnityEngine;
using UnityEngine.UI;

public class OrbitalRevolution : MonoBehaviour {

    public Transform aroundPoint;
    public float r_speed;
	// Use this for initialization
	void Start () {
        // SetData may have run first: only what it left unset is filled in here.
        if (aroundPoint == null)
        {
            aroundPoint = transform.parent;
        }
        if (r_speed != 0)
        {
            return;
        }
        // Picks a random direction. Speed is in degrees per frame, so the orbit's angular speed
        // follows the frame rate.
        if (Random.Range(0, 100) > 50)
        {
            r_speed = Random.Range(1f, 1.6f);
        }
        else
        {
            r_speed = Random.Range(-1.6f, -1.0f);
        }
       
    }

    /// <summary>
    /// A zero or null argument keeps the current value. A nonzero distance is always placed on the
    /// negative local z axis.
    /// </summary>
    public void SetData(Transform point = null,float RotateSpeed = 0,float distance =0)
    {
        if (distance !=0 )
        {
            distance = distance > 0 ? -distance : distance;
            transform.localPosition = new Vector3(0, 0, distance);
        }
        if (RotateSpeed != 0)
        {
            r_speed = RotateSpeed;
        }
        if (point != null)
        {
            aroundPoint = point;
        }
       
    }
	
	// Update is called once per frame
	void Update () {
        transform.RotateAround(aroundPoint.transform.position, Vector3.up, r_speed);
    }
}
