/*
 * Contract for a rideable thing that can be stopped, run and asked whether it is moving.
 */
namespace Survival{

	public interface IMount{
		void Stop();
		void Run();
		bool IsMoving();
	}
}
