/*
 * Tells a popup which achievement and zero-based tier index to show.
 */
using UnityEngine;

public class AchievementParameterData
{

	public AchievementType Type;
	public int CurAchievementIndex;

}
