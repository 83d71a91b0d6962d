/*
 * Names each kind of buildable piece, from blocks and walls to furniture, a boat and a chest.
 */
namespace Survival{

	public enum BuildType{
		CubeWood,
		Platform,
		Wall,
		Bed,
		Fence,
		Stair,
		Chair,
		Table,
		Wardrobe,
		Gardenbed,
		Workbench,
		Bonfire,
		Stove,
		WallDoor,
		WallWindow,
		CubeStone,
		CubeMetal,
		Boat,
		Chest
	}
}
