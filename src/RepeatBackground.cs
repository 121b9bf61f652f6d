/*
 * Once the object moves more than repeatWidth past its starting z, it jumps back to its start
 * position.
 */
using UnityEngine;

public class RepeatBackground : MonoBehaviour
{
    private Vector3 startPos;
    public float repeatWidth;
    void Start()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.z > startPos.z + repeatWidth)
        {
            transform.position = startPos;
        }
    }
}
