/*
 * Holds an inspector-set color and sprite; the class has no behavior.
 */
using UnityEngine;

namespace Survival
{
    public class Tracker : MonoBehaviour
    {
        public Color color;
        public Sprite sprite;
    }
}
