/*
 * ItemStatus holds one item's inspector data. Item publishes itself as s_item and prepares save
 * slots for its ItemScript list.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemStatus
{
    

   
    public Sprite itemImage;
   
    
        public string itemName;
        [Multiline]
        public string itemDisc;
    
        public int itemNumber;
        public int limitLevel;

        public int rareRate;
        public int value;


}


public class Item : MonoBehaviour
{
    public ItemScript[] itemList;

    public static Item s_item;

    private void Awake()
    {
        s_item = this;

        //ずれ修正
        for (int i = 0; i < itemList.Length; i++)
        {
            try
            {
                // Reading haveAmount throws on a null save slot. The catch fills that slot with a
                // new ItemSaveData, so later code can read counts for the items in itemList.
                int t = SavableSingleton<SaveData>.Instance.itemSaveDataList[i].haveAmount;
            }
            catch (NullReferenceException)
            {
                SavableSingleton<SaveData>.Instance.itemSaveDataList[i] = new ItemSaveData();

            }

        }


    }

    void Start()
    {

    }

    void Update()
    {
    }

}
