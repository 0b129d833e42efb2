/*
 * Plain holder for an unlock: the level to show, its jewel price and the action to run once it is
 * paid for.
 */
using UnityEngine.Events;

public class LockData
{
    public UnityAction Action;

    public int Level;

    public int Jewel;
}
