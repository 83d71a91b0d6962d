/*
 * Shared base for held tools. Enable and Disable show and hide the mesh, and Attack calls the
 * virtual WeaponAction. The default WeaponAction raycasts 3 units from the camera and applies the
 * damage that matches the hit collider's tag. It then updates the hp notification, plays a hit or
 * miss sound 0.1 s later and, for destructible tools, wears the item 0.7 s after a hit.
 */
using System.Collections;
using UnityEngine;

namespace Survival{
	
	public abstract class Weapons : MonoBehaviour
	{
		public ItemType itemType;
		public GameObject mesh;
		public float damage_to_mobs;
		public float damage_to_wood;
		public float damage_to_ore;
		public float damage_to_builds;
		public float cd_time;
		public string s_anim_equip;
		public bool destructible;
		/// <summary>
		/// The mask has bits 9, 10 and 13 set, which is 512 | 1024 | 8192 = 9728.
		/// </summary>
		LayerMask layermask = (1 << 9) | (1 << 10) | (1 << 13);

		public void Enable()
		{
			mesh.SetActive(true);
		}

		public virtual void Disable()
		{
			// Stopping coroutines here cancels pending wear, so a switch within 0.7 s of a hit
			// leaves that hit's wear unapplied.
			StopAllCoroutines();
			mesh.SetActive(false);
		}

		public ItemType GetItemType()
		{
			return itemType;
		}

		public string GetAnimString(){
			return s_anim_equip;
		}

		public void Attack()
		{
			WeaponAction();
		}

		public float GetCdTime(){
			return cd_time;
		}

		public bool IsDestructible(){
			return destructible;
		}

		public virtual void WeaponAction()
		{
			RaycastHit hit;
			Camera cam = Camera.main;
			if(Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3, layermask)){
				DamagableObject damagableObject = hit.collider.GetComponentInParent<DamagableObject>();
				if(damagableObject != null){
					// An untagged or unlisted collider takes no damage but still counts as a hit
					// for sound and wear.
					if(hit.collider.tag == "Wood"){
						damagableObject.ReceiveDamage(damage_to_wood);
					}else if(hit.collider.tag == "Ore"){
						damagableObject.ReceiveDamage(damage_to_ore);
					}else if(hit.collider.tag == "Build"){
						damagableObject.ReceiveDamage(damage_to_builds);
					}else if(hit.collider.tag == "Wall" || hit.collider.tag == "Platform" || hit.collider.tag == "Cube"){
						damagableObject.ReceiveDamage(damage_to_builds);
					}else if(hit.collider.tag == "Mob"){
						damagableObject.ReceiveDamage(damage_to_mobs);
					}
				}
				// The description is found apart from the damage target, so the hp shown is read
				// after the damage above.
				DescriptionObject d = hit.collider.GetComponentInParent<DescriptionObject>();
				if(d != null){
					NotificationManager.Instance.ChangeHpValue(d.GetHp());
				}
				// Wear comes only from hits; a miss costs nothing.
				if(destructible){
					StartCoroutine(IDamageToItem());
				}
				WeaponManager.Instance.PlayHit(0.1f);
			}else{
				WeaponManager.Instance.PlayMiss(0.1f);
			}
		}

		protected IEnumerator IDamageToItem(){
			// Runs on the weapon's own object, so Disable's StopAllCoroutines can cancel it.
			yield return new WaitForSeconds(0.7f); 
			Inventory.Instance.DamageToItem(itemType);
		}
	}
}
