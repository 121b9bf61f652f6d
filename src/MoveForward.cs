using UnityEngine;

public class MoveForward : MonoBehaviour
{
    public float moveSpeed = 20;
    public Vector3 prefabDir = new Vector3(0, 0, 1);
    public float rotateSpeed = 100.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along prefabDir in world space at moveSpeed units per second; a speed of 0 holds
        // the object still.
        transform.Translate(prefabDir * Time.deltaTime * moveSpeed, Space.World);
        // Only enemies and collectibles spin as they travel.
        if (gameObject.CompareTag("Enemy") || gameObject.CompareTag("Collectible"))
        {
            transform.Rotate(0, rotateSpeed * Time.deltaTime, 0, Space.Self);
        }
    }
}
