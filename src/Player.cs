/*
 * Moves the player each physics step by setting Rigidbody velocity from the horizontal and
 * vertical axes, turns it to face the movement, and switches between run, idle and sneeze
 * animations. Holding Fire1 or Jump while the meter is full (3) starts a sneeze: the meter drops
 * to 0, two particle prefabs spawn, and sneezeWaitTime refills the meter and destroys them after
 * sneezeTimer seconds. Health and score are static, so HealthUI and Patrol read and change them
 * without a reference, and Awake resets them on each load. Collisions with a bully cost 10 health,
 * at most once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public float jumpSpeed = 8f;
    public float gravity = 20f;
    public float speedFactor = 2f;
    public float sneezingTime = 2f;
    public float justSneezedTimer = 2f;
    public float minSneezeWaitTime = 5f;
    public float maxSneezeWaitTime = 10f;
    public GameObject player1;
    public Text sneezeMeterText;

    public float currentSpeed = 4f;
    private float sneezeMeter = 3f;
    public float sneezeMeterLimit;
    private float sneezeTimer = 3f;
    public float sneezeMeterNaturalSpeed;
    public float sneezeMeterSpaceSpeed;
    public GameObject particle1;
    public GameObject particle2;
    public AudioSource playerAudioSource;
    public AudioClip sneezeSound;
    public AudioClip splatterSound;

    private Vector3 moveDirection = Vector3.zero;
    private float playerSpeed;
    private float distance1;
    private GameObject particleEffect1, particleEffect2;
    private float nextSneezeWaitTime;
    private bool sneezing = false;
    private bool sneezed = false;
    private bool waiting = false;
    Rigidbody rb;
    private bool sneezingAnim = false;

    public const int _maxHealth = 100;
    /// <summary>
    /// Static, so it outlives scene reloads, which is why Awake resets it to the maximum.
    /// </summary>
    public static int _currentHealth = _maxHealth;

    private float lastTimeUpdated;

    public static int _score;

    enum SneezeModes
    {
        FirstSneeze,
        GoingToSneeze,
        IsSneezing,
        JustSneezed,
        WaitingForSneeze,
    }
    private SneezeModes currentMode;

    private void Awake()
    {
        _currentHealth = _maxHealth;
        _score = 0;
        HealthUI.lost = false;
    }

    private void Start()
    {
        currentMode = SneezeModes.FirstSneeze;
        playerSpeed = currentSpeed;
        
        rb = GetComponent<Rigidbody>();
        lastTimeUpdated = Time.time;
    }

    void Update()
    {
        TextUpdate();
        moveDirection.y -= gravity * Time.deltaTime;


        if (Input.GetButton("Fire1") || Input.GetButton("Jump"))
        {
            // An exact comparison works here because the meter is only ever set to the literals 0
            // and 3.
            if (sneezeMeter == 3f)
            {
                sneezingAnim = true;
                StartCoroutine(PlaySneezeAnimation());

                sneezeMeter = 0f;
                StartCoroutine(sneezeWaitTime());

                // Spawned at a fixed y of 0.366 rather than at the player's own height.
                particleEffect1 = Instantiate(particle1, new Vector3(transform.position.x, 0.366f, transform.position.z), transform.rotation);
                particleEffect2 = Instantiate(particle2, new Vector3(transform.position.x, 0.366f, transform.position.z), transform.rotation);
            }
        }
    }

    public void TakeDamage(int amount)
    {
        _currentHealth -= amount;
        Debug.Log(_currentHealth);
        if (_currentHealth <= 0)
        {
            // Clamped so that the health bar and the damage guard never see negative health.
            _currentHealth = 0;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Bully"))
        {
            // Allows one hit per second; lastTimeUpdated starts at Start's time, so a collision in
            // the first second after Start does no damage.
            if (Mathf.Abs(lastTimeUpdated - Time.time) > 1f)
            {
                lastTimeUpdated = Time.time;
                if (_currentHealth <= _maxHealth && _currentHealth >= 0)
                {
                    TakeDamage(10);
                }
            }
        }
    }


    IEnumerator sneezeWaitTime()
    {
        yield return new WaitForSeconds(sneezeTimer);
        sneezingAnim = false;
        Destroy(particleEffect1);
        Destroy(particleEffect2);
        sneezeMeter = 3f;

    }
    private void FixedUpdate()
    {

        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        Vector3 movement = new Vector3(x, 0f, z);


        // Input is not normalized, so a keyboard diagonal of (1, 0, 1) moves at about 1.41 times
        // currentSpeed.
        GetComponent<Rigidbody>().velocity = movement * currentSpeed;

        if (movement != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(movement);
            GetComponentInChildren<Animator>().Play("cycle_run");

        }
        else if (sneezingAnim == false)
        {
            GetComponentInChildren<Animator>().Play("idle");
        }
    }

    /// <summary>
    /// Plays the sneeze clip and sound, then clears sneezingAnim after two seconds so FixedUpdate
    /// can return to idle.
    /// </summary>
    IEnumerator PlaySneezeAnimation()
    {
        GetComponentInChildren<Animator>().Play("sneeze");
        playerAudioSource.clip = sneezeSound;
        playerAudioSource.Play();
        yield return new WaitForSeconds(2f);
        sneezingAnim = false;
    }

    IEnumerator FirstSneeze()
    {
        // Uses the int overload, so the wait is a whole number of seconds from 5 to 9.
        yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));
        currentMode = SneezeModes.GoingToSneeze;
    }

    IEnumerator WaitForSneezeToFinish()
    {
        yield return new WaitForSeconds(sneezingTime);
        currentMode = SneezeModes.JustSneezed;
        sneezing = false;
        particleEffect1 = Instantiate(particle1, transform.position, transform.rotation);
        particleEffect2 = Instantiate(particle2, transform.position, transform.rotation);
        playerAudioSource.clip = splatterSound;
        playerAudioSource.Play();
    }

    IEnumerator WaitForJustSneezedToFinish()
    {
        yield return new WaitForSeconds(justSneezedTimer);
        currentMode = SneezeModes.WaitingForSneeze;
        sneezed = false;
    }

    IEnumerator WaitForNewSneeze(float waitTime)
    {
        // Schedules DeleteParticleEffects three seconds from now, whatever waitTime is.
        Invoke("DeleteParticleEffects", 3f);
        yield return new WaitForSeconds(waitTime);
        currentMode = SneezeModes.GoingToSneeze;
        waiting = false;
    }

    private void TextUpdate()
    {
        // Shown with two decimals, so a full meter reads 3.00.
        sneezeMeterText.text = sneezeMeter.ToString("F2");
    }
    private void DeleteParticleEffects()
    {
        Destroy(particleEffect1.gameObject);
        Destroy(particleEffect2.gameObject);
    }
}
