/// <summary>
/// Kinds of buff a chest reward grants; incoming damage is scaled by ArmorPlatingBuff.
/// </summary>
public enum ChestRewardTypes
{
    ArmorPlatingBuff,
    FastMeterFillBuff,
    SCForKillMutantsBuff,
    WeaponDamageBuff
}
