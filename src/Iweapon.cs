/*
 * Contract WeaponManager uses to switch, fire and configure each held tool.
 */
using UnityEngine;

namespace Survival{
    public interface Iweapon{
		ItemType GetItemType();
		void Enable();
		void Disable();
		void Attack();
		string GetAnimString();
		float GetCdTime();
		bool IsDestructible();
	}

}
