/*
 * Spawns meteor trails forever from a coroutine. After a random wait it places a MeteorBody prefab
 * on a circle of radiantRadius in this transform's xy plane. Its velocity points along that same
 * longitude, tilted from +z by an angle fixed from domeRadius and the emitter's distance, so
 * meteors fan out from the center. Update switches a timed special mode that uses the special
 * interval range.
 */
using UnityEngine;
using System.Collections;

public class Meteor : MonoBehaviour
{
    public GameObject meteorPrefab;
    
    [Range(0.01f, 120f)]
    public float intervalMin = 1f;
    
    [Range(0.01f, 120f)]
    public float intervalMax = 2f;
    
    [Range(0.01f, 10f)]
    public float lifeMin = 1f;

    [Range(0.01f, 10f)]
    public float lifeMax = 3f;

    [Range(0.01f, 10f)]
    public float speedMin = 1f;

    [Range(0.01f, 10f)]
    public float speedMax = 1.4f;

    [Range(0.01f, 1f)]
    public float widthMin = 0.316f;

    [Range(0.01f, 1f)]
    public float widthMax = 0.447f;

    public bool isSpecial;
    public float specialTime;
    public float specialDrawInterval;

    [Range(0.01f, 120f)]
    public float specialIntervalMin = 1f;

    [Range(0.01f, 120f)]
    public float specialIntervalMax = 2f;

    [Range(0.01f, 100f)]
    public float specialProbably = 2f;

    [Range(0.01f, 100f)]
    public float specialDuration = 2f;

    public float domeRadius = 20f;
    public float radiantRadius = 10f;

    // Use this for initialization
    IEnumerator Start()
    {
        // Tilt from the z axis toward the dome edge: domeRadius 20 and z of 40 give asin(0.5), 30
        // degrees; |z| must be at least domeRadius, else Asin yields NaN.
        var latitude = Mathf.Asin(domeRadius / Mathf.Abs(transform.localPosition.z));
        while (true)
        {
            // An invalid normal range ends spawning for good; the special range is not checked
            // here.
            if (intervalMin <= 0f || intervalMax <= 0f || intervalMin > intervalMax)
            {
                yield break;
            }

            float interval;
            if (isSpecial)
            {
                interval = Random.Range(specialIntervalMin, specialIntervalMax);
            }
            else
            {
                interval = Random.Range(intervalMin, intervalMax);
            }
            yield return new WaitForSeconds(interval);
     
            var meteor = Instantiate<GameObject>(meteorPrefab);
            meteor.transform.parent = transform;
            meteor.transform.localEulerAngles = Vector3.zero;
            var body = meteor.GetComponent<MeteorBody>();
            var tr = meteor.GetComponent<TrailRenderer>();

            body.life = Random.Range(lifeMin, lifeMax);
            var width = Random.Range(widthMin, widthMax);
            // Squaring maps the default 0.316 to 0.447 range to about 0.1 to 0.2; the trail tapers
            // to half that.
            width *= width;
            tr.startWidth = width;
            tr.endWidth = width / 2f;

            var longitude = Random.Range(0f, Mathf.PI * 2f);
            var speed = Random.Range(speedMin, speedMax);
            var sx = speed * Mathf.Sin(latitude) * Mathf.Sin(longitude);
            var sy = speed * Mathf.Sin(latitude) * Mathf.Cos(longitude);
            var sz = speed * Mathf.Cos(latitude);
            // MeteorBody adds this vector to the local position every frame, so speed is a
            // distance per frame, not per second.
            body.speed = new Vector3(sx, sy, sz);

            var px = radiantRadius * Mathf.Sin(longitude);
            var py = radiantRadius * Mathf.Cos(longitude);
            meteor.transform.localPosition = new Vector3(px, py, 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpecial)
        {
            specialTime -= Time.deltaTime;
            if (specialTime < 0f)
            {
                isSpecial = false;
            }
        }
        else
        {
            specialDrawInterval += Time.deltaTime;
            if (specialDrawInterval < 60f)
            {
                return;
            }
            specialDrawInterval = 0f;

            // Rolled once per 60 seconds outside special mode: specialProbably 2 gives a 2 percent
            // chance each minute to start specialDuration seconds of special timing.
            if (specialProbably > Random.Range(0f, 100f))
            {
                isSpecial = true;
                specialTime = specialDuration;
            }
        }
    }
}
