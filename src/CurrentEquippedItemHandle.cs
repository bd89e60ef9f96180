using UnityEngine;

// One weapon slot of the equip panel: its change button, name and icon. The weapon page fills it.
public class CurrentEquippedItemHandle : MonoBehaviour
{
    public UIButton BtnChange;
    public SpriteText NameText;
    public Transform ItemIconAnchor;
    public GameObject ItemIcon;
}
