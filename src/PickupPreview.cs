using UnityEngine;
using UnityEngine.UI;

public class PickupPreview : MonoBehaviour
{
    // Shows what the box under the aim gives: its icon on the first child, its name on the second
    public void Draw(Projectile projectile)
    {
        transform.GetChild(0).GetComponent<Image>().sprite = projectile.Icon;
        transform.GetChild(1).GetComponent<Text>().text = projectile.DisplayName;
    }
}
