/// <summary>
/// Data of a drag attack, held by AttackInfo (HelicopterAI.cs). Nothing reads it yet.
/// </summary>
public class DragAttackInfoData
{
}
