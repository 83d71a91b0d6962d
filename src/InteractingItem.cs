/*
 * Items the player can act on, each typed as take, sleep or exit.
 */
namespace Survival{
    public enum InteractingType{Take, Sleep, Exit}

    public interface InteractingItem
    {
        void DoAction();
        bool IsActive();
        InteractingType GetInteractingType();
    }
}
