/*
 * Spawns a copy of a random bully prefab after a random delay of 3 to 4 seconds, one copy at a
 * time. The generateBully flag stays false while a bullyGenerator coroutine waits, so Update
 * starts no second spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullyController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _bully;
    private bool generateBully = true;
    private float generateTimer = 5f;
    private int bullyTotal = 4;

    public float _gameTime = 60f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (generateBully)
        {
            float _generate = Random.Range(3f, bullyTotal);
            // The int overload of Random.Range excludes its upper bound, so this gives 0 to 3, and
            // _bully needs at least four entries.
            int _index = Random.Range(0, bullyTotal);
            StartCoroutine(bullyGenerator(_generate, _index));
        }
    }

    IEnumerator bullyGenerator(float generateTimer, int index)
    {
        generateBully = false;
        yield return new WaitForSeconds(generateTimer);
        GameObject bully;
        bully = Instantiate(_bully[index], _bully[index].transform.position, transform.rotation);
        bully.SetActive(true);
        Physics.IgnoreCollision(bully.GetComponent<Collider>(), bully.GetComponent<Collider>());
        generateBully = true;
    }

    IEnumerator timeToEnd()
    {
        yield return new WaitForSeconds(_gameTime);
    }
}
