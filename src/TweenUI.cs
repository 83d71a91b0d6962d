/*
 * Pops a UI element from zero to unit scale with an elastic ease after delay seconds. ClickShake
 * starts from 75% of that scale and springs back. Both use real time, so they still run while the
 * game is paused.
 */
using System.Collections;
using UnityEngine;

namespace Survival{

    public class TweenUI : MonoBehaviour
    {
        public float delay;
        Vector3 size;

        void Awake(){
            // The target is always unit scale, whatever scale the object had in the editor.
            size = Vector3.one;
        }

        public void Tween(){
            transform.localScale = Vector3.zero;
            StartCoroutine(InvokeC(delay));
        }

        IEnumerator InvokeC(float time){
            // Waits in unscaled time, so a paused game still shows the tween.
            yield return new WaitForSecondsRealtime(time);
            StartTween();
        }

        void StartTween(){
            iTween.ScaleTo(gameObject, iTween.Hash("x", size.x, "y", size.y, "z",size.z, 
				"time",0.75f,"easetype",iTween.EaseType.easeOutElastic,
				"ignoretimescale", true));
        }

        public void ClickShake(){
            // Starting at 0.75 of size gives the visible bounce back to full size.
            transform.localScale = size * 0.75f;
            iTween.ScaleTo(gameObject, iTween.Hash("x", size.x, "y", size.y, "z",size.z, 
				"time",0.5f,"easetype",iTween.EaseType.easeOutElastic,
				"ignoretimescale", true));
        }
    }
}
