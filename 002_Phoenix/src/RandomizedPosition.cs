/*
 * Moves the target to a random local X and Z within the set ranges, with Y zero, on Awake.
 */
using UnityEngine;

public class RandomizedPosition : MonoBehaviour {

    public float minXRange, maxXRange;
    public float minZRange, maxZRange;
    public GameObject target;

    void Awake()
    {
        var xRand = Random.Range(minXRange, maxXRange);
        var zRand = Random.Range(minZRange, maxZRange);

        target.transform.localPosition = new Vector3(xRand, 0, zRand);
    }
}
