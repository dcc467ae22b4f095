/*
 * Runs delayed and repeating callbacks from Update, moving every task forward by Time.deltaTime
 * unless the game is paused. AddTimeTask gives each task a new id. RemoveTimeTask flags a task and
 * drops it, so a frame already in progress skips it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时任务：delay秒后回调onTime，isCycle时每delay秒重复；onUpdate每帧收到剩余时间。游戏暂停时任务不走。
/// </summary>
public class TimeManager : MonoSingletonBase<TimeManager>
{
    private class TimeTask
    {
        public int id;
        public float delay;
        public bool isCycle;
        public TimeTaskDelegate onTime;
        public TimeUpdateTaskDelegate onUpdate;
        public float passTime;
        public bool isRemoved;
    }

    private List<TimeTask> taskList = new List<TimeTask>();
    private int taskID;
    private bool isPause;

    public override void Init()
    {

    }

    /// <summary>
    /// 添加任务，返回任务id
    /// </summary>
    public int AddTimeTask(float delay, bool isCycle, TimeTaskDelegate onTime, TimeUpdateTaskDelegate onUpdate = null)
    {
        // Ids start at 1 and only count up.
        taskID++;
        TimeTask task = new TimeTask();
        task.id = taskID;
        task.delay = delay;
        task.isCycle = isCycle;
        task.onTime = onTime;
        task.onUpdate = onUpdate;
        taskList.Add(task);
        return taskID;
    }

    public void RemoveTimeTask(int id)
    {
        for (int i = taskList.Count - 1; i >= 0; i--)
        {
            if (taskList[i].id == id)
            {
                // The flag matters because Update walks a snapshot that may still hold this task.
                taskList[i].isRemoved = true;
                taskList.RemoveAt(i);
            }
        }
    }

    public void SetGamePause(bool pause)
    {
        isPause = pause;
    }

    private void Update()
    {
        if (isPause)
        {
            return;
        }
        float dt = Time.deltaTime;
        // 回调里可能增删任务，所以遍历副本
        TimeTask[] tasks = taskList.ToArray();
        for (int i = 0; i < tasks.Length; i++)
        {
            TimeTask task = tasks[i];
            if (task.isRemoved)
            {
                continue;
            }
            task.passTime += dt;
            // Until the delay is reached, onUpdate gets the remaining seconds. A delay of 3 after
            // 1.2 seconds gives 1.8.
            if (task.passTime < task.delay)
            {
                if (task.onUpdate != null)
                {
                    task.onUpdate(task.delay - task.passTime);
                }
                continue;
            }
            if (task.isCycle)
            {
                // A repeating task keeps the overshoot: with a delay of 1, reaching 1.2 fires it
                // and restarts it at 0.2. It fires at most once per frame.
                task.passTime -= task.delay;
            }
            else
            {
                // A one-shot task is removed before its callback runs, so the callback can add new
                // tasks without affecting this one.
                task.isRemoved = true;
                taskList.Remove(task);
            }
            task.onTime();
        }
    }
}
