/*
 * Consumer turns each replay update into a progress call or a state call, chosen by the replayer's
 * current state. ConsumerForm is a concrete consumer whose hooks do nothing and whose notification
 * flag follows a form registered through static methods.
 */
using System.Windows.Forms;
using dSPACE.CANMMGUI.Core;
using SwampAssembly;
using BusMonitorViewHelper;
using BusManagerDynamicalPart;


namespace CanReplay
{
    internal abstract class Consumer : IConsumer
    {
        private ICanReplayer m_CanReplayer;

        /// <summary>
        /// The replayer is stored before the switch, so CanReplayer reflects the latest update even
        /// for Ready, which triggers no hook.
        /// </summary>
        public void ReplayUpdate(ICanReplayer oCanReplayer)
        {
            m_CanReplayer = oCanReplayer;

            switch (oCanReplayer.CANReplayState)
            {
                case ReplayState.Running:
                    UpdateProgress(oCanReplayer);
                    break;

                case ReplayState.Finished:
                    UpdateState(oCanReplayer, "Finished");
                    break;

                case ReplayState.Stopped:
                    UpdateState(oCanReplayer, "Stopped");
                    break;

                case ReplayState.Ready:
                default:
                    break;

            }
        }

        protected abstract void UpdateProgress(ICanReplayer oCanReplayer);
        protected abstract void UpdateState(ICanReplayer oCanReplayer, string StatusText);

        public abstract bool EnableNotification { get; }

        public ICanReplayer CanReplayer
        {
            get
            {
                return m_CanReplayer;
            }
        }
    }

    internal class ConsumerForm : Consumer
    {
        /// <summary>
        /// Static, so one registered form is shared by every ConsumerForm instance, and ActivateUI
        /// affects EnableNotification for all of them.
        /// </summary>
        private static Form m_Form;


        protected override void UpdateProgress(ICanReplayer oCanReplayer)
        {
        }
        protected override void UpdateState(ICanReplayer oCanReplayer, string StatusText)
        {
        }

        public static void ActivateUI(Form oForm)
        {
            m_Form = oForm;
        }

        public static void DeActivateUI()
        {
            m_Form = null;
        }
      
        /// <summary>
        /// True only after ActivateUI with a non-null form and before DeActivateUI.
        /// </summary>
        public override bool EnableNotification
        {
            get
            {
                return m_Form != null;
            }
        }
    }

}
