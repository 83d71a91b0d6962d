/*
 * Checks that a chosen language reaches pop-ups, mob names, shop and task texts and switches back,
 * and that before any choice the UI culture at start sets the language.
 */
using System.Globalization;
using Xunit;
using static Survival.ItemType;
using static Survival.Tests.GameSystemTests;
using UnityEngine;

namespace Survival.Tests
{
    /// <summary>
    /// A language choice reaching texts, names and lists; the system language before any choice.
    /// </summary>
    public class LocalizationTests : GameTest
    {
        [Fact]
        public void LanguageReachesTranslationsNamesAndListsAndSwitchesBack()
        {
            // Language 1 gives the Russian texts asserted below, and language 0 gives the English
            // ones.
            Do("press SkipTutorial", "press SetLanguage 1");
            Inventory.Instance.AddItem(RES_WOOD, 3);
            Assert.Equal("Дерево  x3", Find<Notification>().text.text);
            Assert.Equal("Волк", Find<Wolf>().GetName());
            Do("press ShopCanvas");
            Assert.Equal("10 Дерево\n10 Камень", Gui.shop_count[0].text);
            Do("press ShopCanvas", "press TaskCanvas");
            Assert.Equal("Поймай рыбу", Gui.current_tasks[0].description.text);
            Do("press TaskCanvas", "press SetLanguage 0");
            Assert.Equal("Saving...", Gui.t_saving.text);
            Assert.Equal("Wolf", Find<Wolf>().GetName());
        }

        [Fact]
        public void BeforeAnyChoiceTheSystemLanguageDecides()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                // The culture is changed only around the reset and start and is restored in
                // finally, so a failing start does not leave ru-RU in place for later tests.
                CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
                EngineHost.Reset();
                Start();
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
            // The culture has already been restored here, so the language must have been fixed
            // during Start.
            Assert.Equal(ELang.Russian, LocalizationManager.Instance.language);
            Assert.Equal("Сохранение...", Gui.t_saving.text);
        }
    }
}
