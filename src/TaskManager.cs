/*
 * Tasks is one sub-goal: a type, its progress, a target and a done flag. TaskManager sends every
 * progress event to each Task in its list, and each Task keeps only what matches its sub-goals. It
 * also counts daily and non-daily tasks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival{
	[System.Serializable]
	public class Tasks{
		public TaskType taskType;
		public float current_value;
		public float needed_value;
		public bool isCompleted;	

	}

public class TaskManager : MonoBehaviour
{
	private static TaskManager instance;
	public static TaskManager Instance{
		get{return instance;}
	}

	public List<Task> taskList;


	void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// TaskType.Null is dropped here so it never advances any task.
	/// </summary>
	public void SendTask(TaskType taskType, float value){
		if(taskType != TaskType.Null){
			for(int i = 0;i < taskList.Count; i++){
				// Each Task gets the event and ignores types it has no unfinished sub-goal for.
				taskList[i].SetTaskValue(taskType, value);
			}
		}
	}

	/// <summary>
	/// Counts the entries marked as daily tasks; GetCountNotDaily counts the rest, so the two
	/// always add up to taskList.Count.
	/// </summary>
	public int GetCountDaily(){
		int t = 0;
		for(int i=0;i< taskList.Count;i++){
			if(taskList[i].dailyTask == true){
				t++;
			}
		}
		return t;
	}

	public int GetCountNotDaily(){
		int t = 0;
		for(int i=0;i< taskList.Count;i++){
			if(taskList[i].dailyTask == false){
				t++;
			}
		}
		return t;
	}

}
}
