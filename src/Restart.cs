/*
 * Shows an end-of-game message and plays a win or lose clip, chosen by the static HealthUI.lost
 * flag. The player then moves through the menu buttons with the vertical axis. Steps are
 * rate-limited by a 0.25 s coroutine, and the current button is selected every frame. RestartGame
 * loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    public GameObject[] MainMenu;
    private int Selected;
    public AudioClip winClip;
    public AudioClip loseClip;

    bool canInteract = true, MenuActive = true;

    public Text _score;

    void Start()
    {
        if (HealthUI.lost)
        {
            _score.text = "You ran out of health. \nYou infected " + Player._score.ToString() + " bullies!";
            GetComponent<AudioSource>().clip = loseClip;
            GetComponent<AudioSource>().Play();

        }
        else{
            _score.text = "You showed them who's the boss. \nYou infected " + Player._score.ToString() + " bullies!";
            GetComponent<AudioSource>().clip = winClip;
            GetComponent<AudioSource>().Play();

        }
        
    }

    void Update()
    {
        float v = Input.GetAxis("Vertical");
        if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump"))
        {
            // Each press sets one RestartGame listener on the selected button; the button's own
            // click then loads the scene.
            MainMenu[Selected].GetComponent<Button>().onClick.RemoveListener(RestartGame);
            MainMenu[Selected].GetComponent<Button>().onClick.AddListener(RestartGame);
        }

        if (MenuActive)
        {
            // canInteract blocks new steps until MenuChange finishes its wait, so holding the axis
            // moves at most one button per 0.25 s.
            if (v != 0 && canInteract == true)
            {
                canInteract = false;
                StartCoroutine(MenuChange(v));
            }

            MainMenu[Selected].GetComponent<Button>().Select();
        }
    }

    IEnumerator MenuChange(float input)
    {
        // Negative input moves down the array and positive input moves up it. Selected stays
        // between 0 and MainMenu.Length - 1, and input that would go past either end is ignored.
        if (input < 0 && Selected < MainMenu.Length - 1)
        {
            Selected++;
            Debug.Log("Down");
        }
        else if (input > 0 && Selected > 0)
        {
            Selected--;
        }
        yield return new WaitForSeconds(0.25f);
        canInteract = true;
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(1);
    }
}
