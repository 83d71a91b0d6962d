/*
 * Defines the two states a pet can be in and the four pet kinds.
 */
namespace Survival
{
    public enum PetState
    {
        Idle,
        Fight,
    }

    public enum PetType
    {
        Wolf,
        Kangaroo,
        n3,
        n4,
    }
}
