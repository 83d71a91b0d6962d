/*
 * Drives task progress straight through TaskManager.Instance.SendTask and reads the payout from
 * the board count and Player.Exp. The task screen is then opened and its daily tab flag switched,
 * and the TaskPanel objects in the scene are counted to see that each switch rebuilds the list.
 */
using System.Linq;
using Xunit;
using static Survival.ItemType;
using Object = UnityEngine.Object;

namespace Survival.Tests
{
    /// <summary>
    /// Task progress and rewards, and the task screen's tabs.
    /// </summary>
    public class TaskTests : GameTest
    {
        [Fact]
        public void TaskPaysItsRewardOnceOnly()
        {
            Do("press SkipTutorial");
            TaskManager.Instance.SendTask(TaskType.Mine_wood, 1);
            TaskManager.Instance.SendTask(TaskType.Mine_wood, 1);
            // After two sends of 1, no boards have been paid yet.
            Assert.Equal(0, Count(RES_WOOD_BOARD));
            TaskManager.Instance.SendTask(TaskType.Mine_wood, 1);
            Do("wait 1");
            TaskManager.Instance.SendTask(TaskType.Mine_wood, 3);
            Do("wait 1");
            // Both totals equal a single payout of 2 boards and 20 experience, although a further
            // send of 3 came after it.
            Assert.Equal((2, 20), (Count(RES_WOOD_BOARD), Player.Exp));
        }

        [Fact]
        public void TaskTabsRebuildTheirPanelsWithoutStacking()
        {
            Do("press SkipTutorial", "press TaskCanvas", "press TaskDaily True", "press TaskDaily True");
            // Pressing the daily tab twice still leaves three panels, so the second press replaced
            // the first set rather than adding to it.
            Assert.Equal(3, Object.FindObjectsOfType<TaskPanel>().Length);
            Assert.Equal(Gui.b_active, Gui.b_daily_im.sprite);
            Do("press TaskDaily False");
            // The other tab builds five panels, and the content height of 510 checked below is
            // sized for this list.
            Assert.Equal(5, Object.FindObjectsOfType<TaskPanel>().Length);
            TaskPanel fish = Gui.current_tasks[0];
            Assert.Equal("Catch a fish", fish.description.text);
            Assert.Equal(new[] { "FOOD_SOUP_FISH", "RES_ARROW" }, new[] { fish.rewardImage[1].sprite.name, fish.rewardImage[2].sprite.name });
            Assert.Equal(new[] { "x1", "x5" }, new[] { fish.rewardText[1].text, fish.rewardText[2].text });
            // The second task's first reward slot is hidden, because that task has fewer rewards
            // than the fish task.
            Assert.False(Gui.current_tasks[1].rewardImage[1].gameObject.activeSelf);
            Assert.Equal(510, Gui.task_content.sizeDelta.y);
        }
    }
}
