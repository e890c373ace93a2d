using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void OnEnable()
	{
		// Includes this object's own system; emission stays off until one frame has passed.
		systems = this.GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem ps in systems)
			ps.enableEmission = false;
		
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		//Wait one frame because of a Unity Bug and Shuriken Thread Issues
		yield return null;
		
		foreach (ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
