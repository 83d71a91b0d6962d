/*
 * Groups items into tools, food, hp, building, resources, seeds and other.
 */
namespace Survival{

	public enum ItemCategory{
		TOOL,
		FOOD,
		HP,
		BUILD,
		RESOURCE,
		OTHER,
		SEEDS
	}
}
