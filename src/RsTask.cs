using UnityEngine;
using System.Collections;
using ZenteDex;
using ZenteDex.Network;
using System.Collections.Generic;

/// <summary>
/// Global wrapper around a single RsTaskGroup. Adding to a group that can no longer take tasks
/// starts it again with a one-off begin key.
/// </summary>
public class RsTask
{
	public const int TICK_TASK_AMOUNT = 1;
	public const int MINI_TASK_AMOUNT = 10;
	public const int SMALL_TASK_AMOUNT = 100;
	public const int MEDIUM_TASK_AMOUNT = 500;
	public const int DEFAULT_TASK_AMOUNT = 1000;
	public const int LARGE_TASK_AMOUNT = 10000;

	private static RsTask m_instance = null;
	public static RsTask Get {
		get {
			if (m_instance == null) {
				m_instance = new RsTask();
				m_instance.InitTask();
			}
			return RsTask.m_instance;
		}
	}

	public RsTaskGroup TaskGroup;

	public RsTaskGroup RequestTaskGroup {
		get {
			return TaskGroup;
		}
	}

	public string strRequestBeginKey = "Request";

	public bool CanAddTask {
		get {
			if (TaskGroup != null) {
				return TaskGroup.CanAddTask;
			}
			return false;
		}
	}

	/// <summary>
	///  사용할 그룹 초기화 
	/// </summary>
	public void InitTask()
	{
		if (TaskGroup == null) {
			// The main group is created with the third argument false, unlike the throwaway "Once"
			// groups, which pass true.
			TaskGroup = RsTaskGroup.MakeTaskGroup("Global.MainTaskGroup", null, false);
		}
	}

	/// <summary>
	/// 전역 변수의 Task Group
	/// </summary>
	/// <param name="beginKey"></param>
	/// <param name="print"></param>
	/// <returns></returns>
	public bool BeginTaskGroup(string beginKey, RsProgressPrint print = null)
	{
		if (TaskGroup == null) {
			TaskGroup = RsTaskGroup.MakeTaskGroup("Global.MainTaskGroup", print, false);
		}

		return TaskGroup.Begin(beginKey, print);
	}

	/// <summary>
	/// 리스트 순서대로 다음에 넣는다.
	/// </summary>
	/// <param name="taskList"></param>
	/// <returns></returns>
	public bool AddTaskAtNextList(List<RsTask_Base> taskList)
	{
		// One failed add does not stop the loop. The result is false if any add failed.
		bool is_ret = true;
		RsTask_Base prevTask = null;

		for (int i = 0; i < taskList.Count; ++i) {
			RsTask_Base task = taskList[i];
			// The first task goes right after the current one, and each later task goes after the
			// one before it. This keeps the list order instead of reversing it.
			if (prevTask == null) {
				if (AddTaskAtNext(task) == false) {
					is_ret = false;
				}
			}
			else {
				if (InsertTaskAtNext(prevTask, task) == false) {
					is_ret = false;
				}
			}
			prevTask = task;
		}
		return is_ret;
	}

	/// <summary>
	/// 그룹에 task를 추가한다.
	/// </summary>
	/// <param name="task"></param>
	/// <returns></returns>
	public bool AddTaskAtNext(RsTask_Base task)
	{
		if (TaskGroup == null) {
			// Without a main group the task still runs in a temporary group, but false is returned
			// because it did not join the main group.
			RsTaskGroup group = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtNext Once", null, true);
			if (group.Begin("Global.AddTaskAtNext Once")) {
				group.AddTaskAtNext(task);
				group.Play("Global.AddTaskAtNext Once");
			}
			return false;
		}

		if (TaskGroup.CanAddTask) {
			return TaskGroup.AddTaskAtNext(task);
		}

		// 만약 종료된 그룹이라면 다시 그룹을 Begin 시켜준다.
		if (TaskGroup.Begin("Global.MainTaskGroup.Once")) {
			TaskGroup.AddTaskAtNext(task);
			TaskGroup.Play("Global.MainTaskGroup.Once");
			return true;
		}

		return false;
	}

	/// <summary>
	/// 그룹에 task를 추가한다.
	/// </summary>
	/// <param name="task"></param>
	/// <returns></returns>
	public bool InsertTaskAtNext(RsTask_Base targetTask, RsTask_Base task)
	{
		if (TaskGroup == null || !TaskGroup.CanAddTask) {
			return false;
		}
		return TaskGroup.InsertTaskAtNext(targetTask, task);
	}

