// Data of a drag attack, held by AttackInfo (HelicopterAI.cs).
public class DragAttackInfoData
{
}
