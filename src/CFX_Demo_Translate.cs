/*
 * Gives the object a random starting rotation, then moves it along its local axis at speed units
 * per second each frame.
 */
using UnityEngine;

public class CFX_Demo_Translate 
	: MonoBehaviour
{
	public bool gravity;
	private Vector3 dir;
	public float speed = 30.0f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	
	void Start() 
	{
		dir = new Vector3 (Random.Range (0.0f, 360), Random.Range (0.0f, 360), Random.Range (0.0f, 360));
		// Scale multiplies per component, so a zero in rotation keeps that angle at zero.
		dir.Scale (rotation);
		transform.localEulerAngles = dir;
	}
	
	void Update() 
	{
		transform.Translate (axis * speed * Time.deltaTime, Space.Self);
	}
}
