/*
 * Keeps the tournament's eight characters in step with their renders while this component is
 * enabled. CreateChars gives seven characters random part indices, adds the player's saved parts
 * as the eighth, saves the list and then reads it back. ReadChars puts each saved index onto the
 * matching render part through the sprite mesh lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the tournament's eight characters, each a map of part name to character index (the last one
/// is the player), and dresses their renders on the tournament screen.
/// </summary>
public class TournamentCharacters : MonoBehaviour
{
    public GameObject[] charRenders;

    private void OnEnable()
    {
        EventsKF.OnCreateChars += CreateChars;
        EventsKF.OnReadChars += ReadChars;
    }

    private void OnDisable()
    {
        EventsKF.OnCreateChars -= CreateChars;
        EventsKF.OnReadChars -= ReadChars;
    }

    private void CreateChars()
    {
        List<Dictionary<string, int>> charsSprites = new List<Dictionary<string, int>>();

        for (int i = 0; i < 7; i++)
        {
            Dictionary<string, int> parts = new Dictionary<string, int>();

            foreach (Anima2D.SpriteMeshInstance smi in charRenders[i].transform.GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true))
            {
                // The integer Random.Range excludes its upper bound, so each part gets an index
                // from 0 to 3.
                parts[smi.name] = Random.Range(0, 4);
            }

            charsSprites.Add(parts);
        }

        charsSprites.Add(FilesOperations.ReadPlayerSprites());

        FilesOperations.SaveCharactersSprites(charsSprites);

        // The list is read back from the save, so the renders always show what was stored.
        ReadChars();
    }

    private void ReadChars()
    {
        List<Dictionary<string, int>> charsSprites = FilesOperations.ReadCharactersSprites();

        for (int i = 0; i < charRenders.Length; i++)
        {
            foreach (Anima2D.SpriteMeshInstance smi in charRenders[i].transform.GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true))
            {
                // The saved list must have an entry for every render.
                smi.spriteMesh = FilesOperations.GetSpriteMeshByName(charsSprites[i][smi.name], smi.name);
            }
        }
    }
}
