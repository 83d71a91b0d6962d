/*
 * Enumerates mob kinds, whether the player is walking or swimming, and day or night.
 */
namespace Survival
{
    public enum MobType
    {
        Kangaroo,
        Wolf,
        Bird,
        Snake,
        Сrocodile
    }

    public enum PlayerState
    {
        Walking,
        Swiming,
    }

    public enum TimeOfDay
    {
        Day,
        Night
    }
}
