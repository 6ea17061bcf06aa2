/*
 * At start, switches on the projector with roughly probability-percent chance.
 */
using UnityEngine;


public class ActiveMark : MonoBehaviour
{
	public int				probability;
	public GameObject		projector;


	void Start()
	{
		if(projector == null) return;
		if(Random.Range(0f , 100f) >= probability) return;

		projector.SetActive(true);
	}
}
