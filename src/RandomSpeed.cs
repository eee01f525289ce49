/*
 * Launches the rigidbody at exactly speedMagn in a random upward direction, tilted anywhere from
 * left to right.
 */
using UnityEngine;

[System.Serializable]
public class RandomSpeed : MonoBehaviour
{
    public float speedMagn;
	public void Start () {
		rigidbody.velocity = speedMagn * new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(0.5f, 1.0f), 0).normalized;
	}
}
