/*
 * Runs tasks one at a time in order: a task enqueued into an empty queue runs at once. Its
 * OnTaskEnd callback defaults to dequeuing it and starting the next task. A custom callback
 * replaces that default, so it must call DequeueTask itself or the queue stalls.
 */
using System.Collections.Generic;

public class TaskQueue
{
    public abstract class Task
    {
        public OnTaskEndDelegate OnTaskEnd;

        protected Task(OnTaskEndDelegate onTaskEnd = null)
        {
            OnTaskEnd = onTaskEnd;
        }

        public abstract void Execute();
    }

    public delegate void OnTaskEndDelegate(bool success, Task task);

    private readonly Queue<Task> _taskQueue = new Queue<Task>();

    public void EnqueueTask(Task task)
    {
        if (task.OnTaskEnd == null)
        {
            task.OnTaskEnd = OnTaskEnd;
        }
        _taskQueue.Enqueue(task);
        if (_taskQueue.Count == 1)
        {
            task.Execute();
        }
    }
    public void DequeueTask()
    {
        // Queue.Dequeue throws on an empty queue, so each task must end only once.
        var _ = _taskQueue.Dequeue();

        if (_taskQueue.Count > 0 && _taskQueue.Peek() != null)
        {
            _taskQueue.Peek().Execute();
        }
    }

    public void OnTaskEnd(bool success, Task task)
    {
        DequeueTask();
    }

    public int Count { get { return _taskQueue.Count; } }
}
