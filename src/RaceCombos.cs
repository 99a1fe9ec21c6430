/*
 * Holds the points, gold and health multipliers for races, each starting at 1 and multiplied by a
 * factor for the chosen booster type.
 */
using System;
using UnityEngine;

[Serializable]
public class RaceCombos : SerializableClass
{
public float pointsBonus = 1f;
public float goldBonus = 1f;
public float healthBonus = 1f;

public void Multiply(BoosterType type, float bonus = 2f)
{
    // Booster types not listed leave every multiplier unchanged.
    switch (type)
    {
        case BoosterType.Health:
            healthBonus *= bonus;
            break;
        case BoosterType.Money:
            goldBonus *= bonus;
            break;
        case BoosterType.Scores:
            pointsBonus *= bonus;
            break;
    }
}

public RaceCombos Clone()
{
    // Copies the three floats into a new instance, so later multiplies on one do not change the
    // other.
    return new RaceCombos() { goldBonus = this.goldBonus, healthBonus = this.healthBonus, pointsBonus = this.pointsBonus };
}
}
