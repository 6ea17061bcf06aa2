using UnityEngine;

public class MeteorBody : MonoBehaviour
{
    public Vector3 speed;
    public float life = 0.5f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves by speed each frame, not scaled by deltaTime, so pace depends on frame rate.
        transform.localPosition += speed;

        life -= Time.deltaTime;
        if (life < 0f)
        {
            Destroy(gameObject);
        }
    }
}
