/*
 * Holds the reward icon sprites, indexed by group number minus one.
 */
using UnityEngine;

public class PrizeCabinetRescoures : MonoBehaviour {

	public Sprite[] RewardIcons;
	
}
