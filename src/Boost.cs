/*
 * Boost value holding an affect type, level, rate and target floor; the parameterless form
 * defaults to type Max, level 0, rate 1 and an invalid floor.
 */
using UnityEngine;
public class Boost
{
    public Boost()
    {
        Type = BoostAffectType.Max;
        Level = 0;
        Rate = 1;
        Floor = Constants.InvalidFloor;
        UnityEngine.Debug.Log("sfsfsfsf");
    }

    /// <summary>
    /// Boost Constructor
    /// </summary>
    /// <param name="newType">보너스 효과</param>
    /// <param name="newLevel">레벨</param>
    /// <param name="newRate">비율</param>
    /// <param name="affectFloor">대상 바닥</param>
    public Boost(BoostAffectType newType, int newLevel, int newRate, int affectFloor)
    {
        Level = newLevel;
        Type = newType;
        Rate = newRate;
        Floor = affectFloor;
    }

    public BoostAffectType Type { get; private set; }
    public int Level { get; private set; }
    public int Rate { get; private set; }
    public int Floor { get; private set; }

    public void SetType(BoostAffectType newType)
    {
        Type = newType;
    }
    /// <summary>
    /// Adds in place, so a negative value lowers the rate; after construction Type and Rate change
    /// only through SetType and this method.
    /// </summary>
    public void AddRate(int value)
    {
        Rate += value;
    }
}
