/*
 * Serializable pair of a character GameObject and a quantity, editable in the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class Dancer
{
	public GameObject character;
	public int quantity;
}
