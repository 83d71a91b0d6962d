/*
 * Shows an experience popup reading "+ N xp". It pops in from zero scale over 0.75 s. After 0.25 s
 * it starts to drift down one unit and lose 4 alpha per physics step for 64 steps, then destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
    public class XpNotification : MonoBehaviour
    {
        public void SetValue(int value)
        {
            GetComponent<Text>().text = "+ " + value + " xp";
        }

        // Start is called before the first frame update
        void Start()
        {
            Tween();
        }

        void Tween()
        {
            transform.localScale = Vector3.zero;
            // The scale tween and the movement coroutine run side by side; movement starts once
            // the first 0.25 s of the 0.75 s pop has passed.
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.75f, "easetype", iTween.EaseType.easeOutElastic));
            StartCoroutine(IMove());
        }

        IEnumerator IMove()
        {
            Text text = GetComponent<Text>();
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < 4 * 16; i++)
            {
                yield return new WaitForFixedUpdate();
                Vector3 pos = transform.localPosition;
                pos.y--;
                transform.localPosition = pos;

                Color32 c = text.color;
                c.a -= 4;
                text.color = c;
            }
            Hide();
        }

        void Hide()
        {
            Destroy(gameObject);
        }
    }
}
