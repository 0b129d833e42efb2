/*
 * Two static helpers. One strips a string down to digits and dots, then parses it as a decimal
 * truncated to int. The other multiplies the local scale of every particle system under a
 * GameObject, inactive ones included.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class Helper
{
    /// <summary>
    /// 从string中提取出数字
    /// </summary>
    public static int GetIntNumber(string str)
    {
        decimal resultNum = 0;
        if (str != null && str != string.Empty)
        {
            // Only digits and dots survive, so "Lv 12.7" becomes "12.7", which returns 12.
            str = Regex.Replace(str, @"[^\d.\d]", "");
            if (Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$"))
                decimal.TryParse(str, out resultNum);
        }
        // Null, empty or unparsable input leaves resultNum at 0.
        return (int)resultNum;
    }


    /// <summary>
    /// 改变子物体的大小
    /// </summary>
    public static void ScaleParticleSystem(GameObject gameObj,float scale)
    {
        ParticleSystem[] particleSystems = gameObj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var particle in particleSystems)
        {
            particle.transform.localScale *= scale;
        }
    }

    
}
