using UnityEngine;

public class MoveRight : MonoBehaviour
{
    public float rightSpeed;
    public float rotateSpeed = 20.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along world +x while spinning about its own y axis.
        transform.Translate(new Vector3(1, 0, 0) * Time.deltaTime * rightSpeed, Space.World);
        transform.Rotate(0, rotateSpeed * Time.deltaTime, 0, Space.Self);
    }
}
