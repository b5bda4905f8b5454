using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public float MaxSteering;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float InputX = Input.GetAxis("Horizontal");
        // Axis input from -1 to 1 becomes a roll from +MaxSteering to -MaxSteering; yaw is reset
        // to zero every frame.
        transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, 0, -InputX * MaxSteering);
    }
}
