/*
 * Two internal navigation contracts that share next, previous, by-name and by-index moves.
 * IController saves state under a key, and IWizardBasePage offers UpdateControllerState with the
 * same state-and-key pair plus CompleteTaks.
 */
namespace BusManagerWrapper
{
    internal interface IController
    {
        void NavigateNext();
        void NavigatePrevious();
        void NavigateToStep(string stepName);
        void NavigateToStepIndex(int stepIndex);
        void SaveState(object state, string key);
    }

    internal interface IWizardBasePage
    {
        void NavigateNext();
        void NavigatePrevious();
        void NavigateToStep(string stepName);
        void NavigateToStepIndex(int stepIndex);
        void UpdateControllerState(object state, string key);
        void CompleteTaks();
    }
}
