/*
 * Keeps an ordered clip of projectile prefabs and launches them from a spawn point. Each frame,
 * the L and P keys append a letter or package prefab, and a raycast along the spawn point's
 * forward axis checks for an object tagged AmmoBox. When one is hit, its projectile is shown in
 * the pickup preview and the cursor is hidden. A Fire1 press then loads that projectile instead of
 * firing. Every change to the clip redraws the clip preview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Turret : MonoBehaviour
{
    public Projectile Letter;
    public Projectile Package;
    /// <summary>
    /// Index 0 is always fired first, so items leave in the order they were added.
    /// </summary>
    public List<Projectile> Clip;
    public Transform Spawnpoint;
    public float PowerLetter;
    public float PowerPackage;
    public ClipPreview ClipPreview;
    public PickupPreview PickupPreview;
    public Image Cursor;
    /// <summary>
    /// Set on Fire1 down and cleared on release, so holding the button acts only once.
    /// </summary>
    private Boolean Clicked;
    public int PackagesThrowsCount;
    public int LettersThrowsCount;
    public GameObject LetterSound;
    public GameObject PackageSound;
    void Start()
    {
        Clip = new List<Projectile>();
        Clicked = false;
    }

    void Update()
    {

        if (Input.GetKeyUp(KeyCode.L))
        {
            AddLetter();
        }
        if (Input.GetKeyUp(KeyCode.P))
        {
            AddPackage();
        }


        RaycastHit hit;
        AmmoBox ammoBox = null;
        Vector3 forward = Spawnpoint.transform.forward;

        if (Physics.Raycast(Spawnpoint.transform.position, forward, out hit) && hit.transform.gameObject.CompareTag("AmmoBox"))

        {
           
            // Without a pickup preview, ammoBox stays null, so a click fires even while aiming at
            // a box.
            if (this.PickupPreview != null)
            {
                ammoBox = hit.transform.GetComponent<AmmoBox>();
                this.PickupPreview.Draw(ammoBox.Projectile);
            }
            
        }
        Cursor.enabled = !ammoBox;
        if (!Clicked && Input.GetButtonDown("Fire1"))
        {
            Clicked = true;

            if (ammoBox)
            {
                Clip.Add(ammoBox.Projectile);
                UpdateClipPreview();
            }
            else
            { 
                Fire();
            }
        }
        if (Input.GetButtonUp("Fire1"))
        {
            Clicked = false;
        }



    }
    void AddPackage()
    {
        if (Package != null)
        {
            Clip.Add(Package);
            UpdateClipPreview();
        }
        else
        {
            Debug.LogError("Prefab : \"Package\" not found.");
        }
    }
    void AddLetter()
    {
        if (Letter != null)
        {
            Clip.Add(Letter);
            UpdateClipPreview();
        }
        else
        {
            Debug.LogError("Prefab : \"Letter\" not found.");
        }
    }
    void Fire()
    {
        if (Clip.Count > 0)
        {
            Debug.Log("Fire");
            // This is the prefab object, not a scene instance.
            GameObject current = Clip[0].gameObject;
            Vector3 forward = Spawnpoint.transform.forward;

            // Only the name "Colis" takes the package path; any other projectile counts as a
            // letter.
            if (current.GetComponent<Projectile>().DisplayName == "Colis")
            {
                PackagesThrowsCount++;
                forward *= PowerPackage;
                Instantiate(PackageSound, Spawnpoint.position, Spawnpoint.rotation);
            }
            else
            {
                LettersThrowsCount++;
                forward *= PowerLetter;
                Instantiate(LetterSound, Spawnpoint.position, Spawnpoint.rotation);
            }
            Clip.RemoveRange(0, 1);

            // The force is the unit forward vector times the power, so a PowerLetter of 500 gives
            // a force of magnitude 500.
            Rigidbody bullet = Instantiate(current.GetComponent<Rigidbody>(), Spawnpoint.position, Spawnpoint.rotation);
            bullet.GetComponent<Rigidbody>().AddForce(forward);
            UpdateClipPreview();
        }
        else
        {
            Debug.Log("No ammo");
        }

    }
    private void UpdateClipPreview()
    {
        if (this.ClipPreview != null)
        {
            this.ClipPreview.Draw(Clip);

        }
    }
}
