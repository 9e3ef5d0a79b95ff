// Stand-in for the maker's library (eSavca): commands and the per-frame queues that run them.
using System;
using System.Collections.Generic;
using eSavca.Command.Util;
using UnityEngine;

namespace eSavca.Command
{
    /// <summary>A unit of work run once per frame until Execute returns true (finished).</summary>
    public abstract class ABaseCommand
    {
        public abstract bool Execute();
    }
}

namespace eSavca.Command.Util
{
    /// <summary>The component that ticks its manager on every frame; it lives on a GameObject named after the manager.</summary>
    public class HelperExecutionRunner : MonoBehaviour
    {
        internal Action Tick;

        protected void Update()
        {
            if (Tick != null)
                Tick();
        }

        internal static T Create<T>(string name, Action tick) where T : HelperExecutionRunner
        {
            T runner = new GameObject(name).AddComponent<T>();
            runner.Tick = tick;
            return runner;
        }
    }
}

namespace eSavca.Command.Liniar
{
    /// <summary>
    /// A first-in-first-out queue: each frame the head command's Execute runs, and the head is dropped
    /// when it reports finished. Commands may be added at any time, the same one again after it finished.
    /// </summary>
    public class LiniarCommandManager<T> where T : HelperExecutionRunner
    {
        private readonly List<ABaseCommand> _queue = new List<ABaseCommand>();
        private readonly T _runner;

        public LiniarCommandManager(string name) : this(name, false)
        {
        }

        public LiniarCommandManager(string name, bool flag)
        {
            // The flag's meaning is not known from the callers; it changes nothing here.
            _runner = HelperExecutionRunner.Create<T>(name, Tick);
        }

        /// <summary>The pending commands, the running one included.</summary>
        public int GetCommandsCount
        {
            get { return _queue.Count; }
        }

        public void Add(ABaseCommand command)
        {
            _queue.Add(command);
        }

        private void Tick()
        {
            if (_queue.Count == 0)
                return;
            if (_queue[0].Execute() && _queue.Count > 0)
                _queue.RemoveAt(0);
        }
    }
}

namespace eSavca.Command.Selective
{
    public enum SelectiveCommandExecutionType
    {
        Once,
        Repeat
    }

    /// <summary>An action run on every frame its condition holds; a Once command is then dropped.</summary>
    public class SelectiveCommand
    {
        public SelectiveCommandExecutionType ExecutionType;
        public Action CommandAction;
        public Func<bool> ConditionToExecute;
    }

    /// <summary>Each frame, checks every command's condition and runs those that hold.</summary>
    public class SelectiveCommandManager<T> where T : HelperExecutionRunner
    {
        private readonly List<SelectiveCommand> _commands = new List<SelectiveCommand>();
        private T _runner;

        public SelectiveCommandManager(string name)
        {
            _runner = HelperExecutionRunner.Create<T>(name, Tick);
        }

        public void Add(SelectiveCommand cmd)
        {
            _commands.Add(cmd);
        }

        /// <summary>Stops evaluating the commands and removes the runner.</summary>
        public void Release()
        {
            _commands.Clear();
            if (_runner != null)
            {
                _runner.Tick = null;
                UnityEngine.Object.Destroy(_runner.gameObject);
            }
            _runner = null;
        }

        private void Tick()
        {
            foreach (SelectiveCommand cmd in _commands.ToArray())
            {
                if (!_commands.Contains(cmd) || cmd.ConditionToExecute == null || !cmd.ConditionToExecute())
                    continue;
                if (cmd.CommandAction != null)
                    cmd.CommandAction();
                if (cmd.ExecutionType == SelectiveCommandExecutionType.Once)
                    _commands.Remove(cmd);
            }
        }
    }
}
