/*
 * Runs queued actions on background workers, one for each priority index, and on the main thread
 * from Update. AddTask puts a task in the list of the worker whose index matches its priority, or
 * in the main-thread list, and wakes that worker through its event. Workers take tasks from the
 * front and run them under a shared lock, so only one worker task runs at a time. While a
 * non-Critical worker runs a task, workers with a greater priority value that are not Critical
 * drop to the lowest OS priority. Destroy sets the terminated flag, clears every list and wakes
 * all workers so they return.
 */
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Logger = Planet.Tools.Logger;
using ThreadPriority = System.Threading.ThreadPriority;

namespace Planet.Controller
{
    public class ThreadController : TestableComponent, IThreadController
    {
        public const int CriticalChunkLoadThreadCount = 30;

        private const ThreadPriority WorkingThreadPriority = ThreadPriority.Normal;

        /// <summary>
        /// Captured in the constructor, so IsMainThread is true only on the thread that built the
        /// controller.
        /// </summary>
        private readonly Thread _mainThread;
        /// <summary>
        /// Indexed by (int)Priority, with one entry for each enum value except the last.
        /// </summary>
        private readonly ThreadProcess[] _threads;
        private bool _isTerminated;
        /// <summary>
        /// Held around each worker task, so at most one worker task runs at any time.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Filled from any thread under its own lock and drained by Update.
        /// </summary>
        private readonly List<InputTask> _mainThreadTasks = new List<InputTask>();
        private readonly Stopwatch _timeout = new Stopwatch();

        #region Constructor

        public ThreadController([Specify(Path = "Scripts")] TestableGameObject obj) : base(obj)
        {
            _mainThread = Thread.CurrentThread;

            // Example: an enum with five values gives four workers, each carrying Priority
            // (Priority)i and named after it; as background threads they do not keep the process
            // alive.
            _threads = new ThreadProcess[Enum.GetValues(typeof(Priority)).Length - 1];
            for (var i = 0; i < _threads.Length; i++)
            {
                _threads[i] = new ThreadProcess(
                                    new Thread(WorkerThread){
                                        IsBackground = true,
                                        Priority = WorkingThreadPriority,
                                        Name = ( (Priority) i ).ToString(),
                                    },
                                    new List<InputTask>(),
                                    (Priority)i);
                // Each worker receives a boxed copy of its ThreadProcess struct, which refers to
                // the same list and event as the array entry.
                _threads[i].Worker.Start(_threads[i]);
            }
        }

        #endregion

        #region Properties

        public bool IsMainThread
        {
            get
            {
                return Thread.CurrentThread == _mainThread;
            }
        }
        #endregion
        #region Public members

        #region IThreadController Members

        public void AddTask(Action task,
            Priority priority = Priority.Normal,
            TaskType type = TaskType.Default,
            bool toHead = false)
        {
            // After Destroy, new tasks are dropped silently.
            if (_isTerminated)
            {
                return;
            }

            var it = new InputTask {Task = task, Type = type};

            // MainThread tasks are queued even when AddTask is called on the main thread, and they
            // run on a later Update.
            if (priority == Priority.MainThread)
            {
                lock (_mainThreadTasks)
                {
                    _mainThreadTasks.Add(it);
                }
            }
            else
            {
                var thread = _threads[(int)priority];
                lock (thread.Input)
                {
                    if (toHead)
                    {
                        // toHead makes the task the next one the worker takes.
                        thread.Input.Insert(0, it);
                    }
                    else
                    {
                        thread.Input.Add(it);
                    }
                }
                // An AutoResetEvent wakes the worker once, and the worker empties its whole list
                // before it waits again, so several adds need only one wake.
                thread.InputPresent.Set();
            }
        }

        public void AddTaskToMainThread(Action task, bool toHead = false, TaskType taskType = TaskType.Default)
        {
            if (_isTerminated)
            {
                return;
            }

            // On the main thread the task runs at once, synchronously, and is not queued.
            if (IsMainThread)
            {
                task();
            }
            else
            {

                lock (_mainThreadTasks)
                {

                    var it = new InputTask { Task = task, Type = taskType };
                    if (toHead)
                    {
                        _mainThreadTasks.Insert(0, it);
                    }
                    else
                    {
                        _mainThreadTasks.Add(it);
                    }
                }
            }
        }
        public int TasksCount
        {
            get
            {
                var count = 0;
                // Sums the list counts without taking their locks.
                for (var i = 0; i < _threads.Length; i++)
                {
                    count += _threads[i].Input.Count;
                }
                return count + _mainThreadTasks.Count;
            }
        }

        public int TasksCountByPriority(Priority priority)
        {
            var count = 0;
            for (var i = 0; i < _threads.Length; i++)
            {
                // Each worker holds a distinct priority, so the loop stops at the first match; a
                // priority without a worker yields 0.
                if (_threads[i].Priority == priority)
                {
                    count += _threads[i].Input.Count;
                    break;
                }
            }
            return count;
        }

        public int TasksCountByPriorityAndType(Priority priority, TaskType type)
        {
            var count = 0;
            for (var i = 0; i < _threads.Length; i++)
            {
                if (_threads[i].Priority == priority)
                {
                    lock (_threads[i].Input)
                    {
                        for (var j = 0; j < _threads[i].Input.Count; j++)
                        {
                            if (_threads[i].Input[j].Type.Equals(type))
                            {
                                count++;
                            }
                        }
                    }
                    break;
                }
            }
            return count;
        }

        public void Clear()
        {
            lock (_mainThreadTasks)
            {
                _mainThreadTasks.Clear();
            }
            for (var i = 0; i < _threads.Length; i++)
            {
                var thread = _threads[i];
                lock (thread.Input)
                {
                    thread.Input.Clear();
                }
                // Workers stay at the lowest OS priority until a worker's post-task loop sets them
                // back to Normal.
                thread.Worker.Priority = ThreadPriority.Lowest;
            }
        }

