using UnityEngine;

public class Rotor : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // 1080 degrees per second, three turns a second, on the z axis.
        float speed = 1080 * Time.deltaTime;
        transform.Rotate(new Vector3(0, 0, speed));
    }
}
