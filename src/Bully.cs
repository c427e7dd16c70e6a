/*
 * Moves a NavMesh agent between target transforms and chases the player while the player stays
 * inside its trigger. Update picks a new random target once the agent has arrived and WaitAtTarget
 * has set bullyAtTarget. OnTriggerStay raycasts toward the player to choose between the player's
 * live position and the last stored one. OnTriggerExit sends the agent back to the stored patrol
 * destination.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Bully : MonoBehaviour
{
    public Transform[] bullyTargets;
    public GameObject player;
    public float bullyWaitTime = 2f;


    private NavMeshAgent agent;
    private Vector3 destination = new Vector3(0, 0, -1f); 
    private int index = 0;
    private bool bullyAtTarget = false;
    private bool waitingAtTarget = false;
    private bool _playerFound = false;
    private Vector3 _lastKnown;
    /// <summary>
    /// Layer mask for the line-of-sight raycast in OnTriggerStay.
    /// </summary>
    private int mask = 127;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Debug.Log(index);
        destination = bullyTargets[index].position;
        agent.destination = destination;
        // Disables collision between the player's collider and this bully's own collider.
        Physics.IgnoreCollision(player.GetComponent<Collider>(), GetComponent<Collider>());
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Path Status" + agent.pathStatus);
        // The arrival test needs a finite distance, a complete path and exactly zero remaining
        // distance.
        if (agent.remainingDistance != Mathf.Infinity && agent.pathStatus == NavMeshPathStatus.PathComplete && agent.remainingDistance == 0)
        {
            // One wait per arrival; the flag clears when the next target is chosen.
            if (!waitingAtTarget)
            {
                waitingAtTarget = true;
                StartCoroutine(WaitAtTarget());
            }


            if (bullyAtTarget)
            {
                // Picks a random index and steps to the next one, wrapping, if it matches the
                // current target; with 3 targets and index 2, a roll of 2 becomes 0.
                int i = Random.Range(0, bullyTargets.Length);
                if (i != index)
                {
                    index = i;
                }
                else
                {
                    index = (i + 1) % bullyTargets.Length;
                }
                transform.LookAt(bullyTargets[index].transform);
                // Stored so OnTriggerExit can resume this target after a chase.
                destination = bullyTargets[index].position;
                agent.destination = destination;

                bullyAtTarget = false;
                waitingAtTarget = false;
            }
        }
        else
        {
            Debug.Log("Reaching" + index);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("In Collider");
            _playerFound = true;
            RaycastHit hitInfo;
            if (Physics.Raycast(transform.position, (player.transform.position - transform.position).normalized, out hitInfo, Mathf.Infinity, mask))
            {
                if (hitInfo.collider.gameObject == player)
                {
                    agent.destination = player.transform.position;
                    _lastKnown = player.transform.position;
                    Debug.Log("Bully Looking at Player");
                }
                else
                {
                    Debug.Log("Last Known" + _lastKnown);
                    agent.destination = _lastKnown;
                }

            }

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            agent.destination = destination;
        }
    }


    /// <summary>
    /// Sets the flag only after bullyWaitTime seconds, which holds the bully at the target before
    /// Update chooses the next one.
    /// </summary>
    IEnumerator WaitAtTarget()
    {
        yield return new WaitForSeconds(bullyWaitTime);
        bullyAtTarget = true;
    }

}
