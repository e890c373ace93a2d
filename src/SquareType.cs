/*
 * Serializable record that pairs a square ID and name with its prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class SquareType
{
	public int ID;
	public string Name;
	public GameObject Square;
}
