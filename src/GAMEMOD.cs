/*
 * Two modes: normal play and building.
 */
namespace Survival{

	public enum GAMEMOD{
		GAME,
		BUILD
	}
}
