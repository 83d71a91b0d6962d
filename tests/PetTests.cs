/*
 * Checks that a locked pet cannot be bought from the pet shop and that a bought pet helps kill a
 * wolf that attacks the player.
 */
using UnityEngine;
using Xunit;
using static Survival.Tests.GameSystemTests;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// The pet shop's locked pets, and a pet fighting for the player.
    /// </summary>
    public class PetTests : GameTest
    {
        [Fact]
        public void LockedPetRefuses()
        {
            Do("press SkipTutorial", "press PetShopCanvas");
            Assert.True(Gui.pet_lock_text[2].enabled);
            Assert.False(Gui.pet_lock_text[0].enabled);
            // Press returns false for the locked BuyPet 3, no pet is created and the shop stays
            // open.
            Assert.False(Press("BuyPet 3"));
            Assert.Empty(Object.FindObjectsOfType<Pet>());
            Assert.True(Gui.petShop_canvas.enabled);
        }

        [Fact]
        public void PetFightsTheMobThatBitesThePlayer()
        {
            Wolf wolf = Find<Wolf>();
            Stand(-30, 24, 180, 0);
            Do("press SkipTutorial", "press PetShopCanvas", "press BuyPet 1");
            Pet pet = Find<Pet>();
            // The nearby wolf attacks; within 20 seconds it must be dead, the player alive, the
            // pet beside it and its meat in the inventory.
            Assert.True(RunUntil(() => !wolf.IsAlive(), 20));
            Assert.True(Player.Hp > 0);
            Assert.True(Vector3.Distance(pet.transform.position, wolf.transform.position) < 3);
            Assert.Equal(1, Count(ItemType.FOOD_MEAT));
        }
    }
}
