/*
 * Whenever this component is enabled, it starts the Tween of every TweenUI in tween_list, in list
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Survival
{
    public class CanvasTween : MonoBehaviour
    {
        public List<TweenUI> tween_list;

        private void OnEnable()
        {
            for(int i = 0; i < tween_list.Count; i++)
            {
                tween_list[i].Tween();
            }
        }
    }
}
