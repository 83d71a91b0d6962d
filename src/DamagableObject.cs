/*
 * Lets weapons and arrows apply a damage amount to whatever implements it.
 */
namespace Survival{
	public interface DamagableObject
	{
		void ReceiveDamage(float f);
	}	
}