        public void Clear(TaskType type)
        {
            var list = new List<InputTask>();
            lock (_mainThreadTasks)
            {

                for (var i = 0; i < _mainThreadTasks.Count; i++)
                {
                    // Removes each task whose type bits all lie within type and keeps the rest.
                    // Example: with type A|B, a task of type A is removed, a task of type A|C is
                    // kept, and a task with no bits set is removed.
                    if ((_mainThreadTasks[i].Type & type) != _mainThreadTasks[i].Type)
                    {
                        list.Add(_mainThreadTasks[i]);
                    }
                }
                _mainThreadTasks.Clear();
                _mainThreadTasks.AddRange(list);
            }
            list.Clear();
            for (var i = 0; i < _threads.Length; i++)
            {
                var thread = _threads[i];
                lock (thread.Input)
                {
                    list.Clear();
                    for (var j = 0; j < thread.Input.Count; j++)
                    {
                        var task = thread.Input[j];
                        if ((task.Type & type) != task.Type)
                        {
                            list.Add(task);
                        }
                    }
                    thread.Input.Clear();
                    thread.Input.AddRange(list);
                }
                thread.Worker.Priority = ThreadPriority.Lowest;
            }
        }

        public override void Update()
        {
            if (_mainThreadTasks.Count > 0)
            {
                _timeout.Start();

                // The time budget follows the frame time: a smoothDeltaTime of 0.033 s gives 33
                // ms, bounded by the 15 and 90 passed to MathU.Clamp.
                var timeMinMs = MathU.Clamp((int)(Time.smoothDeltaTime * 1000f), 15, 90);
                // Tasks run until the list empties or the budget is spent; the rest wait for the
                // next frame.
                while ((_mainThreadTasks.Count > 0) && (_timeout.ElapsedMilliseconds < timeMinMs))
                {
                    InputTask task;
                    lock (_mainThreadTasks)
                    {
                        // Rechecked under the lock because other threads can change the list
                        // between the unlocked check and here.
                        if (_mainThreadTasks.Count <= 0)
                        {
                            break;
                        }
                        task = _mainThreadTasks[0];
                        _mainThreadTasks.RemoveAt(0);
                    }

                    // Exceptions are logged so one failing task does not stop the remaining ones.
                    try
                    {
                        task.Task();
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("ThreadProcessor task exception: " + e);
                    }
                }

                // Reset so the next frame's budget starts from zero.
                _timeout.Reset();
            }

        }
        #endregion
        #endregion

        #region Private members

        private void WorkerThread(object param)
        {
            var process = (ThreadProcess)param;
            var task = new InputTask();
            while (true)
            {
                var found = false;
                // A quick unlocked check, repeated under the lock before the task is removed.
                if (process.Input.Count > 0)
                {
                    lock (process.Input)
                    {
                        if (process.Input.Count > 0)
                        {
                            task = process.Input[0];
                            process.Input.RemoveAt(0);
                            found = true;
                        }
                    }
                }
                if (!found)
                {
                    // Blocks until AddTask or Destroy signals; the loop then checks the list
                    // again.
                    process.InputPresent.WaitOne();
                    if (_isTerminated)
                    {
                        return;
                    }
                    continue;
                }

                if (_isTerminated)
                {
                    return;
                }

                // Critical workers neither lower nor restore the others.
                if (process.Priority != Priority.Critical)
                {
                    for (var i = 0; i < _threads.Length; i++)
                    {
                        var t = _threads[i];
                        if ((t.Priority > process.Priority) && (t.Priority != Priority.Critical))
                        {
                            t.Worker.Priority = ThreadPriority.Lowest;
                        }
                    }
                }

                try
                {
                    lock (_lockObject)
                    {
                        // Run under _lockObject so tasks from different workers never overlap.
                        task.Task();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("ThreadProcessor task exception: " + e);
                }

                // Destroy may have ended the other workers during the task; their priority can't be set then.
                if (_isTerminated)
                {
                    return;
                }

                // Restores the lowered workers to Normal once the task ends.
                if (process.Priority != Priority.Critical)
                {
                    for (var i = 0; i < _threads.Length; i++)
                    {
                        var t = _threads[i];
                        if ((t.Priority > process.Priority) && (t.Priority != Priority.Critical))
                        {
                            t.Worker.Priority = WorkingThreadPriority;
                        }
                    }
                }
            }
        }

        public void Destroy()
        {
            // Set before the workers are woken, so each woken worker sees it and returns.
            _isTerminated = true;
            // Empties all lists and lowers every worker's OS priority.
            Clear();

            for (var i = 0; i < _threads.Length; i++)
            {
                // Wakes workers blocked in WaitOne so they exit; a worker busy with a task returns
                // once the task ends.
                _threads[i].InputPresent.Set();
            }
        }
        #endregion

        /// <summary>
        /// Holds a worker thread, its task list, its priority and the event that wakes it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        private struct ThreadProcess
        {
            public ThreadProcess(Thread worker, List<InputTask> input, Priority priority) : this()
            {
                Worker = worker;
                Input = input;
                Priority = priority;
                InputPresent = new AutoResetEvent(false);
            }

            public Thread Worker { get; private set; }

            public List<InputTask> Input { get; private set; }

            public Priority Priority { get; private set; }

            public AutoResetEvent InputPresent { get; private set; }
        }

        /// <summary>
        /// Clear(TaskType) compares Type as bit flags.
        /// </summary>
        private struct InputTask
        {
            public Action Task;
            public TaskType Type;
        }
    }
}
