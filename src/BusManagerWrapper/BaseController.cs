using Microsoft.ApplicationBlocks.UIProcess;

namespace BusManagerWrapper
{
    /// <summary>
    /// Base class for all Controller implementations
    /// </summary>
    public abstract class BaseController : ControllerBase, IController
    {
        #region Ctor

        /// <summary>
        /// The Navigator is handed to the base class, which moves between the wizard steps.
        /// </summary>
        public BaseController (Navigator nav ): base(nav)
        {

        }
        #endregion Ctor

        #region IController Impl.
        /// <summary>
        /// Move to next step in a wizard
        /// </summary>
        public virtual void NavigateNext()
        {
            Navigate("next");
        }

        /// <summary>
        /// Move to previous step in a wizard
        /// </summary>
        public virtual void NavigatePrevious()
        {
            Navigate("previous");
        }

        /// <summary>
        /// Navigate to a specific step in a wizard
        /// </summary>
        /// <param name="stepName">step name</param>
        public virtual void NavigateToStep(string stepName)
        {
            Navigate(stepName);
        }

        /// <summary>
        /// Navigate to a specific step in a wizard by index
        /// </summary>
        /// <param name="stepIndex">step index</param>
        public virtual void NavigateToStepIndex(int stepIndex)
        {
            // Step names follow the form "step" plus the index, so index 2 maps to "step2".
            Navigate("step" + stepIndex);
        }

        /// <summary>
        /// Save the state of controller
        /// </summary>
        /// <param name="state"> state </param>
        public virtual void SaveState(object state,string key)
        {
            //overwrite any state that exists
            //no validation for this scenario
            base.State[key] = state;
        }

        #endregion IController Impl.
    }
}
