using Microsoft.ApplicationBlocks.UIProcess;
using dSPACE.CANMMGUI.DSElements;
using System.Windows.Forms;

namespace BusManagerWrapper
{
    /// <summary>
    /// ConfigureTXMsgController is a controller for configure TX messages operations. 
    /// It stores the selections shared by all configure TX message steps, like the selected message, controller and DBC file.
    /// </summary>
    public class ConfigureTXMsgController : BaseController
    {
        /// <summary>
        /// All selections are static, so every instance of the controller shares them and they
        /// outlive the wizard until they are set again.
        /// </summary>
        private static DSMessage  _selecteMessageNodeName = null;
        private static string _selecteMessageParentNodeName = string.Empty;
        private static string m_sDBCName = string.Empty;
        private static string m_sDBCFilePath = string.Empty;
        /// <summary>
        /// Starts as true, so the first use counts as a change.
        /// </summary>
        private static bool m_bDBCFileChaged = true;
        private static string m_sCANUniqueID = string.Empty;
        private static string m_sConfigureTXMSGControllerName = string.Empty;
        private static string m_sConfigureTXMSGDBCName = string.Empty;

        /// <summary>
        /// Creates the controller for the given navigator.
        /// </summary>
        /// <param name="nav">navigator</param>

        public ConfigureTXMsgController(Navigator nav)
            : base(nav)
        {

        }

        /// <summary>
        /// Navigates to the next step.
        /// </summary>

        public override void NavigateNext()
        {
            base.NavigateNext();
        }

        /// <summary>
        /// Navigates to the previous step.
        /// </summary>
        public override void NavigatePrevious()
        {
            base.NavigatePrevious();
        }

        /// <summary>
        /// Navigates to the step with the specified key.
        /// </summary>
        /// <param name="stepName">a string representing a step to navigate to</param>
        public override void NavigateToStep(string stepName)
        {
            base.NavigateToStep(stepName);
        }
        /// <summary>
        /// Navigates to the step with the specified index.
        /// </summary>
        /// <param name="stepIndex">index of the step to navigate to</param>
        public override void NavigateToStepIndex(int stepIndex)
        {
            base.NavigateToStepIndex(stepIndex);
        }

        /// <summary>
        /// Stops the task on current step
        /// </summary>
        public override void CompleteTask()
        {
            base.CompleteTask();
        }


        /// <summary>
        /// Calls base suspend task
        /// </summary>
        protected override void SuspendTask()
        {
            base.SuspendTask();
        }


        /// <summary>
        /// Saves the state of an object associating it with a key.
        /// To save settings for different steps linked in the task the key identifeir is
        /// using using in the following manner. For setings saved on specific step the key's should be step's name.
        /// For settings shared accross multiple steps the key should be a string indicating s setting's name.
        /// </summary>
        /// <param name="state">value to save</param>
        /// <param name="key">string key used to restore the  value</param>
        public override void SaveState(object state, string key)
        {
            // Writes straight into the base State dictionary under the given key, replacing any
            // earlier value.
            base.State[key] = state;
        }


        /// <summary>
        /// The selected message
        /// </summary>
        public static DSMessage SelectedMessage
        {
            get
            {
                return ConfigureTXMsgController._selecteMessageNodeName;
            }
            set
            {
                ConfigureTXMsgController._selecteMessageNodeName = value;
            }
        }

        /// <summary>
        /// Name of the controller holding the selected message
        /// </summary>
        public static string SelectedControllerName
        {
            get
            {
                return ConfigureTXMsgController._selecteMessageParentNodeName;
            }
            set
            {
                ConfigureTXMsgController._selecteMessageParentNodeName = value;
            }
        }

        /// <summary>
        /// CAN unique id of the selected controller
        /// </summary>
        public static string SelectedControllerCANUniqueID
        {
            get
            {
                return m_sCANUniqueID;
            }
            set
            {
                m_sCANUniqueID = value;
            }
        }

        /// <summary>
        /// Name of the DBC file
        /// </summary>
        public static string DBCName
        {
            get
            {
                return m_sDBCName;
            }
            set
            {
                m_sDBCName = value;
            }
        } 

          /// <summary>
        /// Path of the DBC file
        /// </summary>
        public static string DBCFilePath
        {
            get
            {
                return m_sDBCFilePath;
            }
            set
            {
                m_sDBCFilePath = value;
            }
        }

          /// <summary>
        /// Name of the controller to configure TX messages for
        /// </summary>
        public static string ConfigureTXMSGControllerName
        {
            get
            {
                return m_sConfigureTXMSGControllerName;
            }
            set
            {
                m_sConfigureTXMSGControllerName = value;
            }
        }

        /// <summary>
        /// Name of the DBC file to configure TX messages for
        /// </summary>
        public static string ConfigureTXMSGDBCName
        {
            get
            {
                return m_sConfigureTXMSGDBCName;
            }
            set
            {
                m_sConfigureTXMSGDBCName = value;
            }
        }
    }
}
