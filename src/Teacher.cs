/*
 * Moves a teacher back and forth along x. While the player stays inside its trigger, it raycasts
 * toward the player and logs when the player is the first thing hit.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Teacher : MonoBehaviour
{
    public Transform[] teacherTargets;
    public GameObject player;
    
    private NavMeshAgent agent;
    
    int mask = 127;

    int index;
    
    private bool dirRight = false;

    public Transform _pointA;
    public Transform _pointB;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // Keeps the player's and the teacher's colliders from physically blocking each other.
        Physics.IgnoreCollision(player.GetComponent<Collider>(), GetComponent<Collider>());
    }

    void Update()
    {
        // Translate works in local space, so the facing set below decides the world direction.
        // Rotation 0 walks toward -x and rotation 180 toward +x, which gives a patrol between x =
        // -3.5 and x = 2.
        transform.Translate(-Vector3.right * 1f * Time.deltaTime); 
        if(transform.position.x >= 2f)
        {
            transform.eulerAngles = new Vector3(0,0,0);
            GetComponent<Animator>().Play("cycle_walk_looking_LEFT");
        }
        if(transform.position.x <= -3.5f)
        {
            transform.eulerAngles = new Vector3(0,180,0);
            GetComponent<Animator>().Play("cycle_walk_looking_RIGHT");
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player") 
        {
            RaycastHit hit;
            Vector3 teacherSightDirection = (player.transform.position - transform.position).normalized;

            // Only colliders on the layers in mask can be hit.
            if (Physics.Raycast(transform.position, teacherSightDirection, out hit, Mathf.Infinity, mask))
            {
                if (hit.collider.gameObject == player)
                {
                    Debug.Log("Teacher Looking at Player");
                }
            }
        }
    }
}
