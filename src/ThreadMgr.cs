using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

public class ThreadMgr
{
    private static ThreadMgr mInstance = null;
    private Queue<Action> threadList1 = new Queue<Action>();
    private Queue<Action> threadList2 = new Queue<Action>();
    private Queue<Action> threadList3 = new Queue<Action>();
    private int countCurr = 0;
    private int count1 = 0;
    private int count2 = 0;
    private int count3 = 0;
    // Guards the three queues, their counts and ind: actions are added on one thread while pool
    // workers take them on others.
    private readonly object queueLock = new object();
    public static ThreadMgr Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new ThreadMgr();
                mInstance.OnInstance();
            }
            return mInstance;
        }
    }

    private void OnInstance()
    {

    }

    public int CountCurr
    {
        get
        {
            return count1 + count2 + count3;
        }
    }

    private int ind = 0;
    /// <summary>
    /// Spreads actions round-robin over three queues; e.g. the fourth action goes back to queue
    /// one.
    /// </summary>
    public void AddThread(Action action)
    {
        lock (queueLock)
        {
            if (ind == 0)
            {
                threadList1.Enqueue(action);
            }
            else if (ind == 1)
            {
                threadList2.Enqueue(action);
            }
            else if (ind == 2)
            {
                threadList3.Enqueue(action);
            }
            ind++;
            if (ind >= 3)
            {
                ind = 0;
            }
        }
    }

    public void StartThread()
    {
        // Stops the clone loop first; a running loop exits on its next check.
        StartCloneHashTable(false);
        // Counts are taken before the workers start, so CountCurr reflects queued work at once.
        lock (queueLock)
        {
            count1 = threadList1.Count;
            count2 = threadList2.Count;
            count3 = threadList3.Count;
        }
        ThreadPool.QueueUserWorkItem(OnRunThread1);
        ThreadPool.QueueUserWorkItem(OnRunThread2);
        ThreadPool.QueueUserWorkItem(OnRunThread3);

    }

    private void OnRunThread1(object obj)
    {
        Action action;
        // Destroy stops workers only between actions; anything left stays queued.
        while (!isDestroy && TakeAction(threadList1, ref count1, out action))
        {
            // Null actions are skipped.
            if (action != null)
            {
                action.Invoke();
            }
        }
    }

    private void OnRunThread2(object obj)
    {
        Action action;
        while (!isDestroy && TakeAction(threadList2, ref count2, out action))
        {
            if (action != null)
            {
                action.Invoke();
            }
        }
    }

    private void OnRunThread3(object obj)
    {
        Action action;
        while (!isDestroy && TakeAction(threadList3, ref count3, out action))
        {
            if (action != null)
            {
                action.Invoke();
            }
        }
    }

    /// <summary>
    /// Checks and takes the queue's next action in one locked step, since a second StartThread can
    /// run another worker on the same queue; false when the queue is empty. Count drops when an
    /// action is taken, not when it finishes, so CountCurr can be zero while the last action still
    /// runs.
    /// </summary>
    private bool TakeAction(Queue<Action> queue, ref int count, out Action action)
    {
        lock (queueLock)
        {
            if (queue.Count == 0)
            {
                action = null;
                return false;
            }
            action = queue.Dequeue();
            count = queue.Count;
            return true;
        }
    }

    private volatile bool startCloneBln = false;
    // Numbers the clone loops started; a worker whose loop is not the latest stops, so switching
    // off and on while a worker is still inside its config call leaves one loop running.
    private volatile int cloneLoopId = 0;

    public void StartClonehashTable(sdGameLevel.LevelType levelType)
    {
        // Runs only for level types other than NONE and Login.
        StartCloneHashTable(levelType != sdGameLevel.LevelType.NONE && levelType != sdGameLevel.LevelType.Login);
    }
    public void StartCloneHashTable(bool bln)
    {
        // A worker is queued only on a false-to-true change, so repeated true calls never start a
        // second loop; one queued after an off and on replaces the earlier one.
        if (startCloneBln == bln)
        {
            return;
        }
        startCloneBln = bln;
        if (startCloneBln)
        {
            ThreadPool.QueueUserWorkItem(OnRunCloneHashTable, ++cloneLoopId);
        }
    }

    private void OnRunCloneHashTable(object obj)
    {
        while (startCloneBln && !isDestroy && (int)obj == cloneLoopId)
        {
            if (sdConfDataMgr.Instance().OnRunCloneHaseTable())
            {
                // Clearing the flag ends the loop and lets the next true call start a new one.
                startCloneBln = false;
            }
        }
    }

    private bool isDestroy = false;
    public void OnDestroy()
    {
        isDestroy = true;
    }

    public void Clear()
    {

    }
}
