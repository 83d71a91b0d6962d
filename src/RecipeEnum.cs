/*
 * Enumerates the station a recipe requires and the recipe's category.
 */
namespace Survival
{
    public enum RecipeDemand
    {
        None,
        Workbench,
        Stove,
        Bonfire
    }

    public enum RecipeType
    {
        Tool,
        Build,
        Items,
        Food
    }
}
