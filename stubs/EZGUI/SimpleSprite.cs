// Stand-in for the EZ GUI UI kit's SimpleSprite (not the real kit).
/// <summary>A sprite showing one fixed image.</summary>
public class SimpleSprite : SpriteRoot
{
}
