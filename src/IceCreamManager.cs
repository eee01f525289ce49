/*
 * Bobs the object vertically by adding sin(speed × elapsed time) to its y every frame, skipping
 * frames with no elapsed time.
 */
using UnityEngine;

[System.Serializable]
public class IceCreamManager : MonoBehaviour
{
    public float speed;
    public int team = 1;
    private float timme;
    public void Update()
    {
    	if(Time.deltaTime<=0)
    		return;
    	timme = timme + Time.deltaTime;
    	transform.position = transform.position + Mathf.Sin(speed * timme) * Vector3.up;
    }	
}
