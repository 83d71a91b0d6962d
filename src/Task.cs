/*
 * TaskData is a save snapshot with fixed 50-slot arrays. A Task holds a list of sub-goals:
 * SetTaskValue advances the matching unfinished ones, and once every sub-goal is done the task
 * marks itself complete and pays out exp and items a single time. GetData and SetData carry
 * progress across a save and load, one array slot per sub-goal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival{
	[System.Serializable]
	public class TaskData{
		public bool isCompleted;
		/// <summary>
		/// These sizes cap a Task at 50 sub-goals in the saved data.
		/// </summary>
		public bool[] tasksCompleted = new bool[50];
		public float[] tasksValue = new float[50];
	}

	[System.Serializable]
	public class TaskReward{
		public ItemType itemType;
		public int count;
	}

	public class Task : MonoBehaviour {
		public List<string> lname;	
		[SerializeField] private bool isCompleted;	
		public List<Tasks> taskList;
		public List<TaskReward> rewardItems;
		public int rewardExp;
		public bool dailyTask;

		void Start(){
			
		}

		public bool IsCompleted(){return isCompleted;}
		
		public void SetTaskValue(TaskType taskType, float value){
			if(!isCompleted){
				for(int i=0;i< taskList.Count;i++){
					// Every unfinished entry of the given type advances, so two sub-goals of one
					// type progress together.
					if(taskList[i].taskType == taskType && !taskList[i].isCompleted){
						taskList[i].current_value += value;
						// For example, needed 5 and current 4 plus a value of 1 gives 5, which
						// completes the sub-goal.
						if(taskList[i].current_value >= taskList[i].needed_value){
							taskList[i].isCompleted = true;
							CheckForComplite();
						}
					}
				}
			}
		}

		private void CheckForComplite(){
			bool v = true;
			for(int i=0;i< taskList.Count;i++){
				if(!taskList[i].isCompleted){
					v = false;
				}
			}
			// The reward is paid once: after this is true, the guard at the top of SetTaskValue
			// stops further progress.
			isCompleted = v;
			if(isCompleted){
				RewardPlayer();
			}
		} 

		private void RewardPlayer(){
			Player player = GameManager.Instance.player;
			player.GainExp(rewardExp);
			for(int i=0;i< rewardItems.Count;i++){
				Inventory.Instance.AddItem(rewardItems[i].itemType, rewardItems[i].count);
			}

			NotificationManager.Instance.ShowTaskNot();
		}

		public TaskData GetData(){
			TaskData taskData = new TaskData();
			taskData.isCompleted = isCompleted;
			// A completed task saves only its flag and leaves the arrays at their defaults.
			if(!isCompleted){
				for(int i=0;i< taskList.Count;i++){
					taskData.tasksCompleted[i] = taskList[i].isCompleted;
					if(taskList[i].isCompleted == false){
						// A finished sub-goal saves 0 as its value. This is harmless because
						// SetData restores only the values of unfinished sub-goals.
						taskData.tasksValue[i] = taskList[i].current_value;
					}
				}
			}
			return taskData;
		}

		public void SetData(TaskData taskData){
			isCompleted = taskData.isCompleted;
			if(isCompleted == false){
				for(int i=0;i< taskList.Count;i++){
					// The saved arrays must cover every index in taskList.
					taskList[i].isCompleted = taskData.tasksCompleted[i];
					if(taskList[i].isCompleted == false){
						taskList[i].current_value = taskData.tasksValue[i];
					}
				}
			}
		}
	}
}
