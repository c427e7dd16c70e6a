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
        // Whole seconds left, rounded up, so the display starts at 60 and shows 0 at the end.
        timerText.text = Mathf.CeilToInt(timeLeft).ToString();

        timerWheel.fillAmount -= (1 / totalTime) * Time.deltaTime;

        // The scene changes when timeLeft reaches 0, as the wheel empties; build index 2.
        if (timeLeft <= 0f)
        {
            SceneManager.LoadScene(2);
        }
    }
}
