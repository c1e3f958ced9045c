namespace tetris
{ 
    // Cостояния игры
    internal enum GameState
    {
        Game,
        Menu
    }
}
