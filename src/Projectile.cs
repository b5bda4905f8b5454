using UnityEngine;

public class Projectile : MonoBehaviour {

    public string DisplayName = "Default Name";
    /// <summary>
    /// Seconds before the projectile destroys itself; zero or less removes it on its first Update.
    /// </summary>
    public float TimeToLive = 10;
    public Sprite Icon;
    // when false, gravity stays off until the projectile collides
    public bool gravityBeforeCollision;

    private bool Delivered = false;
    public bool IsDelivered() {
        return Delivered;
    }
    public void SetDelivered(bool b) {
        Delivered = b;
    }

    // Use this for initialization
    void Start() {
        // stop projectiles from falling down if they should be affected by gravity after collision only
        if (!gravityBeforeCollision) {
            GetComponent<Rigidbody>().useGravity = false;
        } else {
            GetComponent<Rigidbody>().useGravity = true;
        }
    }

    // Update is called once per frame
    void Update() {
        // Runs whether or not the parcel was delivered, so every projectile is eventually removed.
        TimeToLive -= Time.deltaTime;
        if (TimeToLive < 0) {
            Destroy(gameObject);
        }
    }

    // reactivate gravity once the projectile collides
    void OnCollisionEnter(Collision collision) {
        GetComponent<Rigidbody>().useGravity = true;
    }
}
