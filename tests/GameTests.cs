using System.Linq;
using Xunit;

namespace tetris.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartLoadsTheContentAndShowsTheMenu()
        {
            using (GamePlay play = new GamePlay())
            {
                Assert.Equal(new[] { "Start Game", "Resume Game", "Music Game On", "Music Game Off", "sound Game On", "sound Game Off", "Exit Game" },
                    play.Menu.Items.Select(item => item.Name));
                Assert.Equal(new[] { true, false, true, true, true, true, true }, play.Menu.Items.Select(item => item.Active));
                Assert.Equal(GameState.Menu, play.Get<GameState>("gameState"));
            }
        }
    }
}
