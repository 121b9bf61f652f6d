using UnityEngine;

public class MoveVertical: MonoBehaviour
{
    // Start is called before the first frame update
    public float verticalSpeed = 10;
    public float indicator = 1;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local x; an indicator of -1 reverses the direction.
        transform.Translate(indicator * Vector3.right * Time.deltaTime * verticalSpeed);
    }
}
