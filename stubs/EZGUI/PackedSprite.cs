// Stand-in for the EZ GUI UI kit's PackedSprite (not the real kit).
/// <summary>A sprite whose image comes from a packed atlas.</summary>
public class PackedSprite : SpriteRoot
{
}
