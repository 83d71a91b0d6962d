/*
 * Contract for mobs: chase and life state, position, damage and hp, save data, and trigger enter
 * and exit hooks.
 */
using UnityEngine;

namespace Survival{

	public interface IMob{
		bool IsChase();
		Vector3 GetPosition();
		GameObject GetGameObject();
		bool IsAlive();
		void ReceiveDamage(float damage);
		float GetHp();
		string GetName();
		MobData GetData();
		void SetData(MobData _mobData);
		void TrigEnter();
		void TrigExit();
	}
}
