/*
 * Keeps the attached GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

public class DontDestroyGameObject : MonoBehaviour
{

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

     void Start ()
    {
        
    }
    
    
     void Update ()
    {
        
    }
}
