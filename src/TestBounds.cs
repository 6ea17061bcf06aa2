/*
 * Each frame reads the collider's world bounds and divides their size by the local scale on each
 * axis to get actualSize.
 */
using UnityEngine;

public class TestBounds : MonoBehaviour {

    public Bounds boundsA;
    public Bounds boundsB;

    public Vector3 actualCenter;
    public Vector3 actualSize;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        boundsA = GetComponent<Collider>().bounds;

        // Bounds 2 wide at a local x scale of 4 give 0.5.
        actualSize.x = boundsA.size.x / transform.localScale.x;
        actualSize.y = boundsA.size.y / transform.localScale.y;
        actualSize.z = boundsA.size.z / transform.localScale.z;
    }
}
