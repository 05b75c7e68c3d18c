/*
 * Internal contract for a wizard page. Read-only flags say whether cancel, finish, next and
 * previous are allowed, and StepIndex gives the page's position. DoNext, DoBack, DoCancel and
 * DoFinish carry out those moves, and DoFinish returns a step name through an out parameter.
 */
namespace BusManagerWrapper
{
    internal interface IWizardViewTransition
    {
        bool SupportsCancel
        {
            get;
        }

        bool SupportsFinish
        {
            get;
        }

        bool SupportsNext
        {
            get;
        }

        bool SupportsPrevious
        {
            get;
        }

        int StepIndex
        {
            get;
        }

        bool DoNext();

        bool DoBack();

        bool DoCancel();

        bool DoFinish(out string sStepName);

        void WizardActivated(string sNavigationGraphName);

        bool IsFormControlsValid();

        void SaveState();

        void ClearErrorMessages();
    }
}
