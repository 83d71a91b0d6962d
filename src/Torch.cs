/*
 * While held, the torch wears itself once a second and, each frame, checks whether it could be
 * placed where the camera points, which also shows or hides the place button. ToPlace spends one
 * torch and spawns the placed-torch prefab at the position and rotation found by that check. When
 * no torches are left, it switches to the hand.
 */
using UnityEngine;

namespace Survival{
public class Torch : Weapons, Iweapon
{
	float t;
	public AudioSource aud_torch;
	Vector3 inst_position, inst_rotation;

	void Update(){
		t += Time.deltaTime;
		// The counter resets to 0 rather than subtracting 1, so wear comes slightly less than once
		// per second.
		if(t > 1){
			Inventory.Instance.DamageToItem(ItemType.TOOL_TORCH);
			t = 0;
		}

		// Placed runs every frame while the torch is held, keeping the button state and placement
		// pose current.
		if(Placed()){
			GUIManager.Instance.ToPlaceEnable(true);
		}else{
			GUIManager.Instance.ToPlaceEnable(false);
		}
	}

	void OnEnable(){
		GUIManager.Instance.ToPlaceEnable(true);
		aud_torch.Play();
	}

	void OnDisable(){
		GUIManager.Instance.ToPlaceEnable(false);
		aud_torch.Stop();
	}

	public void ToPlace(){
		if(Placed()){
			Inventory.Instance.RemoveItem(ItemType.TOOL_TORCH, 1);
			// The count is checked after removal, so placing the last torch moves to the hand.
			if(Inventory.Instance.ItemCount(ItemType.TOOL_TORCH) < 1){
				WeaponManager.Instance.SelectWeapon(ItemType.TOOL_HAND);
			}
			// Uses inst_position and inst_rotation just set by the Placed call above.
			Instantiate(ItemManager.Instance.GetItemInfo(ItemType.TOOL_TORCH).prefab, inst_position, Quaternion.Euler(inst_rotation));
		}
	}

	bool Placed(){
		int layer_mask =  (1 << 10);
		RaycastHit hit;
		Camera cam = Camera.main;
		if(Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 3, layer_mask)){
			if(hit.collider.tag == "Wall" || hit.collider.tag == "Cube"){
				Vector3 normal = hit.normal;
				// The tilt follows the surface normal; for example, a normal of (0,0,1) gives a
				// rotation of (30,0,0), leaning the torch 30 degrees away from the wall.
				inst_rotation = new Vector3(normal.z* 30, normal.y *30, normal.x* -30);
				inst_position = normal * 0.1f + hit.point;
				return true;
			}else if(hit.collider.tag == "Platform" || hit.collider.tag == "Ground"){
				Vector3 normal = hit.normal;
				// Floors get an upright torch 0.1 above the hit point.
				inst_position = new Vector3(0,0.1f,0) + hit.point;
				inst_rotation = Vector3.zero;
				// Only upward-facing surfaces qualify, so the underside of a platform is rejected.
				if(normal.y > 0){
					return true;
				}
			}
		}
		return false;
	}
}
}
