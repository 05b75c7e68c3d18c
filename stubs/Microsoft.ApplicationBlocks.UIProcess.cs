// Stand-in for the user-interface process library that drives the wizards (navigation graphs,
// controllers, views, task state). Compile-only: the wizards are never started. Only the members
// src/ calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.ApplicationBlocks.UIProcess
{
    /// <summary>Starts navigation tasks by the name of their navigation graph.</summary>
    public static class UIPManager
    {
        /// <summary>No navigation graphs are configured here, so no task can start.</summary>
        public static void StartNavigationTask(string navigationGraphName)
        {
            throw new NotSupportedException("No navigation graph is configured: " + navigationGraphName);
        }
    }

    /// <summary>Moves between the views of one navigation graph.</summary>
    public class Navigator
    {
        public Navigator(string name)
        {
            Name = name;
        }

        /// <summary>Name of the navigation graph.</summary>
        public string Name { get; private set; }
    }

    /// <summary>Values of one task, kept by key.</summary>
    public class State
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        /// <summary>The value under the key; null if none was set.</summary>
        public object this[string key]
        {
            get
            {
                object value;
                return m_values.TryGetValue(key, out value) ? value : null;
            }
            set { m_values[key] = value; }
        }
    }

    /// <summary>Base of the controllers: navigation and the task's state.</summary>
    public abstract class ControllerBase
    {
        private readonly State m_state = new State();

        protected ControllerBase(Navigator navigator)
        {
            Navigator = navigator;
        }

        public Navigator Navigator { get; private set; }

        public State State
        {
            get { return m_state; }
        }

        /// <summary>The graph's steps are not configured here, so no step can be reached.</summary>
        protected void Navigate(string nextStep)
        {
            throw new NotSupportedException("No step '" + nextStep + "' in navigation graph " + Navigator.Name);
        }

        /// <summary>Ends the task.</summary>
        public virtual void CompleteTask()
        {
        }

        /// <summary>Suspends the task, keeping its state.</summary>
        protected virtual void SuspendTask()
        {
        }
    }

    /// <summary>A view of a navigation graph: a form with its controller.</summary>
    public class WindowsFormView : Form
    {
        public ControllerBase Controller { get; set; }
    }
}
