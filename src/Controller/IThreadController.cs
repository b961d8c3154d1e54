/*
 * Task queue contract: tasks go in with a priority, a type and optional insertion at the head, are
 * counted and cleared by priority or type, and can be sent to the main thread.
 */
using System;
using Planet.Enums.Thread;

namespace Planet.Controller
{
	public interface IThreadController
	{
		bool IsMainThread { get; }
		void AddTask(Action task, Priority priority = Priority.Normal, TaskType type = TaskType.Default, bool toHead = false);
		int TasksCount { get; }
		int TasksCountByPriority(Priority priority);
		int TasksCountByPriorityAndType(Priority priority, TaskType type);
		void Clear();
		void Clear(TaskType type);
		void AddTaskToMainThread(Action task, bool toHead = false, TaskType taskType = TaskType.Default);
		void Destroy();
	}
}
