/*
 * Runs a countdown shared through static fields: each frame it shows remainingTime as mm:ss in the
 * first child's Text and lowers it at half real-time speed, while totalTime rises by the same
 * amount. Once it reaches zero, a game-over prefab spawns a single time, unless remainingTime is
 * exactly -100.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour
{
    public float startTimer;
    public GameObject GameOverPrefab;
    public static float remainingTime;
    public static float totalTime;
    private bool gameOverDisplayed;

    void Start()
    {
        remainingTime = startTimer;
        totalTime = remainingTime;
    }

    void Update()
    {
        if (remainingTime > 0)
        {
            transform.GetChild(0).GetComponent<Text>().text = DisplayTime(remainingTime);
            remainingTime -= Time.deltaTime / 2;
            totalTime += Time.deltaTime / 2;
        }
        else if (remainingTime != -100.0f)
        {
            // This is called every frame while time is up, and gameOverDisplayed keeps the prefab
            // to one copy.
            TimesUp();
        }
    }

    public void GainTime(float seconds)
    {
        remainingTime += seconds;
        totalTime += seconds;
    }

    public void LooseTime(float seconds)
    {
        remainingTime -= seconds;
        totalTime -= seconds;
    }

    private void TimesUp()
    {
        if (GameOverPrefab != null && !gameOverDisplayed)
        {
            Debug.Log("Time's Up!");
            gameOverDisplayed = true;

            Instantiate(GameOverPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        }
    }

    private string DisplayTime(float remaining)
    {
        // Calculate minutes and seconds
        int minutes = Mathf.FloorToInt(remaining / 60);
        // For 125.7, minutes is 2 and seconds is 5, shown as 02:05.
        int seconds = Mathf.FloorToInt(remaining - minutes * 60);

        // Create message in the form of “mm:ss”
        string message = string.Format("{0:00}:{1:00}", minutes, seconds);
        return message;
    }
}
