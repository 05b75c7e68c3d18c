using Microsoft.ApplicationBlocks.UIProcess;

namespace BusManagerWrapper
{
    /// <summary>
    /// Base class of all wizard pages. A page is a view of the navigation graph; it forwards
    /// navigation and state to the controller the graph hands it.
    /// </summary>
    public class BaseWizardPage : WindowsFormView, IWizardBasePage
    {
        #region Ctor

        public BaseWizardPage()
        {
        }
        #endregion Ctor

        /// <summary>
        /// The page's controller. Every wizard controller derives from BaseController.
        /// </summary>
        private IController PageController
        {
            get { return (IController)Controller; }
        }

        #region IWizardBasePage Impl.

        public void NavigateNext()
        {
            PageController.NavigateNext();
        }

        public void NavigatePrevious()
        {
            PageController.NavigatePrevious();
        }

        public void NavigateToStep(string stepName)
        {
            PageController.NavigateToStep(stepName);
        }

        public void NavigateToStepIndex(int stepIndex)
        {
            PageController.NavigateToStepIndex(stepIndex);
        }

        /// <summary>
        /// Stores the state in the controller under the key, replacing any earlier value.
        /// </summary>
        public void UpdateControllerState(object state, string key)
        {
            PageController.SaveState(state, key);
        }

        /// <summary>
        /// Ends the wizard's task.
        /// </summary>
        public void CompleteTaks()
        {
            Controller.CompleteTask();
        }

        #endregion IWizardBasePage Impl.
    }
}
