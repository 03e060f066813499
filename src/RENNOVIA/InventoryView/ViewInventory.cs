/*
 * Rebuilds a list of InventorySlot objects from inventory data and forwards slot clicks to one
 * registered callback. Each updateSlots call destroys the previous slots, then creates one prefab
 * copy under itemContainer for each data entry, in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace RENNOVIA.InventoryView
{
    public class ViewInventory : MonoBehaviour
    {
        [SerializeField] private Transform itemContainer;
        [SerializeField] private InventorySlot itemSlotPrefab;

        private List<InventorySlot> inventorySlots = new();

        private Action<int> onClickAction;

        public void show()
        {
            gameObject.SetActive(true);
        }

        public void hide()
        {
            gameObject.SetActive(false);
        }

        public void setOnClickAction(Action<int> _onClickAction)
        {
            this.onClickAction = _onClickAction;
        }

        public void updateSlots(List<IInventoryData> _inventoryDatas)
        {
            clearSlots();

            for (int i = 0; i < _inventoryDatas.Count; i++)
            {
                IInventoryData _inventoryData = _inventoryDatas[i];
                InventorySlot _newSlot = Instantiate(itemSlotPrefab.transform, itemContainer).GetComponent<InventorySlot>();
                // Slots report back to this view, which reads onClickAction at click time, so
                // setOnClickAction works whether it is called before or after updateSlots.
                _newSlot.setOnClickSlotId(onClickSlotId);
                // Slot ids are 1-based: the entry at list index 0 reports id 1 when clicked.
                _newSlot.setSlot(i + 1, _inventoryData.getIcon(), _inventoryData.getDisplayName(), _inventoryData.getItemCount(), _inventoryData.getItemPrice());
                inventorySlots.Add(_newSlot);
            }
        }

        private void onClickSlotId(int _idSlot)
        {
            onClickAction?.Invoke(_idSlot);
        }

        void clearSlots()
        {
            // Walking backwards means RemoveAt never shifts entries that have not been visited
            // yet.
            for (int i = inventorySlots.Count - 1; i >= 0; i--)
            {
                Destroy(inventorySlots[i].gameObject);
                inventorySlots.RemoveAt(i);
            }
        }
    }
}
