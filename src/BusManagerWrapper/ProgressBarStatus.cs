/*
 * Holds an empty placeholder class with only a default constructor.
 */
namespace BusManagerWrapper
{
    public class ProgressBarStatus
    {
        public ProgressBarStatus() { }
    }
}
