/*
 * Supplies the name, sprite, hp and game object used by target-info notifications.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival{
	public interface DescriptionObject
	{
		string GetName();
		Sprite GetSprite();
		float GetHp();
		GameObject gObject();
	}	
}
