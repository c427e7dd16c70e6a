/*
 * Drives a player through a CharacterController with gravity and runs a timed sneeze cycle as a
 * mode state machine. Update moves the character and, in GoingToSneeze, fills a meter that holding
 * Fire1 or Jump fills at a different rate. In the other timed modes Update starts one coroutine,
 * guarded by a flag, and that coroutine moves to the next mode after its wait. The cycle goes
 * FirstSneeze, GoingToSneeze, IsSneezing, JustSneezed, WaitingForSneeze and back to GoingToSneeze.
 * Two particle objects are spawned when a sneeze ends and destroyed a few seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class Player1 : MonoBehaviour
{
    public GameObject player1;

    public Text sneezeMeterText;

    private enum SneezeModes { FirstSneeze, GoingToSneeze, IsSneezing, JustSneezed, WaitingForSneeze }
    private SneezeModes currentMode;

    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;
    public float speedFactor = 2f;

    private float sneezeMeter;
    public float sneezeMeterLimit;
    public float sneezeMeterNaturalSpeed;
    public float sneezeMeterSpaceSpeed;
    public float sneezingTime = 2f;
    public float justSneezedTimer = 2f;
    public float minSneezeWaitTime = 5f;
    public float maxSneezeWaitTime = 10f;

    public GameObject particle1;
    public GameObject particle2;

    private Vector3 moveDirection = Vector3.zero;
    public float currentSpeed = 1f;
    private float playerSpeed;

    private float distance1;

    private GameObject particleEffect1;
    private GameObject particleEffect2;

    private float nextSneezeWaitTime;
    /// <summary>
    /// Each flag is set when its coroutine starts and cleared when it finishes, so Update starts
    /// one coroutine per visit to that mode instead of one per frame.
    /// </summary>
    private bool sneezing;
    private bool sneezed;
    private bool waiting;

    private Rigidbody rb;

    void Start()
    {
        currentMode = SneezeModes.FirstSneeze;
        StartCoroutine(FirstSneeze());
        // Baseline that currentSpeed returns to after a button press halves it.
        playerSpeed = currentSpeed;
        rb = GetComponent<Rigidbody>();
    }
    
    private void Move()
    {
        float hor = Input.GetAxis("Horizontal");
        float vert = Input.GetAxis("Vertical");
        
        
        transform.Translate(Vector3.forward * currentSpeed * Time.deltaTime * vert);
        transform.Rotate(Vector3.up * currentSpeed * hor * Time.deltaTime);
    }

    void Update()
    {
        TextUpdate();
        // The direction is rebuilt only on the ground, which also zeroes its vertical part. In the
        // air the last horizontal direction is kept, and gravity keeps adding downward speed each
        // frame.
        if (player1.GetComponent<CharacterController>().isGrounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= currentSpeed;
            
        }
        
        moveDirection.y -= gravity * Time.deltaTime;
        player1.GetComponent<CharacterController>().Move(moveDirection * Time.deltaTime);
        
        if (currentMode == SneezeModes.GoingToSneeze)
        {
            // Speed halves once per press and is restored to playerSpeed on a frame with neither
            // button held or when the held meter starts the sneeze.
            if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump"))
            {
                currentSpeed /= 2;
            }

            if (Input.GetButton("Fire1") || Input.GetButton("Jump"))
            {
                // The limit is checked before adding, so the sneeze starts on the frame after the
                // meter reaches it. This branch adds without clamping. With a limit of 10 and a
                // space speed of 5, for example, the sneeze starts after about 2 s of holding.
                if (sneezeMeter >= sneezeMeterLimit) { currentMode = SneezeModes.IsSneezing; sneezeMeter = 0; currentSpeed = playerSpeed; }
                else { sneezeMeter += (sneezeMeterSpaceSpeed * Time.deltaTime); }
            }
            else
            {
                currentSpeed = playerSpeed;

                if (sneezeMeter >= sneezeMeterLimit) { currentMode = SneezeModes.IsSneezing; sneezeMeter = 0; }
                else { sneezeMeter += (sneezeMeterNaturalSpeed * Time.deltaTime); sneezeMeter = Mathf.Clamp(sneezeMeter, 0, sneezeMeterLimit); }
            }
        }
        else if (currentMode == SneezeModes.IsSneezing && sneezing == false)
        {
            StartCoroutine(WaitForSneezeToFinish());
            sneezing = true;
        }
        else if (currentMode == SneezeModes.JustSneezed && sneezed == false)
        {
            StartCoroutine(WaitForJustSneezedToFinish());
            sneezed = true;
        }
        else if (currentMode == SneezeModes.WaitingForSneeze && waiting == false)
        {
            nextSneezeWaitTime = Random.Range(minSneezeWaitTime, maxSneezeWaitTime);
            StartCoroutine(WaitForNewSneeze(nextSneezeWaitTime));
            waiting = true;
        }
    }

    IEnumerator FirstSneeze()
    {
        // Integer Random.Range excludes the upper bound, so the first wait is a whole number from
        // 5 to 9 seconds. It does not use minSneezeWaitTime or maxSneezeWaitTime.
        yield return new WaitForSeconds(Random.Range(5, 10));
        currentMode = SneezeModes.GoingToSneeze;
    }

    IEnumerator WaitForSneezeToFinish()
    {
        yield return new WaitForSeconds(sneezingTime);
        currentMode = SneezeModes.JustSneezed;
        sneezing = false;
        // The references are kept so DeleteParticleEffects can destroy these objects later.
        particleEffect1 = Instantiate(particle1, this.transform.position, this.transform.rotation);
        particleEffect2 = Instantiate(particle2, this.transform.position, this.transform.rotation);
    }

    IEnumerator WaitForJustSneezedToFinish()
    {
        yield return new WaitForSeconds(justSneezedTimer);
        currentMode = SneezeModes.WaitingForSneeze;
        sneezed = false;
    }

    IEnumerator WaitForNewSneeze(float waitTime)
    {
        // This is scheduled when the waiting mode begins. With the default justSneezedTimer of 2,
        // the particles last about 5 s after they spawn.
        Invoke("DeleteParticleEffects", 3f);
        yield return new WaitForSeconds(waitTime);
        currentMode = SneezeModes.GoingToSneeze;
        waiting = false;
    }

    private void TextUpdate()
    {
        // F2 keeps two decimals, so 3.14159 shows as 3.14.
        sneezeMeterText.text = sneezeMeter.ToString("F2");
    }
    
    private void DeleteParticleEffects()
    {
        Destroy(particleEffect1.gameObject);
        Destroy(particleEffect2.gameObject);
    }
}
