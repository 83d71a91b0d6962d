/*
 * Names the game-flow events: menu entry, game start, pause, loss, resume and exit.
 */
namespace Survival{

	public enum AEventType{
		Start_MainMenu,
		MainMenu_FromGame,
		Start_Game,
		Pause,
		Lose,
		Resume,
		Exit_Game
	}
}
