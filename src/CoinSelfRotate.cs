/*
 * Spins the object about its local up axis at speed degrees per second.
 */
using UnityEngine;
using DG.Tweening;

public class CoinSelfRotate : MonoBehaviour
{
	public float speed = 200f;

	void Start()
	{
		// Overrides any value set in the inspector.
		speed = 200;
	}


	void Update () 
	{
		transform.Rotate(Vector3.up * speed * Time.deltaTime);
	}
}
