using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClipPreview : MonoBehaviour
{
    // Shows the clip, oldest first, one Image child a slot; the slots past the clip's end are hidden
    public void Draw(List<Projectile> clip)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Image slot = transform.GetChild(i).GetComponent<Image>();
            slot.enabled = i < clip.Count;
            slot.sprite = slot.enabled ? clip[i].Icon : null;
        }
    }
}
