using System;
using UnityEngine;

// An in-app purchase that gives three store entries of other items.
[Serializable]
public class ItemIapBundle : ItemData
{
    [Serializable]
    public class BundleInfo
    {
        public string _itemDataId;
        // Id of the store entry of _item that the bundle gives.
        public string _storeDataId;
        // Icon placement on the bundle card.
        public Vector3 _locPos;
        public float _scale = 1f;
        // Resolved from _itemDataId.
        public ItemData _item;

        public string ItemId
        {
            get { return _storeDataId; }
        }
    }

    public BundleInfo _bundleInfo0;
    public BundleInfo _bundleInfo1;
    public BundleInfo _bundleInfo2;
    // Locale key of the discount text, a format with {0} for _discountValue.
    public string _discountInfo;
    public int _discountValue;

    public override ItemTypes GetItemType()
    {
        return ItemTypes.IapBundle;
    }

    public override void Link(ItemDatabase database)
    {
        base.Link(database);
        _bundleInfo0._item = database[_bundleInfo0._itemDataId];
        _bundleInfo1._item = database[_bundleInfo1._itemDataId];
        _bundleInfo2._item = database[_bundleInfo2._itemDataId];
    }
}
