/*
 * Drives the bow. The nocked arrow model shows whenever Inventory holds arrows. An attack queues a
 * shot 0.5 s later, and the shot spawns arrowPrefab at SpawnPoint, spends one arrow, refreshes the
 * count text and hides the model until a 0.4 s reload re-checks the stock. Enabling and disabling
 * the bow also turn the aim on and off.
 */
using UnityEngine;

namespace Survival{
	public class Bow : Weapons, Iweapon {
		public GameObject arrow;
		public GameObject arrowPrefab;
		public Transform SpawnPoint;
		/// <summary>
		/// Seconds until the queued shot. Another action before it fires sets it back to 0.5, so
		/// only one shot results.
		/// </summary>
		float shootDelay;
		float reloadDelay;

		void Start(){
			ArrowVisible();
		}

		void OnEnable(){
			ArrowVisible();
			GUIManager.Instance.aim.gameObject.SetActive(true);
		}

		void OnDisable(){
			arrow.SetActive(false);
			// The aim can be destroyed before this runs on scene teardown, so it is checked
			// first.
			if(GUIManager.Instance.aim != null){
				GUIManager.Instance.aim.gameObject.SetActive(false);
			}
		}

		void ArrowVisible(){
			if(Inventory.Instance.ItemCount(ItemType.RES_ARROW) > 0){
				arrow.SetActive(true);
			}
		}

		public override void WeaponAction()
		{
			// This override replaces the base melee raycast. Wear is queued on every action,
			// including one made with no arrows left.
			StartCoroutine(IDamageToItem());
			if(Inventory.Instance.ItemCount(ItemType.RES_ARROW) > 0){
				shootDelay = 0.5f;
			}else{
				WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HAND);
			}
		}

		void Update(){
			if(shootDelay > 0){
				shootDelay -= Time.deltaTime;
				// Fires only on the frame the countdown crosses zero, so each queued delay gives
				// exactly one shot.
				if(shootDelay <= 0){
					Shoot();
				}
			}
			if(reloadDelay > 0){
				reloadDelay -= Time.deltaTime;
				if(reloadDelay <= 0){
					ArrowVisible();
				}
			}
		}

		void Shoot(){
			arrow.SetActive(false);
			Instantiate(arrowPrefab, SpawnPoint.position, SpawnPoint.rotation);
			Inventory.Instance.RemoveItem(ItemType.RES_ARROW,1);
			GUIManager.Instance.t_block_count.text = Inventory.Instance.ItemCount(ItemType.RES_ARROW).ToString();
			// After this reload the model reappears only if arrows remain, so the last shot leaves
			// the bow visibly empty.
			reloadDelay = 0.4f;
			WeaponManager.Instance.PlayMiss(0);
		}
	}
}
