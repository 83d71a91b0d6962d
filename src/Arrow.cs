/*
 * Moves the arrow forward each frame at speed units per second and destroys it once lifeTimer runs
 * out. When it enters a trigger tagged Mob, it damages the nearest DamagableObject up that
 * collider's parents, shows the target's description and hp, and then destroys itself. Triggers
 * with any other tag are passed through.
 */
using UnityEngine;

namespace Survival{
	public class Arrow : MonoBehaviour {
		public float speed = 0.1f;
		public float damage = 1f;
		public float lifeTimer = 3;

		void Update () {
			transform.position += transform.forward * speed * Time.deltaTime;
			lifeTimer -= Time.deltaTime;
			// With the default lifeTimer of 3, the arrow lives about three seconds of scaled game
			// time.
			if(lifeTimer < 0){
				Destroy(gameObject);
				return;
			}
		}

		void OnTriggerEnter(Collider other){
			if(other.tag == "Mob"){
				DamagableObject damagableObject = other.GetComponentInParent<DamagableObject>();
				if(damagableObject != null){
					damagableObject.ReceiveDamage(damage);
				}
				// The description is looked up separately from the damage target, so hp is read
				// after the damage above has been applied.
				DescriptionObject d = other.GetComponentInParent<DescriptionObject>();
				if(d != null){
					NotificationManager.Instance.ShowDescription(d);
					NotificationManager.Instance.ChangeHpValue(d.GetHp());
				}
				Destroy(gameObject);
			}
		}
	}
}
