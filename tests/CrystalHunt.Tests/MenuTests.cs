using Xunit;
using static CrystalHunt.Tests.Game;

namespace CrystalHunt.Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashFadesInAndOutThenLoadsTheMainMenu()
        {
            Start(0);
            Play("wait 3");
            Assert.Equal(0, Scene);
            Play("wait 1");
            Assert.Equal(1, Scene);
        }
    }
}
