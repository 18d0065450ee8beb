/*
 * Starts the attached particle system on a timer. In continuous mode it calls Play every intervals
 * seconds. Otherwise it plays once after firstSpawn seconds and again secondSpawn seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LeavesParticlesController : MonoBehaviour
{
    public bool continuous = false;
    public float firstSpawn = 5.0f;
    public float intervals = 15.0f;
    public float secondSpawn = 15.0f;

    void Start()
    {
        if (continuous)
        {
            StartCoroutine ("LeavesSpawnerContinuous");
        }
        else
        {
            StartCoroutine("LeavesSpawner");
        }
     
    }
	
    IEnumerator LeavesSpawner()
    {
        yield return new WaitForSeconds (firstSpawn);
        gameObject.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds (secondSpawn);
        // Stopping before the second Play makes emission start a fresh cycle.
        gameObject.GetComponent<ParticleSystem>().Stop();
        gameObject.GetComponent<ParticleSystem>().Play();
    }
    IEnumerator LeavesSpawnerContinuous()
    {
        while (true)
        {
            yield return new WaitForSeconds (intervals);
            gameObject.GetComponent<ParticleSystem>().Play();
        }
    }
}
