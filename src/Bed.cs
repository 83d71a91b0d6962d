using UnityEngine;

namespace Survival
{
    /// <summary>
    /// A bed that can always be used, shown with the Sleep icon, whose action hands the player over
    /// to the GUI manager's sleep routine.
    /// </summary>
    public class Bed : MonoBehaviour, InteractingItem
    {

        public void DoAction()
        {
            GUIManager.Instance.Sleep();
        }

        public bool IsActive()
        {
            return true;
        }

        public InteractingType GetInteractingType()
        {

            return InteractingType.Sleep;          
            
        }
    }
}
