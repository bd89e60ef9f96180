// Stand-in for the EZ GUI UI kit's PackedSprite (not the real kit).
public class PackedSprite : SpriteRoot
{
}
