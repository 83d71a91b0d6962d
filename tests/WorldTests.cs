/*
 * Sets world time and weather through WorldManager, waits in game time, then reads the HUD clock,
 * RenderSettings fog and the sun light. Weather is changed by pressing SetDust and SetFog and
 * checked after waits of 10.5 seconds, long enough for one blend to finish.
 */
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
    /// <summary>
    /// The clock's carries and the weather's blends.
    /// </summary>
    public class WorldTests : GameTest
    {
        [Fact]
        public void ClockCarriesFrom2350IntoTheNextDay()
        {
            WorldManager.Instance.SetTime(new WorldTime { day = 1, hour = 23, minute = 50 });
            Do("press SkipTutorial", "wait 10");
            // Ten seconds from 23:50 on day 1 reach midnight, so the clock shows 00:00 and the day
            // becomes 2.
            Assert.Equal(("00:00", "2"), (Gui.t_time.text, Gui.t_day.text));
        }

        [Fact]
        public void WeatherChangeMidBlendIsDroppedAndDustToFogPassesThroughSunny()
        {
            Weather weather = WorldManager.Instance.weather;
            Do("press SkipTutorial", "press SetDust", "press SetFog", "wait 10.5");
            Assert.Equal(EWeather.Dust, weather.weatherType);
            // The SetFog pressed during the dust blend is dropped, so the blend ends as Dust with
            // a fog end of 100.
            Assert.Equal(100, RenderSettings.fogEndDistance, 3);
            Do("press SetFog", "wait 10.5");
            // A second SetFog first goes to the sunny values, with fog end 250 and the dust
            // particles off. Only after another 10.5 seconds does it reach fog at 150, with sun
            // intensity 0.8 and shadow strength 0.7.
            Assert.Equal(250, RenderSettings.fogEndDistance, 3);
            Assert.False(weather.dustSpec.particle.gameObject.activeSelf);
            Do("wait 10.5");
            Assert.Equal(150, RenderSettings.fogEndDistance, 3);
            Assert.Equal((0.8f, 0.7f), (WorldManager.Instance.sun.intensity, WorldManager.Instance.sun.shadowStrength));
            Assert.Equal(EWeather.Fog, weather.weatherType);
        }
    }
}
