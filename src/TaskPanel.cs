/*
 * Pops a task panel in from zero scale with an elastic ease. The delay grows with the panel's
 * index, so a list of panels appears in a staggered order. Real time is used, so the animation
 * still plays while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival{
	
	public class TaskPanel : MonoBehaviour {
		public Text description;
		public Image[] rewardImage;
		public Text[] rewardText;
		public Image isCompleImage;

		public void Tween(int i){			
			// Delay is (i + 2) * 0.1 s; for example, i = 3 gives 0.5 s.
			float t = i + 2f;
			t*= 0.1f;
			gameObject.transform.localScale = Vector3.zero;
			StartCoroutine(IStartTween(t));
		}

		IEnumerator IStartTween(float d){
			yield return new WaitForSecondsRealtime(d);
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z",1, 
				"time",0.75f,"easetype",iTween.EaseType.easeOutElastic,
				"ignoretimescale", true));
		}
	}
}
