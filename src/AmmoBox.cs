using UnityEngine;

public class AmmoBox : MonoBehaviour
{
    // The projectile prefab that this box hands out
    public Projectile Projectile;
}
