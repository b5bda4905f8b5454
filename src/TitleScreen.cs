/*
 * Loads the gameplay scene once Space and the left mouse button have each marked a player ready,
 * relabelling that player's child Text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TitleScreen : MonoBehaviour
{
    public bool P1Ready;
    public bool P2Ready;
    int count =  0;
    float timer;
    bool done;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Checked before reading input, so the load comes a frame after both flags are set; done
        // blocks repeat loads.
        if (P1Ready && P2Ready && !done)
        {
            done = true;
            SceneManager.LoadScene("Gameplay+Level-Robin");
        }
        if (Input.GetKey(KeyCode.Space))
        {
            P1Ready = true;
            transform.GetChild(0).GetComponent<Text>().text = "Player 1 Ready";
        }
        if (Input.GetMouseButton(0))
        {
            P2Ready = true;
            transform.GetChild(1).GetComponent<Text>().text = "Player 2 Ready";
        }
    }
}
