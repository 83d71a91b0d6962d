/*
 * Gives an aggressive mob idle animations: each wander tick plays dig, sit or howl for values 0 to
 * 2 and walks for values 3 to 5, so it walks half the time.
 */
using UnityEngine;
namespace Survival
{
    public class Wolf : AgrMob, IMob
    {
        protected override void MoveAction()
        {
            int i = Random.Range(0, 6);
            if (i == 0)
            {
                anim.SetTrigger("digs");
            }
            if (i == 1)
            {
                anim.SetTrigger("sit");
            }
            if (i == 2)
            {
                anim.SetTrigger("howl");
            }
            if (i > 2)
            {
                base.MoveAction();
            }
        }
    }
}
