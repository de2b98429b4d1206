/*
 * Editor asset of tuning factors. Its Range attributes limit only Inspector editing, and every
 * default sits at the lower end of its range except reaction time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "StatsBase", menuName = "Custom Scriptables/StatsBase", order = 3)]
public class StatsBase : ScriptableObject
{
    [Range(15, 50)]
    public float paramBallFactor = 15f;
    [Range(0, 3)]
    public float paramReactionTime = .6f;
    [Range(5, 25)]
    public float paramSpeedFactor = 5f;
    [Range(750, 2000)]
    public float paramJumpFactor = 750f;
    [Range(1.8f, 5f)]
    public float paramReloadFactor = 1.8f;
}