	/// <summary>
	/// 그룹 맨 앞에 task를 추가한다.
	/// </summary>
	/// <param name="task"></param>
	/// <returns></returns>
	public bool AddTaskAtFirst(RsTask_Base task)
	{
		if (TaskGroup == null) {
			RsTaskGroup group = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtFirst Once", null, true);
			if (group.Begin("Global.AddTaskAtFirst Once")) {
				// This temporary group holds only this task, so adding it next is the same as
				// adding it first.
				group.AddTaskAtNext(task);
				group.Play("Global.AddTaskAtFirst Once");
			}
			return false;
		}

		if (TaskGroup.CanAddTask) {
			return TaskGroup.AddTaskAtFirst(task);
		}

		if (TaskGroup.Begin("Global.MainTaskGroup.Once")) {
			// Once the group is restarted it is empty, so adding next puts the task first.
			TaskGroup.AddTaskAtNext(task);
			TaskGroup.Play("Global.MainTaskGroup.Once");
			return true;
		}

		return false;
	}

	/// <summary>
	///  task list을 뒤에 추가한다.
	/// </summary>
	/// <param name="taskList"></param>
	/// <returns></returns>
	public bool AddTaskAtLastList(List<RsTask_Base> taskList)
	{
		bool is_ret = true;
		for (int i = 0; i < taskList.Count; ++i) {
			RsTask_Base task = taskList[i];
			if (AddTaskAtLast(task) == false) {
				is_ret = false;
			}
		}
		return is_ret;
	}

	/// <summary>
	///  그룹 맨 뒤에 task를 추가한다.
	/// </summary>
	/// <param name="task"></param>
	/// <returns></returns>
	public bool AddTaskAtLast(RsTask_Base task)
	{
		if (TaskGroup == null) {
			RsTaskGroup group = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtLast Once", null, true);
			if (group.Begin("Global.AddTaskAtLast Once")) {
				group.AddTaskAtNext(task);
				group.Play("Global.AddTaskAtLast Once");
			}
			return false;
		}

		if (TaskGroup.CanAddTask) {
			return TaskGroup.AddTaskAtLast(task);
		}

		if (TaskGroup.Begin("Global.MainTaskGroup.Once")) {
			TaskGroup.AddTaskAtLast(task);
			TaskGroup.Play("Global.MainTaskGroup.Once");
			return true;
		}

		return false;
	}

	/// <summary>
	///  TackGroup 실행하기
	/// </summary>
	/// <param name="beginKey"></param>
	/// <returns></returns>
	public bool PlayTaskGroup(string beginKey)
	{
		if (TaskGroup == null) {
			RsDebug.Fabric_Critical_Exception("Global.PlayTaskGroup < TaskGroup is null !!!>");
			return false;
		}
		return TaskGroup.Play(beginKey);
	}

	/// <summary>
	/// TaskGroup의 프로그레스바 활용시 바인딩.
	/// ex) TaskGroup.BeginTaskGroup() -> RsTask.Get.ApplyProgressPrint(RsProgressPrintMgr.Get.alert) -> RsTask.Get.AddTaskToLast() || [...] -> RsTask.Get.PlayTaskGroup()
	/// </summary>
	/// <param name="print"></param>
	public void ApplyProgressPrint(RsProgressPrint print)
	{
		if (TaskGroup != null) {
			TaskGroup.ApplyProgressPrint(print);
		}
	}

	/// <summary>
	/// RsTaskGroup을 쓰지 않고, StartCoroutine처럼 바로 실행되는 Task들 처리.
	/// (실시간성 Task는 RsTask 내부의 RequestTaskGroup 사용.)
	/// 
	/// ※ 샘플
	/// RsTask.Get.Request(Event_Money(), true, "Event_Money 2147483641");
	/// 
	/// </summary>
	public bool Request(IEnumerator RequestEnumerator, bool allowSameName = false, string addName = null, int myAmount = 100, int childAmount = 0)
	{
		// If the begin succeeds, the group was idle and this request starts it. Otherwise the
		// group is busy and the request is queued next, unless a task with the same request name
		// is already present and allowSameName is false.
		if (BeginTaskGroup(strRequestBeginKey)) {
			AddTaskAtLast(new RsTask_Enumerator(RequestEnumerator, addName, myAmount, childAmount));
			PlayTaskGroup(strRequestBeginKey);
		}
		else {
			RsTask_Base task = new RsTask_Enumerator(RequestEnumerator, addName, myAmount, childAmount);
			if (allowSameName || !TaskGroup.IsHaveSameRequestName(task.RequestString())) {
				AddTaskAtNext(task);
			}
		}

		// Always returns true, even when a duplicate request was skipped.
		return true;
	}

	/// <summary>
	///  코루틴
	/// </summary>
	public static Coroutine StartCoroutine(System.Collections.IEnumerator routine)
	{
		return RsTaskGroupManager.Get.StartCoroutine(routine);
	}

	public static Coroutine StartCoroutine(RsTask_Base task)
	{
		// Runs the task directly with no progress print and no owner group.
		return RsTaskGroupManager.Get.StartCoroutine(task._DoTask(null));
	}
}
