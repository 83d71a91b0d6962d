/*
 * Separates the damage sources: mob attacks and hunger.
 */
namespace Survival{

	public enum DmgType{
		Mobs,
		Hunger
	};
}
