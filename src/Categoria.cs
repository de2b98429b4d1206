/*
 * Asset created from the editor menu that holds one category's index, icon, mode, bet, reward and
 * trophy settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Categoria", menuName = "Custom Scriptables/Category", order = 1)]
public class Categoria : ScriptableObject {

	public int catIndex;

	public int catNameIndex;

	public Sprite catIcon;

	public GameMode catMode;

	public int catBaseLevelBet;

    public int catRewardFactor;

	public int catBetFactor = 2;

    public int catTrophies;
}
