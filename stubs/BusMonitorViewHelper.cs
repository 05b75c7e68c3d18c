// Stand-in for the host application's BusMonitorViewHelper library: the host side that opens,
// activates, renames and closes the view windows the bus monitor draws into. This one opens a
// plain Form per view and hands its window handle back as a boxed int.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BusMonitorViewHelper
{
    public interface IBusMonitorViewHelper
    {
        bool CreateBusMonitorView(out object hwndParent, string sTitle);
        void ActivateBusMonitorView(object hwndParent);
        void SetBusMonitorViewName(object hwndParent, string sTitle);
        void CloseBusMonitorView(object hwndParent);
    }

    public class BusMonitorViewHelperStub : IBusMonitorViewHelper
    {
        private readonly Dictionary<int, Form> m_Views = new Dictionary<int, Form>();

        /// <summary>Raised with the view's handle, width and height when the view opens and when the user resizes it.</summary>
        public event Action<object, int, int> ViewResized;

        /// <summary>Raised with the view's handle when the user closes it.</summary>
        public event Action<object> ViewClosed;

        public bool CreateBusMonitorView(out object hwndParent, string sTitle)
        {
            Form view = new Form();
            view.Text = sTitle;
            view.Width = 640;
            view.Height = 400;
            view.Show();
            int handle = view.Handle.ToInt32();
            m_Views[handle] = view;
            hwndParent = handle;
            MethodInvoker reportSize = delegate
            {
                if (ViewResized != null) ViewResized(handle, view.ClientSize.Width, view.ClientSize.Height);
            };
            view.Resize += delegate { reportSize(); };
            // The view reports its first size too, once the plug-in has taken the handle.
            view.BeginInvoke(reportSize);
            view.FormClosed += delegate
            {
                if (m_Views.Remove(handle) && ViewClosed != null) ViewClosed(handle);
            };
            return true;
        }

        public void ActivateBusMonitorView(object hwndParent)
        {
            Form view = Find(hwndParent);
            view.Show();
            view.Activate();
        }

        public void SetBusMonitorViewName(object hwndParent, string sTitle)
        {
            Find(hwndParent).Text = sTitle;
        }

        public void CloseBusMonitorView(object hwndParent)
        {
            Form view = Find(hwndParent);
            m_Views.Remove(Convert.ToInt32(hwndParent));
            view.Close();
        }

        /// <summary>The titles of the open views by handle.</summary>
        public Dictionary<int, string> OpenViews
        {
            get
            {
                Dictionary<int, string> titles = new Dictionary<int, string>();
                foreach (KeyValuePair<int, Form> kvp in m_Views) titles.Add(kvp.Key, kvp.Value.Text);
                return titles;
            }
        }

        private Form Find(object hwndParent)
        {
            Form view;
            if (hwndParent == null || !m_Views.TryGetValue(Convert.ToInt32(hwndParent), out view))
                throw new ArgumentException("No bus monitor view has this handle.");
            return view;
        }
    }
}
