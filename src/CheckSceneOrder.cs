/*
 * Sends the player to the KrakenLogo scene on Awake when SentencesReader has no instance yet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckSceneOrder : MonoBehaviour
{
    private void Awake()
    {
        if (SentencesReader.instance == null)
        {
            SceneManager.LoadScene("KrakenLogo");
        }
    }
}
