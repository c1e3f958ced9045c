using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tetris.Tests
{
    /// <summary>
    /// A Game1 made as Program makes it, run frame by frame with keys held through MonoGame's Keyboard.
    /// </summary>
    class GamePlay : IDisposable
    {
        public readonly Game1 Game = new Game1();

        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public GamePlay()
        {
            Frame();
        }

        public void Frame(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
            Game.RunOneFrame();
        }

        // Holds the key for one frame and releases it in the next.
        public void Press(Keys key)
        {
            Frame(key);
            Frame();
        }

        public T Get<T>(string name)
        {
            return (T)Field(Game, name).GetValue(Game);
        }

        public void Set(string name, object value)
        {
            Field(Game, name).SetValue(Game, value);
        }

        public static FieldInfo Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public int[,] Board
        {
            get { return Get<int[,]>("stakan"); }
        }

        // The cells of the playing area (rows 1 to 19, columns 2 to 10) that hold the value, as (row, column).
        public List<(int, int)> Cells(int value)
        {
            return Cells(Board, value, 1, 2, 20, 11);
        }

        // The cells of the grid, from row top and column left up to bottom and right, that hold the value.
        public static List<(int, int)> Cells(int[,] grid, int value, int top, int left, int bottom, int right)
        {
            List<(int, int)> cells = new List<(int, int)>();
            for (int i = top; i < bottom; i++)
                for (int j = left; j < right; j++)
                    if (grid[i, j] == value) { cells.Add((i, j)); }
            return cells;
        }

        // Empties the playing area.
        public void ClearBoard()
        {
            for (int i = 1; i < 20; i++)
                for (int j = 2; j < 11; j++)
                    Board[i, j] = 1;
        }

        // Runs frames until the condition holds, at most about ten seconds of play.
        public void Until(Func<bool> condition)
        {
            for (int n = 0; n < 600 && !condition(); n++) { Frame(); }
            Assert.True(condition());
        }

        // Moves the menu's marker down to the item and chooses it.
        public void Choose(string name)
        {
            for (int n = 0; n < Menu.Items.Count && Menu.Items[CurrentItem].Name != name; n++) { Press(Keys.Down); }
            Assert.Equal(name, Menu.Items[CurrentItem].Name);
            Press(Keys.Enter);
        }

        public MenuSystem.Menu Menu
        {
            get { return Get<MenuSystem.Menu>("menu"); }
        }

        public int CurrentItem
        {
            get { return (int)Field(Menu, "currentItem").GetValue(Menu); }
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
