/*
 * Drives arena hazards. On enable it activates stoppers according to the sub-level. Start then
 * loops a tornado forever: each cycle picks a random duration and horizontal spot, waits 10 to 40
 * seconds, and plays the particles with the area effector active until they stop. It then mirrors
 * the effect and reverses the force, so the next tornado pushes the other way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherElementsManager : MonoBehaviour
{
    public GameObject tornadoFxObject;
    public GameObject tornadoEffector;

    [Header("Stoppers")]
    public GameObject[] stoppers;

    private ParticleSystem mainTornadoPS;
    private ParticleSystem.MainModule mainTornadoFx;

    private float horPos;

    private GameSetup gs;
    private TournamentSetup ts;

    private int subLevel;

    private void OnEnable()
    {        
        // The generator is seeded from the clock ticks, so tornado timing and positions differ
        // between runs.
        Random.InitState((int)System.DateTime.Now.Ticks);

        mainTornadoPS = tornadoFxObject.GetComponent<ParticleSystem>();
        mainTornadoFx = mainTornadoPS.main;


        subLevel = GameGlobals.gm == GameMode.Arcade? FilesOperations.ReadGameSetup().gameSubLevel: FilesOperations.ReadTournamentSetup().subLevel;
        // The sub-level becomes zero-based, and two stoppers are enabled per level. For example,
        // sub-level 3 becomes 2 and enables stoppers 0 to 3; sub-level 1 enables none.
        subLevel--;

        for (int i = 0; i < subLevel * 2; i++)
        {
            stoppers[i].SetActive(true);
        }
    }

    private void Start()
    {
        StartCoroutine(TornadoSystem());
    }

    IEnumerator TornadoSystem()
    {
        float aliveTime = 0f;
        float waitingTime = 0f;

        while (true)
        {
            aliveTime = Random.Range(5f, 10f);

            // The duration is set while the system is stopped, since Unity allows changing a
            // particle system's duration only when it is not playing.
            mainTornadoFx.duration = aliveTime;

            horPos = Random.Range(0f, 30f);

            tornadoFxObject.transform.localPosition = new Vector3(horPos, tornadoFxObject.transform.localPosition.y, tornadoFxObject.transform.localPosition.z);

            waitingTime = Random.Range(10f, 40f);

            yield return new WaitForSeconds(waitingTime);

            mainTornadoPS.Play();

            tornadoEffector.SetActive(true);

            while (mainTornadoPS.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            tornadoFxObject.transform.localScale = new Vector3( tornadoFxObject.transform.localScale.x, tornadoFxObject.transform.localScale.y, tornadoFxObject.transform.localScale.z * -1);

            tornadoEffector.GetComponent<AreaEffector2D>().forceMagnitude *= -1;

            tornadoEffector.SetActive(false);
        }
    }
}
