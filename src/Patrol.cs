/*
 * Walks a NavMesh agent through randomly chosen points and requests the next point when it is
 * within half a unit. A Sneeze-tagged trigger plays a reaction sound, raises Player._score and
 * destroys the bully. Touching the player plays the punch animation and sound, and the punching
 * flag keeps Update from replacing the punch with the run animation for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Patrol : MonoBehaviour
{
    public Transform[] points;
    private int destPoint = 0;
    private NavMeshAgent agent;
    private bool punching = false;

    public AudioClip bullyReactionSound;
    public AudioClip bullyPunchSound;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // With braking off the agent keeps its speed up to each point, so the 0.5 check in Update
        // hands it a new destination before it slows.
        agent.autoBraking = false;
        GotoNextPoint();
    }

    void GotoNextPoint()
    {
        if (points.Length == 0)
            return;

        agent.destination = points[destPoint].position;

        int _prevIndex = destPoint;
        // Range(0, Length-1) gives 0 to Length-2, so the last point comes only from the repeat
        // step; with 4 points, a previous index of 2 and a roll of 2 give 3.
        destPoint = Random.Range(0, points.Length - 1);
        if (_prevIndex == destPoint)
        {
            destPoint = (_prevIndex + 1) % points.Length;
        }


    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (other.CompareTag("Sneeze"))
        {
            this.gameObject.GetComponent<AudioSource>().clip = bullyReactionSound;
            this.gameObject.GetComponent<AudioSource>().Play();
            Player._score++;
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player");
            punching = true;
            GetComponentInParent<Transform>().LookAt(collision.gameObject.GetComponent<Transform>());
            GetComponentInChildren<Animator>().Play("punch");
            this.gameObject.GetComponent<AudioSource>().clip = bullyPunchSound;
            this.gameObject.GetComponent<AudioSource>().Play();
            StartCoroutine(punchTime());
        }
    }

    IEnumerator punchTime()
    {
        yield return new WaitForSeconds(1f);
        punching = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
            GotoNextPoint();

        if(punching == false)
            GetComponentInChildren<Animator>().Play("cycle_run");
    }
}
