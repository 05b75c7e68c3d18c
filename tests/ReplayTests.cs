using Xunit;

namespace BusManagerWrapper.Tests
{
    public class ReplayTests
    {
        [Fact]
        public void ReplaySettingsKeepTheirValues()
        {
            var s = new DsCANReplaySettingsData { GeneralPasses = 3 };
            Assert.Equal(3, s.GeneralPasses);
        }
    }
}
