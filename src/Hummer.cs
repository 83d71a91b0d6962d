/*
 * Building tool: each action waits half a second, plays the build sound, then calls
 * CraftManager.Build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival{
	
public class Hummer : Weapons, Iweapon
{
	public override void WeaponAction()
	{
		StartCoroutine(IBuild());
	}

	IEnumerator IBuild(){
		yield return new WaitForSeconds(0.5f);
		WeaponManager.Instance.PlayBuild();
		CraftManager.Instance.Build();
	}
}
}
