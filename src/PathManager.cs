/*
 * Queues movement tasks and runs at most one FindPath per Update call, oldest first. This spreads
 * path finding across calls.
 */
using System.Collections.Generic;


    public class PathManager : TSingleton<PathManager>
    {
        List<MovePointState> lstTask = new List<MovePointState>();

        public void AddTask(MovePointState task)
        {
            lstTask.Add(task);
        }

        public void Update()
        {
            if (lstTask.Count > 0)
            {
                MovePointState task = lstTask[0];
                // The task is removed before FindPath runs, so a task that re-adds itself goes to
                // the back of the queue.
                lstTask.RemoveAt(0);
                task.FindPath();
            }
        }
    }
