using System;
using System.Collections.Generic;
using System.Text;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.Utils;

/// <summary>
/// Manager that allows you to check the tasks left and do actions if all tasks are done
/// </summary>
public class SimpleTask_Manager
{
    #region Constructor 
    /// <summary>
    /// Create simple task manager
    /// </summary>
    /// <param name="onEndTaskList">On end task callback</param>
    public SimpleTask_Manager(Action onEndTaskList)
    {
        _onEndTasks = onEndTaskList;
        _task = new List<string>();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Use it if you want to extend the list of tasks
    /// </summary>
    /// <param name="id">task id</param>
    public bool AddTask(string id)
    {
        // Duplicate ids are ignored and return false, so each id needs only one OnTaskDone.
        if (!_task.Contains(id))
        {
            _task.Add(id);
            DispatchInfo();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Is the task done
    /// </summary>
    /// <param name="id">Task identification to mark done</param>
    public void OnTaskDone(string id)
    {
        // Unknown or already completed ids are ignored, so the callback cannot fire twice for the
        // same task.
        if (!_task.Contains(id))
        {
            return;
        }

        _task.Remove(id);

        // The callback fires only from here, so a manager that never gets a task never calls it.
        if (_task.Count == 0)
        {
            _onEndTasks();
        }
        else
        {
            DispatchInfo();
        }
    }
    #endregion

    #region Local Methods / Funcs
    private void DispatchInfo()
    {
        StringBuilder tasksLeftInfo = new StringBuilder();

        // Task names are appended with no separator.
        Utilities.Each(_task, (string t, int c) =>
        {
            tasksLeftInfo.Append(t);
        });
        // Op code 1 makes LoaderInfo show these names in parentheses after its main text.
        GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { tasksLeftInfo.ToString(), 1 } });
    }
    #endregion

    #region Fields
    /// <summary>
    /// List of current tasks
    /// </summary>
    private List<string> _task;
    /// <summary>
    /// On end task callback
    /// </summary>
    private Action _onEndTasks;
    #endregion
}
