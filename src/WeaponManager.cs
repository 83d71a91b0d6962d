/*
 * Owns the held weapons. Awake builds the weapon list from go_weap, deactivates every weapon
 * GameObject and enables the first weapon. Attack is allowed only when the cooldown has run out
 * and the Animator's attackState is false; Icd then counts the cooldown down and clears
 * attackState. SelectWeapon swaps the Animator equip flags, sets the attack-button icon, the count
 * text and the tool hp bar, and then clears the cooldown. WaterState swaps to the hand on entering
 * water and restores the earlier weapon on leaving, driving the swim animation in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival{
	
	
public class WeaponManager : MonoBehaviour
{
	static WeaponManager instance;
	public static WeaponManager Instance{
		get{return instance;}
	}

	/// <summary>
	/// The order of go_weap sets the order of weapons, and its first entry is the starting weapon.
	/// </summary>
	public List<GameObject> go_weap = new List<GameObject>();
	public Iweapon current_weapon;
	public List<Iweapon> weapons = new List<Iweapon>();
	public GameObject arrow;
	public Animator anim;
	/// <summary>
	/// Seconds left before the next attack; Icd lowers it, and Reload sets it to 0.
	/// </summary>
	float cd;
	/// <summary>
	/// The weapon restored on leaving water; a hammer is stored as the hand.
	/// </summary>
	public ItemType weaponBeforeWater;
	bool in_water;
	public AudioSource aud_build, aud_hit, aud_miss;


	void Awake(){
		instance = this;
		foreach(GameObject go in go_weap){
			Iweapon w = go.GetComponent<Iweapon>();
			weapons.Add(w);
			// The weapon GameObjects are deactivated here; Enable afterwards only turns on the
			// mesh.
			go.SetActive(false);
		}
		current_weapon = weapons[0];
		arrow.SetActive(false);
		current_weapon.Enable();
	}

	public void Attack(){
		if(current_weapon != null){
			// Both gates must be clear, so a weapon with cd_time 0 is still limited by the
			// Animator flag.
			if(cd <= 0 && !anim.GetBool("attackState")){
				anim.SetBool("attackState", true);
				// For example, a cd_time of 0.5 makes Icd count down about 0.5 s before it clears
				// attackState.
				cd = current_weapon.GetCdTime();
				StartCoroutine(Icd());
				current_weapon.Attack();
			}
		}
	}

	public void PlayHit(float delay){
		// A positive delay defers the sound through a coroutine with a scaled-time wait; 0 or less
		// plays the sound at once.
		if(delay > 0){
			StartCoroutine(IHit(delay));
		}else{
			SHit();
		}
	}

	IEnumerator IHit(float delay){
		yield return new WaitForSeconds(delay);
		SHit();
	}

	void SHit(){
		aud_hit.Play();	
	}

	public void PlayMiss(float delay){
		if(delay > 0){
			StartCoroutine(IMiss(delay));
		}else{
			SMiss();
		}
	}

	IEnumerator IMiss(float delay){
		yield return new WaitForSeconds(delay);
		SMiss();
	}

	void SMiss(){
		aud_miss.Play();
	}

	public void PlayBuild(){
		aud_build.Play();
	}
	
	public void SelectWeapon(ItemType itemType){
		if(current_weapon != null){
			// The hand is never disabled when switching away from it.
			if(current_weapon.GetItemType() != ItemType.TOOL_HAND){
				current_weapon.Disable();
			}

			// The loop checks every entry, so if two weapons share a type, the later one ends up
			// current.
			for(int i = 0; i < weapons.Count;i++){
				if(weapons[i].GetItemType() == itemType){
					anim.SetBool("attackState",false);
					// The old weapon's equip flag is cleared before the swap, so only one equip
					// animation stays on.
					anim.SetBool(current_weapon.GetAnimString(), false);
					current_weapon = weapons[i];
					current_weapon.Enable();
					anim.SetBool(current_weapon.GetAnimString(), true);
					// The hammer shows the icon of the item CraftManager will build, and the bow
					// shows the arrow icon with its count.
					if(itemType == ItemType.TOOL_HUMMER){
						GUIManager.Instance.attack_image.sprite = ItemManager.Instance.GetItemInfo(CraftManager.Instance.current_build).sprite;
						GUIManager.Instance.t_block_count.enabled = true;
					}else if(itemType == ItemType.TOOL_BOW){
						GUIManager.Instance.attack_image.sprite = ItemManager.Instance.GetItemInfo(ItemType.RES_ARROW).sprite;
						GUIManager.Instance.t_block_count.enabled = true;
						GUIManager.Instance.t_block_count.text = Inventory.Instance.ItemCount(ItemType.RES_ARROW).ToString();
					}else{
						GUIManager.Instance.attack_image.sprite = ItemManager.Instance.GetItemInfo(current_weapon.GetItemType()).sprite;
						GUIManager.Instance.t_block_count.enabled = false;
					}
					if(current_weapon.IsDestructible()){
						GUIManager.Instance.ToolHpActive();
					}else{
						GUIManager.Instance.ToolHpDisactive();
					}
				}
			}
			// Clears any rod catch animation left from fishing.
			anim.SetBool("catchRod", false);
			// A zero cooldown lets the new weapon attack at once; a running Icd then ends after
			// its next step and clears attackState.
			Reload();
		}
	}

	public void Reload(){
		cd = 0;
	}

	/// <summary>
	/// The do-while lowers cd at least once before checking it, and ends after cd drops below zero.
	/// </summary>
	IEnumerator Icd(){
		do{
			cd-= Time.deltaTime;
			yield return null;
		}while(cd >= 0);
		anim.SetBool("attackState",false);
	}

	public void WaterState(bool inWater){
		in_water = inWater;
		if(in_water){
			ItemType it = current_weapon.GetItemType();
			// A hammer is not restored after swimming; the hand comes back instead.
			if(it == ItemType.TOOL_HUMMER){
				weaponBeforeWater = ItemType.TOOL_HAND;
			}else{
				weaponBeforeWater = it;
			}
			SelectWeapon(ItemType.TOOL_HAND);
			StartCoroutine(IInWater());
		}else{
			SelectWeapon(weaponBeforeWater);
			StopCoroutine(IInWater());
			anim.SetBool("waterState",false);
		}
	}

	IEnumerator IInWater(){
		// Polls every 0.2 s and ends after in_water turns false.
		do{
			float speed;
			// The sign of the DY axis sets swimSpeed to 1, -1 or 0; waterState is true only while
			// there is input.
			if(CnControls.CnInputManager.GetAxis("DY") > 0){
				speed = 1;
				anim.SetBool("waterState", true);
			}else if(CnControls.CnInputManager.GetAxis("DY") < 0){
				speed = -1;
				anim.SetBool("waterState", true);
			}else{
				speed = 0;
				anim.SetBool("waterState", false);
			}
			anim.SetFloat("swimSpeed",speed);
			yield return new WaitForSeconds(0.2f);
		}while(in_water);
	}
}
}
