// Stand-in for the EZ GUI UI kit's SimpleSprite (not the real kit).
public class SimpleSprite : SpriteRoot
{
}
