/*
 * Tints every SimpleSprite under this button, including inactive ones, while the pointer presses
 * or drags, and gives each sprite its own starting colour back on release, tap, move-off or
 * release-off. Start gathers the sprites into an array of small structs that pair each sprite with
 * its saved colour. OnInput walks that array after the base button has handled the event. If no
 * sprites are found, the array stays null and input changes no colour.
 */
using UnityEngine;

public class ChangeSimpleSpriteColorUIButton : UIButton
{
    /// <summary>
    /// Pairs a sprite with the colour to restore. foreach hands out copies of this struct, but each
    /// copy holds the same sprite reference, so SetColor and ResetColor still reach the real
    /// sprite.
    /// </summary>
    struct SimpleSpriteColorStruct
    {
        public SimpleSprite _ss;
        public Color _oldColor;

        public void ResetColor()
        {
            _ss.SetColor(_oldColor);
        }

        public void SetColor(Color cl)
        {
            _ss.SetColor(cl);
        }
    }
    SimpleSpriteColorStruct[] _sscsList;

    public Color _activeColor = Color.white;

    public ChangeSimpleSpriteColorUIButton()
    {
    }

    public override void Start()
    {
        base.Start();

        SimpleSprite ss;
        // The true argument includes inactive children. Unity's search also covers this object's
        // own transform, so a SimpleSprite on the button itself is tinted too.
        Component[] sprites = transform.GetComponentsInChildren(typeof(SimpleSprite), true);
        if(sprites.Length > 0)
        {
            _sscsList = new SimpleSpriteColorStruct[sprites.Length];
            for(int i = 0;i < sprites.Length;i++)
            {
                ss = (SimpleSprite)sprites[i];
                _sscsList[i] = new SimpleSpriteColorStruct();
                _sscsList[i]._ss = ss;
                // Each sprite's restore colour is its own colour at start.
                _sscsList[i]._oldColor = ss.color;
            }
        }
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        base.OnInput(ref ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.MOVE:
                break;
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                {
                    // Null when Start found no sprites. The same guard appears in every branch
                    // below.
                    if (_sscsList != null)
                    {
                        foreach (SimpleSpriteColorStruct ssc in _sscsList)
                        {
                            ssc.SetColor(_activeColor);
                        }
                    }
                }
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (_sscsList != null)
                    {
                        foreach (SimpleSpriteColorStruct ssc in _sscsList)
                        {
                            ssc.ResetColor();
                        }
                    }
                }
                break;
            // Leaving the button, or releasing outside it, restores colours just as a release
            // does.
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                {
                    if (_sscsList != null)
                    {
                        foreach(SimpleSpriteColorStruct ssc in _sscsList)
                        {
                            ssc.ResetColor();
                        }
                    }
                }
                break;
        }
    }
}
