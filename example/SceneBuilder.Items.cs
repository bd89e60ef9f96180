using UnityEngine;

public static partial class SceneBuilder
{
    // Game's item lists from src/Resources (Items.json, BankItems.json), and one thumbnail prefab per
    // item: active children of the inactive, persistent "ItemThumbs" holder, so copies come out active.
    static partial void SetupItems(Game game)
    {
        game._itemDataList = new ItemDataList[]
        {
            Resources.Load<ItemDataList>("Items"),
            Resources.Load<ItemDataList>("BankItems")
        };

        GameObject thumbs = NewPersistent("ItemThumbs");
        thumbs.SetActive(false);
        foreach (ItemDataList list in game._itemDataList)
        {
            foreach (ItemData item in list.Items)
            {
                item._thumbImagePrefab = NewObject("Thumb_" + item.Id, thumbs.transform);
            }
        }
    }
}
