/*
 * Starts the Game scene and plays the player's side from text commands on standard input, one per
 * line, until input ends. Main fixes the culture, sets the continue flag, registers and loads the
 * scene, and runs one frame before reading any command. Command splits each line into words and
 * numbers and maps it onto the engine host: button clicks and slider moves through the GameScene
 * tables, input axes, direct rotations, held attacks and waits. Show reads the GUI and
 * notification managers, partly by reflection over their public fields, and prints what a player
 * would see.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Survival.Example
{
    /// <summary>
    /// The start: loads the Game scene (a saved game with --continue) and plays the player's part
    /// from commands read one a line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Parsing and printing use the invariant culture, so numbers read and print with a dot
            // whatever the machine's locale; 0.25 prints as "0.25", not "0,25".
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The absent menu's continue button sets "m" to 1.
            PlayerPrefs.SetInt("m", System.Array.IndexOf(args, "--continue") >= 0 ? 1 : 0);
            GameScene.Register();
            SceneManager.LoadScene("Game");
            // One frame runs before the first command, so the loaded scene has already run a frame
            // by then.
            EngineHost.RunFrame();
            string line;
            // ReadLine returns null at the end of input, which ends the loop and the program.
            while ((line = System.Console.ReadLine()) != null)
            {
                Command(line);
            }
        }

        /// <summary>
        /// Runs one command line (the tests type theirs through here too).
        /// </summary>
        public static void Command(string line)
        {
            line = line.Trim();
            // Runs of spaces collapse, so "  move 1   0 2 " gives the four words move, 1, 0 and 2.
            string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                return;
            }
            // f[0] is never parsed, and a word that fails to parse leaves 0, so "wait x" waits 0.
            float[] f = new float[w.Length];
            for (int i = 1; i < w.Length; i++)
            {
                float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f[i]);
            }
            try
            {
                if (w[0] == "press" && w.Length > 1)
                {
                    // The button name is everything after "press", with inner spaces kept, so
                    // "press RewardStats 0" looks up "RewardStats 0". Substring(5) is safe because
                    // the line is trimmed and its first word is exactly "press".
                    Press(line.Substring(5).Trim());
                }
                else if (w[0] == "slide" && w.Length == 3)
                {
                    Slide(w[1], f[2]);
                }
                else if (w[0] == "move" && w.Length == 4)
                {
                    // The axes are held for the given run length and then reset to 0; otherwise
                    // movement would carry on into later commands.
                    EngineHost.SetAxis("DX", f[1]);
                    EngineHost.SetAxis("DY", f[2]);
                    EngineHost.Run(f[3]);
                    EngineHost.SetAxis("DX", 0);
                    EngineHost.SetAxis("DY", 0);
                }
                else if (w[0] == "turn" && w.Length == 3)
                {
                    // Yaw is set on the player body and pitch on the camera's local rotation, both
                    // at once rather than over time.
                    GameManager.Instance.player.transform.rotation = Quaternion.Euler(0, f[1], 0);
                    Camera.main.transform.localRotation = Quaternion.Euler(f[2], 0, 0);
                }
                else if (w[0] == "attack" && w.Length == 2)
                {
                    // The attack is held for the given run length and then released, so one
                    // command can cover several cooldowns.
                    GameManager.Instance.player.AttackOn();
                    EngineHost.Run(f[1]);
                    GameManager.Instance.player.AttackOff();
                }
                else if (w[0] == "wait" && w.Length == 2)
                {
                    EngineHost.Run(f[1]);
                }
                else if (w[0] == "show" && w.Length == 1)
                {
                    Show();
                }
                else
                {
                    // This branch also catches a known word with the wrong number of arguments,
                    // such as "wait" with no number.
                    System.Console.WriteLine("unknown command: " + line);
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are printed and swallowed, so one failing command does not stop the
                // read loop.
                System.Console.Error.WriteLine("error in '" + line + "': " + e);
            }
        }

        static void Press(string name)
        {
            if (!GameScene.Buttons.TryGetValue(name, out List<Button> buttons))
            {
                System.Console.WriteLine("no button " + name);
            }
            // The first of that name that can be clicked now takes the click.
            else if (!buttons.Exists(EngineHost.Click))
            {
                System.Console.WriteLine("button " + name + " refused (disabled or hidden)");
            }
            else
            {
                // A click is taken during a frame; the rest of that frame runs after it.
                EngineHost.RunFrame();
            }
        }

        static void Slide(string name, float value)
        {
            if (!GameScene.Sliders.TryGetValue(name, out Slider slider))
            {
                System.Console.WriteLine("no slider " + name);
            }
            else if (!EngineHost.Slide(slider, value))
            {
                System.Console.WriteLine("slider " + name + " refused (disabled or hidden)");
            }
            else
            {
                // As with a press, one frame runs after an accepted slide.
                EngineHost.RunFrame();
            }
        }

        /// <summary>
        /// Prints the screen: open canvases, the player's bars, the clock and weather, the inventory,
        /// the HUD elements that come and go, what is within 15 units, every visible text by field
        /// name, the pop-ups, and the map markers or task panels while those screens are open.
        /// </summary>
        static void Show()
        {
            GUIManager g = GUIManager.Instance;
            // Before the scene has loaded, neither manager instance exists.
            if (g == null || GameManager.Instance == null)
            {
                System.Console.WriteLine("no game scene");
                return;
            }
            Player p = GameManager.Instance.player;
            List<string> list = new List<string>();
            // Reflection reads every public field of GUIManager, and the names of the Canvas
            // fields that are set and enabled are listed.
            foreach (FieldInfo field in typeof(GUIManager).GetFields())
            {
                if (field.GetValue(g) is Canvas canvas && canvas != null && canvas.enabled)
                {
                    list.Add(field.Name);
                }
            }
            Print("canvases: " + string.Join(", ", list));
            Vector3 pos = p.transform.position;
            // Argument {10} follows the state, giving for example "Walking (can't move)" while the
            // controller is disabled; "Riding" replaces the state whenever a mount is set.
            Print(string.Format("player: hp {0:0.00} satiety {1:0.00} exp {2} level {3} | {4}{10} at ({5:0.0}, {6:0.0}, {7:0.0}) yaw {8:0} | holds {9}",
                p.Hp, p.Satiety, p.Exp, p.Level, p.current_mount != null ? "Riding" : p.playerState.ToString(), pos.x, pos.y, pos.z,
                p.transform.eulerAngles.y, WeaponManager.Instance.current_weapon.GetItemType(),
                p.GetComponent<CharacterController>().enabled ? "" : " (can't move)"));
            Print("clock: " + g.t_time.text + " day " + g.t_day.text + " (time scale " + Time.timeScale + ")");
            WorldManager w = WorldManager.Instance;
            Color fog = RenderSettings.fogColor;
            Print(string.Format("weather: {0}, fog {1:0} colour ({2:0.00}, {3:0.00}, {4:0.00}), light {5:0.00} shadows {6:0.00}{7}",
                w.weather.weatherType, RenderSettings.fogEndDistance, fog.r, fog.g, fog.b, w.sun.intensity, w.sun.shadowStrength,
                w.weather.dustSpec.particle.gameObject.activeSelf ? ", dust" : ""));
            list.Clear();
            // Inventory cell i is matched to accent i, and "selected" is printed only while the
            // inventory canvas is enabled.
            for (int i = 0; i < Inventory.Instance.items.Count; i++)
            {
                InventoryCell cell = Inventory.Instance.items[i];
                list.Add(string.Format("{0} x{1} ({2:0.00}){3}", cell.itemType, cell.count, cell.uses,
                    g.inv_canvas.enabled && g.inv_accent[i].gameObject.activeSelf ? " selected" : ""));
            }
            Print("inventory: " + string.Join(", ", list));

            NotificationManager n = NotificationManager.Instance;
            list.Clear();
            Shown(list, "aim", g.aim);
            Shown(list, "dmgImage", g.dmgImage);
            Shown(list, "fishing_bg", g.fishing_bg, g.fishing_fill);
            Shown(list, "tool_hp_bg", g.tool_hp_bg, g.tool_hp_feel);
            Shown(list, "taskNotification", g.taskNotification);
            Shown(list, "ToPlace", g.b_toPlace.image);
            Shown(list, "SetGameMode", g.b_build_exit.image);
            Shown(list, "B_Map_Canv", g.map_button.image);
            // Only the first reward element of each kind is checked.
            Shown(list, "RewardStats 0", g.hp_rewards[0].GetComponent<Image>());
            Shown(list, "RewardStats 1", g.sat_rewards[0].GetComponent<Image>());
            Shown(list, "im_desc", n.im_desc, n.TargetHpBar);
            if (Visible(n.b_item_action.image))
            {
                // The action is the sprite's index in interactingItemSprites cast to
                // InteractingType; a sprite missing from the list gives -1, which prints as "-1".
                list.Add("ItemDoAction " + (InteractingType)n.interactingItemSprites.IndexOf(n.b_item_action.image.sprite));
            }
            Print("shown: " + string.Join(", ", list));

            list.Clear();
            List<string> notes = new List<string>();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                // Notifications are gathered at any distance, reading the object's own Text if it
                // has one and the Notification's text field otherwise.
                if (b is Notification || b is XpNotification)
                {
                    notes.Add(b.GetComponent<Text>() ? b.GetComponent<Text>().text : ((Notification)b).text.text);
                }
                float d = Vector3.Distance(b.transform.position, pos);
                // Only objects within 15 units, measured in 3D from the player, are named, and the
                // first matching type in the chain decides the label. A dead mob 3.2 units away
                // prints as its name, then "dead 3.2m".
                string s = d > 15 ? null : b is Mobs m ? m.GetName() + " " + (m.IsAlive() ? m.mobBeh.ToString() : "dead")
                    : b is Pet pet ? "pet " + pet.petType : b is Load load ? load._name : b is LootItem ? b.GetComponent<Item>().GetName()
                    : b is Plant plant ? plant.itemType + " grown " + plant.mesh.transform.localScale.x.ToString("0.00")
                    : b is Chest chest ? "chest holding " + chest.items.Count : b is Tree ? "tree" : b is Door door ? "door at " + door.rotateObj.localEulerAngles.y.ToString("0") + " deg" : null;
                if (s != null)
                {
                    list.Add(s + " " + d.ToString("0.0") + "m");
                }
            }
            Print("near: " + string.Join(", ", list));
            Texts(g);
            Texts(n);
            if (notes.Count > 0)
            {
                Print("notes: " + string.Join(" | ", notes));
            }
            if (g.map_canvas.enabled)
            {
                list.Clear();
                // Each map marker prints with its name and local x and y rounded to whole units.
                for (int i = 0; i < g.i_map.transform.childCount; i++)
                {
                    Transform marker = g.i_map.transform.GetChild(i);
                    list.Add(string.Format("{0} ({1:0}, {2:0})", marker.name, marker.localPosition.x, marker.localPosition.y));
                }
                Print("map: " + string.Join(", ", list));
            }
            if (g.task_canvas.enabled)
            {
                foreach (TaskPanel panel in g.current_tasks)
                {
                    list.Clear();
                    // There are three reward slots. Slot 0 is labelled "exp" and the others take
                    // the sprite name; Trim drops the trailing space when a reward text is empty.
                    for (int i = 0; i < 3; i++)
                    {
                        if (panel.rewardImage[i].gameObject.activeSelf)
                        {
                            list.Add(((i == 0 ? "exp " : panel.rewardImage[i].sprite.name + " ") + panel.rewardText[i].text).Trim());
                        }
                    }
                    Print("  task: " + panel.description.text + " [" + string.Join(", ", list) + "] "
                        + (panel.isCompleImage.sprite == g.task_complete_sprite ? "done" : "not done"));
                }
            }
        }

        static void Shown(List<string> list, string name, Image image, Image fill = null)
        {
            if (Visible(image))
            {
                // With a fill image the amount follows the name to two decimals, as in "fishing_bg
                // 0.40".
                list.Add(fill == null ? name : name + string.Format(" {0:0.00}", fill.fillAmount));
            }
        }

        /// <summary>
        /// Every visible, non-empty Text field (and Text array element) of a manager.
        /// </summary>
        static void Texts(MonoBehaviour manager)
        {
            // All public fields are scanned. A null array fails the Text[] pattern and is skipped,
            // and null elements fail Visible.
            foreach (FieldInfo field in manager.GetType().GetFields())
            {
                object value = field.GetValue(manager);
                if (value is Text text)
                {
                    PrintText(field.Name, text);
                }
                else if (value is Text[] texts)
                {
                    for (int i = 0; i < texts.Length; i++)
                    {
                        PrintText(field.Name + "[" + i + "]", texts[i]);
                    }
                }
            }
        }

        static void PrintText(string name, Text text)
        {
            if (Visible(text) && !string.IsNullOrEmpty(text.text))
            {
                // Line breaks become " / ", so each text stays on one output line.
                Print("  " + name + ": " + text.text.Replace("\n", " / "));
            }
        }

        /// <summary>
        /// Enabled, on an active object, and under no disabled canvas.
        /// </summary>
        static bool Visible(Behaviour element)
        {
            // Unity's overloaded == treats a destroyed component as null here.
            if (element == null || !element.enabled || !element.gameObject.activeInHierarchy)
            {
                return false;
            }
            // The walk starts at the element itself and climbs through every ancestor, so any
            // disabled Canvas on the way hides the element.
            for (Transform t = element.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        static void Print(string s)
        {
            // All screen output goes through here to standard output, while errors go to standard
            // error in Command.
            System.Console.WriteLine(s);
        }
    }
}
