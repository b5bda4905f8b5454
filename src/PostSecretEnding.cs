using UnityEngine;

public class PostSecretEnding : MonoBehaviour
{
    public GameObject StrikePrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collider)
    {
        Instantiate(StrikePrefab);
        GameObject.Find("Postal Wars Music v.A").GetComponent<AudioSource>().enabled = false;
        // -100 is the value TimerScript checks for, so the countdown stops without spawning the
        // game-over prefab.
        TimerScript.remainingTime = -100.0f;
    }
}
