/*
 * Copies its object's world position into a static field every frame.
 */
using UnityEngine;

public class AngleManager : MonoBehaviour {

	public static Vector3 anglePosition;

	public int health;

	void Update () {
		anglePosition = transform.position;
	}
}
