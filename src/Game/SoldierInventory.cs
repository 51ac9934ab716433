/*
 * Holds the soldier's items, a mix of deployable weapons and droppable items, in one ordered list
 * with a single selected index. Selection moves over usable items only: deployables that can
 * deploy and droppables that can drop. Deploy, undeploy and per-tick update calls are forwarded to
 * the selected item, and spent items make the selection move on. A per-weapon map allows direct
 * lookup of deployables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class SoldierInventory
    {
        private ConsumableRegistry consumables;

        /// <summary>
        /// Holds both item kinds; list order is the cycling order.
        /// </summary>
        private List<object> items = new List<object>();

        /// <summary>
        /// May point at an unusable item until a cycle moves it; on an empty list it stays 0.
        /// </summary>
        private int selectedIndex = 0;

        /// <summary>
        /// While true, getItemAsDeployable keeps returning the selected deployable even if it can
        /// no longer deploy, so a spent weapon can still be updated and holstered.
        /// </summary>
        private bool deployed;

        private Dictionary<Weapon, IDeployableItem> deployables = new Dictionary<Weapon, IDeployableItem>();

        public SoldierInventory(ConsumableRegistry registry, SoldierItemDropper claymoreDropper)
        {
            this.consumables = registry;
        }

        public delegate void DroppableSelected(IDroppableItem droppable);
        public delegate void DeployableSelected(IDeployableItem deployable);
        public event DroppableSelected onDroppableSelected;
        public event DeployableSelected onDeployableSelected;

        public bool canDeploy()
        {
            return getItemAsDeployable() != null && getItemAsDeployable().canDeploy();
        }



        public ConsumableRegistry Consumables
        {
            get { return consumables; }
        }

        public int size() { return items.Count; }

        public int usableCount()
        {
            int count = 0;
            for (int i = 0; i < items.Count; i++)
            {
                if (canUseItem(i))
                    count++;
            }
            return count;
        }

        public bool canCycle() { return usableCount() > 1; }

        public IDeployableItem getDeployable(Weapon weapon) {
            return deployables.ContainsKey(weapon) ? deployables[weapon] : null;
        }
        /// <summary>
        /// Adds each item once and selects it only when it can deploy and the current selection is
        /// unusable.
        /// </summary>
        public void addItem(IDeployableItem item) {
            if (!items.Contains(item))
            {
                items.Add(item);
                if (item.canDeploy() && !canUseItem(selectedIndex))
                {
                    selectedIndex = items.Count - 1;
                }
            }

            // The first deployable registered for a weapon stays in the map; later ones for the
            // same weapon do not replace it.
            if(!deployables.ContainsKey(item.getWeapon()))
            {
                deployables[item.getWeapon()] = item;
            }
        }
        public void addDroppable(IDroppableItem item)
        {
            if (!items.Contains(item))
            {
                items.Add(item);
                if (item.canDrop() && !canUseItem(selectedIndex))
                {
                    selectedIndex = items.Count - 1;
                }
            }
        }

        public bool hasDropperOfType(DroppableItem item)
        {
            foreach (object thing in items)
            {
                if (thing is IDroppableItem)
                {
                    IDroppableItem droppable = thing as IDroppableItem;
                    if (item == droppable.getItem())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void onDeploy()
        {
            IDeployableItem item = getItemAsDeployable();
            if (item != null)
            {
                deployed = true;
                item.onDeploy();
            }
        }

        /// <summary>
        /// A deployable that can no longer deploy after being put away causes a move to the next
        /// usable item.
        /// </summary>
        public void onUndeploy()
        {
            IDeployableItem item = getItemAsDeployable();
            if (item != null)
            {
                deployed = false;
                item.onUndeploy();
                if (!item.canDeploy())
                {
                    cycleRight();
                }
            }
        }

        /// <summary>
        /// Returns the deployable's own result, which Soldier reads as having fired; droppables and
        /// an empty selection return false.
        /// </summary>
        public bool onUpdate(Vector3 ownerOrigin, Vector3 direction, bool used)
        {
            IDeployableItem deployable = getItemAsDeployable();
            if (deployable != null)
            {
                return deployable.Update(ownerOrigin, direction, used);
            }

            IDroppableItem droppable = getItemAsDroppable();
            if (droppable != null)
            {
                if (used)
                {
                    droppable.onDrop();

                    if (!droppable.canDrop())
                    {
                        cycleRight();
                    }
                }
            }
            else
            {
                // Nothing usable is selected, so the selection searches backwards for a usable
                // item.
                cycleLeft();
            }
            return false;
        }

        public bool isEmpty() { return usableCount() == 0; }

        public bool canDropItem()
        {
            IDroppableItem item = getItemAsDroppable();
            return item != null && item.canDrop();
        }

        public bool hasWeapon(Weapon weapon)
        {
            foreach (object thing in items)
            {
                IDeployableItem deployable = thing as IDeployableItem;
                if (deployable != null && deployable.getWeapon() == weapon)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Steps backwards with wrap-around and stops at the first usable item; with 3 items at
        /// index 0 it tries 2, then 1, then 0, so if none is usable it ends where it started.
        /// </summary>
        public void cycleLeft()
        {
            int originalIndex = selectedIndex;
            do
            {
                selectedIndex--;
                if (selectedIndex < 0)
                {
                    selectedIndex = Math.Max(0, items.Count - 1);
                }
                if (canUseItem(selectedIndex))
                {
                    break;
                }
            } while (selectedIndex != originalIndex);
            // Selection events are raised here only, not by cycleRight.
            if (getItemAsDeployable() != null && onDeployableSelected != null)
            {
                onDeployableSelected(getItemAsDeployable());
            }
            if (getItemAsDroppable() != null && onDroppableSelected != null)
            {
                onDroppableSelected(getItemAsDroppable());
            }
        }

        /// <summary>
        /// Steps forwards with wrap-around and stops at the first usable item or back at the start.
        /// </summary>
        public void cycleRight()
        {
            int originalIndex = selectedIndex;
            do
            {
                selectedIndex++;
                if (selectedIndex >= items.Count)
                {
                    selectedIndex = 0;
                }
                if (canUseItem(selectedIndex))
                {
                    break;
                }
            } while (selectedIndex != originalIndex);
        }

        public IDroppableItem getItemAsDroppable()
        {
            IDroppableItem item = getItem() as IDroppableItem;
            if (item != null && item.canDrop())
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the selection if it is a deployable that can deploy or is currently deployed,
        /// otherwise null.
        /// </summary>
        public IDeployableItem getItemAsDeployable()
        {
            IDeployableItem item = getItem() as IDeployableItem;
            if (item != null)
            {
                if (deployed || item.canDeploy())
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Out-of-range indexes count as unusable; an item of neither kind throws.
        /// </summary>
        private bool canUseItem(int index)
        {
            if (index < 0 || index >= items.Count)
            {
                return false;
            }
            if (items[index] is IDroppableItem)
            {
                return (items[index] as IDroppableItem).canDrop();
            }
            if (items[index] is IDeployableItem)
            {
                return (items[index] as IDeployableItem).canDeploy();
            }
            throw new Exception("Unknown object");
        }

        /// <summary>
        /// Returns the selected entry as stored, usable or not, or null for an empty list.
        /// </summary>
        public object getItem()
        {
            if (items.Count > 0)
            {
                return items[selectedIndex];
            }
            return null;
        }
    }
}
