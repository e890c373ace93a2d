/*
 * At Start, re-parents this object directly under the Canvas found on it or its ancestors, keeping
 * its world position.
 */
using UnityEngine;

public class DeatechParent : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.GetComponent<Transform>().SetParent(this.GetComponentInParent<Canvas>().GetComponent<Transform>());
	}
}
