using System;
using System.Globalization;
using UnityEngine;

namespace Survival.Tests
{
    /// <summary>
    /// The player's moves that several tests share: tutorial skipped (unless said), using an
    /// inventory cell, looking at a point, and a placed object where building it would repeat the
    /// build test.
    /// </summary>
    public abstract class PlayTest : GameTest
    {
        protected PlayTest(bool skipTutorial = true)
        {
            if (skipTutorial)
            {
                Do("press SkipTutorial");
            }
        }

        /// <summary>
        /// Opens the inventory, selects the cell and presses use.
        /// </summary>
        protected static void Use(int cell)
        {
            Do("press B_Inventory", "press B_cell " + cell, "press B_use");
        }

        /// <summary>
        /// Stands at x, z and turns the camera onto the point.
        /// </summary>
        protected static void Face(float x, float z, Vector3 target)
        {
            Stand(x, z, 0, 0);
            Vector3 d = target - Camera.main.transform.position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            Do(string.Format(CultureInfo.InvariantCulture, "turn {0} {1}", yaw, pitch));
        }

        protected static GameObject Place(ItemType type, Vector3 position)
        {
            return UnityEngine.Object.Instantiate(ItemManager.Instance.GetItemInfo(type).prefab, position, Quaternion.identity);
        }

        protected static float TaskValue(TaskType type)
        {
            foreach (Task task in TaskManager.Instance.taskList)
            {
                if (task.taskList[0].taskType == type)
                {
                    return task.taskList[0].current_value;
                }
            }
            return 0;
        }

        protected static ItemType Held
        {
            get { return WeaponManager.Instance.current_weapon.GetItemType(); }
        }
    }
}
