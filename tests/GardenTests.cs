/*
 * Places garden beds at set distances ahead of a player standing at x 10, z 0, and checks which
 * bed the melon seeds from inventory cell 10 go into, ending with both seeds spent.
 */
using UnityEngine;
using Xunit;
using static Survival.ItemType;

namespace Survival.Tests
{
    /// <summary>
    /// Where seeds can go.
    /// </summary>
    public class GardenTests : PlayTest
    {
        [Fact]
        public void SeedsGoIntoTheNearestEmptyGardenBedWithinFiveUnits()
        {
            Stand(10, 0, 0, 0);
            Use(10);
            Assert.True(Gui.inv_canvas.enabled);
            GardenBed far = Place(BUILD_GARDEN, new Vector3(10, 15.5f, 6)).GetComponent<GardenBed>();
            // The bed at z 6 is six units off, past the five-unit reach, so pressing use with the
            // inventory still open plants nothing.
            Do("press B_use");
            Assert.Null(far.plant);
            GardenBed near = Place(BUILD_GARDEN, new Vector3(10, 15.5f, 2)).GetComponent<GardenBed>();
            Do("press B_cell 10", "press B_use");
            Assert.NotNull(near.plant);
            GardenBed next = Place(BUILD_GARDEN, new Vector3(10, 15.5f, 4)).GetComponent<GardenBed>();
            Use(10);
            Assert.NotNull(next.plant);
            Assert.Null(far.plant);
            Assert.Equal(0, Count(RES_SEEDS_MELON));
        }
    }
}
