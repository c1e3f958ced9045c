using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using tetris;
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
