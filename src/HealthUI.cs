/*
 * Copies the player's static health and score onto the bar and labels every frame, and once health
 * reaches zero sets the static lost flag and loads scene 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HealthUI : MonoBehaviour
{
    public static bool lost;
    public Image healthBar;
    public Text healthText;
    public Text infected;

    // Start is called before the first frame update
    void Start()
    {
        healthBar.fillAmount = 1f;
        healthText.text = "100%";
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("ahiya baka:" + Player._currentHealth);
        healthBar.fillAmount = Player._currentHealth /100f;
        healthText.text = (healthBar.fillAmount * 100f).ToString()+"%";
        // The label shows half the score using integer division, so a score of 5 shows 2.
        infected.text = (Player._score/2).ToString();

        if(Player._currentHealth <= 0)
        {
            lost = true;
            SceneManager.LoadScene(2);
        }
    }
}
