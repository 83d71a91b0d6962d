/*
 * Adds idle animations and a random skin to an aggressive mob.
 */
using UnityEngine;

namespace Survival
{
    public class Snake : AgrMob, IMob
    {
        public SkinnedMeshRenderer meshRender;

        protected override void MoveAction()
        {
            // Values 0 to 3 play one idle animation without moving, and values 4 to 7 take a
            // random step, so half of the wander ticks walk.
            int i = Random.Range(0, 8);
            if (i == 0)
            {
                anim.SetTrigger("look");
            }
            if (i == 1)
            {
                anim.SetTrigger("stand");
            }
            if (i == 2)
            {
                anim.SetTrigger("sleep");
            }
            if (i == 3)
            {
                anim.SetTrigger("recover");
            }
            if (i > 3)
            {
                base.MoveAction();
            }
        }

        void OnEnable()
        {
            if (mobType == MobType.Snake)
            {
                // Picks one of the first five snake_materials. MobManager must already exist when
                // the snake is enabled.
                int i = Random.Range(0, 5);
                meshRender.material = MobManager.Instance.snake_materials[i];
            }
        }
    }
}
