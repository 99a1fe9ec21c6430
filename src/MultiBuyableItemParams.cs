/*
 * Per-level price, bonus, install delay and delay cost, kept together so UpsBuyableItem can hold
 * one entry per level.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class MultiBuyableItemParams : SerializableClass
{
    public ObscuredFloat itemBonus;
    public Price price = new Price();

    public ObscuredInt delaySeconds = 0;
    public Price delayCost = new Price();
}
