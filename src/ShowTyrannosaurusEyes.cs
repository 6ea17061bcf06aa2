/*
 * Hides the eyes after the menu; otherwise Range(0,100) yields 0..99, so probability 30 shows them
 * 30% of the time.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ShowTyrannosaurusEyes : MonoBehaviour
{
    public int probability;
    public GameObject eyes;

	// Use this for initialization
	void Start ()
    {
        if (Formation.sharedInstance.isFromMenu)
        {
            eyes.SetActive(false);
            return;
        }

        if (Random.Range(0, 100) < probability) eyes.SetActive(true);			
	}
}
