/*
 * Drives the fishing rod. An action probes for water ahead of the player and waits 2 s. If water
 * was found, it hands control to GUIManager.startFishing; otherwise it calls player.Fishing(true)
 * again and clears the weapon cooldown. FishingEnd plays the catch animation and, 2 s later, rolls
 * for a fish and wears the rod.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival{
	
public class Fishing : Weapons, Iweapon
{
	public override void WeaponAction()
	{
		GameManager.Instance.player.Fishing(false);
		bool canFishing = false;
		RaycastHit hit;
		Player player = GameManager.Instance.player;

		// Probes 5 units ahead and starts 1 unit above the player, so the 6-unit ray reaches down
		// to 5 units below the player's height.
		Vector3 pos = player.transform.position + player.transform.forward * 5;
		pos.y++;

		// The mask has bits 10 and 4 set, which is 1024 | 16 = 1040.
		int layer =  (1 << 10) | (1 << 4);
		if(Physics.Raycast(pos, Vector3.down, out hit,6, layer)){
			// Only the first collider hit on those layers counts, so anything above the water on
			// layer 10 or 4 blocks fishing.
			if(hit.collider.tag == "water"){
                canFishing = true;
			}
		}
		StartCoroutine(IFishing(canFishing));
	}

	public override void Disable()
	{
		GameManager.Instance.player.Fishing(true);
		// Cancels a pending IFishing so it cannot open the fishing GUI after the rod is put away.
		StopAllCoroutines();
		base.Disable();
	}

	/// <summary>
	/// The do-while runs at least one frame. It uses scaled deltaTime, so the 2 s wait halts while
	/// time is paused.
	/// </summary>
	IEnumerator IFishing(bool canFishing){
		float t = 2f;
		do{
			t -= Time.deltaTime;
			yield return null;
		}while(t > 0);

		if(canFishing){
			GUIManager.Instance.startFishing(this);
		}else{
			GameManager.Instance.player.Fishing(true);
			WeaponManager.Instance.Reload();
		}
	}

	public void FishingEnd(){
		// A call while the rod is inactive does nothing, so no catch or wear happens.
		if(gameObject.activeSelf){
			WeaponManager.Instance.anim.SetBool("catchRod", true);
			GameManager.Instance.player.Fishing(true);
			// Run by the weapon manager, so a weapon switch during the catch does not stop it.
			WeaponManager.Instance.StartCoroutine(ICatch());
		}		
	}

	IEnumerator ICatch(){
		float t = 2f;
		do{
			t -= Time.deltaTime;
			yield return null;
		}while(t > 0);
		WeaponManager.Instance.anim.SetBool("catchRod", false);
		// Random.Range with int arguments excludes the maximum, so r is 0 or 1, which gives a 50%
		// chance of a fish.
		int r = Random.Range(0, 2); 
			if(r == 1){
				Inventory.Instance.AddItem(ItemType.FOOD_FISH, 1);
				TaskManager.Instance.SendTask(TaskType.Get_fish, 1);
			}
		// The rod is worn whether or not a fish was caught.
		Inventory.Instance.DamageToItem(ItemType.TOOL_ROD);
	}
}
}
