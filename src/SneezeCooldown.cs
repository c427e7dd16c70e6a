/*
 * Shows a sneeze cooldown. Pressing Jump or Fire1 while ready empties the fill image, which then
 * refills over waitTime seconds before the status returns to ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class SneezeCooldown : MonoBehaviour
{
    public Image cooldown;

    public float waitTime = 3f;
    public bool coolingDown;

    public Text status;

    void Start()
    {
        cooldown.fillAmount = 1;
        coolingDown = false;
        status.text = "Sneeze Ready";
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Fire1"))
        {
            if (!coolingDown)
            {
                cooldown.fillAmount = 0;
                coolingDown = true;
                status.text = "Wait!";
            }
        }

        if (coolingDown)
        {
            if(cooldown.fillAmount >= 1)
            {
                coolingDown = false;
                status.text = "Sneeze Ready";
            }
            else
            {
                // The fill rises by 1/waitTime per second, so with waitTime 3 it goes from 0 to 1
                // in about 3 s. Presses made during the refill are ignored.
                cooldown.fillAmount += (1 / waitTime) * Time.deltaTime;
                status.text = "Wait!";
            }
           
        }   
    }
}
