using System;
using System.IO;
using Survival;
using Survival.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Survival.Tests
{
    /// <summary>
    /// Each test starts from empty prefs and a fresh load of the Game scene that the example
    /// builds, and drives it with the example's own commands. The engine logs exceptions from
    /// game code instead of throwing them, so any logged exception fails the test.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "survival-tests-" + Environment.ProcessId + ".json");
        readonly StringWriter errors = new StringWriter();
        readonly TextWriter stderr = Console.Error;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
            Console.SetError(errors);
            EngineHost.Reset();
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(1);
            Start();
        }

        /// <summary>
        /// Loads the scene as the example does and runs its first frame (GameManager.Start).
        /// </summary>
        protected void Start(bool continueGame = false)
        {
            PlayerPrefs.SetInt("m", continueGame ? 1 : 0);
            GameScene.Register();
            SceneManager.LoadScene("Game");
            EngineHost.RunFrame();
        }

        public void Dispose()
        {
            Console.SetError(stderr);
            EngineHost.Reset();
            Assert.DoesNotContain("Exception", errors.ToString());
        }

        protected static Player Player { get { return GameManager.Instance.player; } }
        protected static GUIManager Gui { get { return GUIManager.Instance; } }

        /// <summary>
        /// A line as typed to the example: press, move, turn, attack, wait, show.
        /// </summary>
        protected static void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Command(line);
            }
        }

        /// <summary>
        /// Clicks a button and tells whether it took the click (enabled and shown).
        /// </summary>
        protected static bool Press(string name)
        {
            return GameScene.Buttons[name].Exists(EngineHost.Click);
        }

        protected static int Count(ItemType itemType)
        {
            return Inventory.Instance.ItemCount(itemType);
        }

        /// <summary>
        /// Puts the player at a point facing yaw/pitch, as a walk and a turn would.
        /// </summary>
        protected static void Stand(float x, float z, float yaw, float pitch)
        {
            Player.transform.position = new Vector3(x, GameScene.PlayerStart.y, z);
            Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "turn {0} {1}", yaw, pitch));
        }
    }
}
