/*
 * Wraps the serializable purchase cost of one upgrade level.
 */
using System;

[Serializable]
public class UpdateCostData
{
    public Cost _buyCost = new Cost();

    public Cost BuyCost
    {
        get { return _buyCost; }
    }
}
