using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    public Image timerWheel;
    public Text timerText;
    public float totalTime = 60f;
    public float timeLeft = 60;
    // Start is called before the first frame update
    void Start()
    {
        timerWheel.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Shown value is 60 plus the truncated remainder, so with timeLeft 60 the display starts
        // at 120 and falls to 0.
        timerText.text = (60 + (int)timeLeft).ToString();

        timerWheel.fillAmount -= (1 / totalTime) * Time.deltaTime;

        // The scene changes when timeLeft reaches -60, 120 seconds after a start of 60; build
        // index 2.
        if (timeLeft <= -60f)
        {
            SceneManager.LoadScene(2);
        }
    }
}
