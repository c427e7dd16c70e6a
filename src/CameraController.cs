/*
 * Keeps the camera at the offset it had from the player at start, moving in LateUpdate after the
 * player has moved, and plays its AudioSource every ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour
{
    public GameObject player;

    private Vector3 offset;

    private bool played= false;
    // Start is called before the first frame update
    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(played == false)
        {
            StartCoroutine(PlaySoundAfterWait());
        }
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }

    IEnumerator PlaySoundAfterWait()
    {
        // Set before the wait so that Update starts no second coroutine during the ten seconds.
        played = true;
        yield return new WaitForSeconds(10f);
        GetComponent<AudioSource>().Play();
        played = false;
    }
}
