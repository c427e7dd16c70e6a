/*
 * Runs a main menu from keyboard or gamepad: the vertical axis moves a highlighted index through
 * the MainMenu buttons, and a Fire1 or Jump press attaches StartGame or QuitGame to the
 * highlighted button's onClick. StartGame shows the tutorial sprite and hides the buttons, and
 * half a second later a press loads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class LevelManager : MonoBehaviour
{
    public GameObject[] MainMenu;

    public Image image;
    public Sprite sprites;

    private int Selected = 0;
    private bool canInteract = true;
    private bool MenuActive = true;
    private bool tutorial = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
        float vertical = Input.GetAxis("Vertical");
        if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump"))
        {
            if (tutorial == false)
            {
                if (Selected == 0)
                {
                    MainMenu[Selected].GetComponent<Button>().onClick.RemoveListener(StartGame);
                    MainMenu[Selected].GetComponent<Button>().onClick.AddListener(StartGame);
                }
                else if (Selected == 1)
                {
                    MainMenu[Selected].GetComponent<Button>().onClick.RemoveListener(QuitGame);
                    MainMenu[Selected].GetComponent<Button>().onClick.AddListener(QuitGame);
                }
            }
        }
        // This check is separate from the one above, and tutorial turns true only half a second
        // after StartGame, so the press that starts the game cannot also skip the tutorial.
        if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump"))
        {
            if (tutorial == true)
            {
                SceneManager.LoadScene(1);
            }
        }


        if (MenuActive)
        {
            // canInteract stays false for 0.25 s inside MenuChange, so a held stick moves one
            // entry per quarter second instead of one per frame.
            if (vertical != 0 && canInteract)
            {
                canInteract = false;
                StartCoroutine(MenuChange(vertical));
            }
            // Selected again every frame so the highlighted button always matches Selected.
            MainMenu[Selected].GetComponent<Button>().Select();
        }
    }

    public void StartGame()
    {
        image.sprite = sprites;
        foreach (GameObject temp in MainMenu)
        {
            temp.SetActive(false);
        }
        StartCoroutine(WaitingForNextScene());
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    IEnumerator WaitingForNextScene()
    {
        yield return new WaitForSeconds(0.5f);
        tutorial = true;
    }

    IEnumerator MenuChange(float input)
    {
        // A negative axis value (down) moves to higher indices, and the bounds checks keep
        // Selected between 0 and MainMenu.Length-1.
        if (input < 0f && Selected < MainMenu.Length-1)
        {
            Selected = Selected + 1;
            Debug.Log("Down");
        }
        else if (input > 0f && Selected > 0)
        {
            Selected = Selected - 1;
        }

        yield return new WaitForSeconds(0.25f);
        canInteract = true;
    }
}
