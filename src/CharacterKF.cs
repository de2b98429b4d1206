/*
 * Asset created from the editor menu that describes one playable character: its index, name,
 * Anima2D sprite meshes, and buy prices for the whole character and for each body part.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterKF", menuName = "Custom Scriptables/Character", order = 2)]
public class CharacterKF : ScriptableObject
{
    [Header("General")]
    public int charIndex;

    [Space]
    public Anima2D.SpriteMesh[] charSprites;
    public string charName = "Name";

    [Header("Prices")]
    [Tooltip("Softcoins = int[0], Hardcoins = int[1]")]
    public int[] charPrice = new int[2];
    public int[] headPrice = new int[2];
    public int[] bodyPrice = new int[2];
    public int[] armsPrice = new int[2];
    public int[] legsPrice = new int[2];


}
