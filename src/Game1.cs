using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;

namespace tetris
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Texture2D border;
        Texture2D full;
        Texture2D empty;

        Texture2D priroda2;
        KeyboardState oldstate;
        SpriteFont font; 

        int sound_on;
        
        double seconds;
        double minutes;

        GameState gameState = GameState.Menu;
        MenuSystem.Menu menu;

        SoundEffect rotate;
        SoundEffect drop;
        SoundEffect strike;
        SoundEffect leftright2;
        Song music;

        string result_score;

        int game_over;
        int padenie_space;
        int padenie_down;
        int summa;

        int music_on = 1;
        /// <summary>
        /// Seconds between automatic one-row drops. A smaller value means faster play.
        /// </summary>
        double skorost = 0.5;

        int lvl = 1;
        int kol_fig = 30;
        int kol_figure;

        int glob_figura1; 
        int glob_figura2;
        int glob_figura3;
        
        /// <summary>
        /// Counter for random_figure, cycling 1, 2, 1, 2 after the first call. Starting at -1 makes
        /// that first call take the zahod == 0 branch, which picks both the current and the next
        /// piece.
        /// </summary>
        int zahod = -1; 
        Random random = new Random();

        /// <summary>
        /// The playing area spans 19 rows and 9 columns, not 20 by 11. These values are also loop
        /// bounds and offsets, for example width_stakan - 2 = 9 cells for a full row, so changing
        /// them shifts every scan.
        /// </summary>
        int high_stakan = 20;
        int width_stakan = 11;
        /// <summary>
        /// Board grid as [row, column]. 1 is an empty cell, 3 is a cell of the falling piece and 5
        /// is a wall or landed block. Rows 1 to 19 and columns 2 to 10 are the playing area, nine
        /// cells wide. Everything else is 5, so scans that step one cell past a piece always land
        /// inside the array.
        /// </summary>
        int[,] stakan = new int[,]
        {
            {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,3,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,3,3,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
            {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
            {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
            {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
            {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 } 
        }; 
        /// <summary>
        /// Next-piece preview grid, 5x5. Only the value 3 is drawn; any other value leaves the cell
        /// blank.
        /// </summary>
        int[,] stakan2 = new int[,]
        {
            {1,1,1,1,1},
            {1,1,1,1,1},
            {1,1,1,1,1},
            {1,1,1,1,1},
            {1,1,1,1,1}      
        };

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 390;
            graphics.PreferredBackBufferHeight = 668;   
        }

        protected override void Initialize()
        {
            menu = new MenuSystem.Menu();

            MenuSystem.MenuItem miNewGame = new MenuSystem.MenuItem("Start Game");
            MenuSystem.MenuItem miResumeGame = new MenuSystem.MenuItem("Resume Game");
            MenuSystem.MenuItem miExitGame = new MenuSystem.MenuItem("Exit Game");
            MenuSystem.MenuItem miMusicOn = new MenuSystem.MenuItem("Music Game On");
            MenuSystem.MenuItem miMusicOff = new MenuSystem.MenuItem("Music Game Off");
            MenuSystem.MenuItem miSoundOn = new MenuSystem.MenuItem("sound Game On");
            MenuSystem.MenuItem miSoundOff = new MenuSystem.MenuItem("sound Game Off");
            
            // Resume starts disabled, so it cannot switch to play before a board exists.
            // newGame_Click enables it.
            miResumeGame.Active = false; 

            miNewGame.Click += new EventHandler(newGame_Click);
            miResumeGame.Click += new EventHandler(resumeGame_Click); 
            miExitGame.Click += new EventHandler(exitGame_Click);
            miMusicOn.Click += new EventHandler(musicGameOn_Click);
            miMusicOff.Click += new EventHandler(musicGameOff_Click); 
            miSoundOn.Click += new EventHandler(soundGameOn_Click);
            miSoundOff.Click += new EventHandler(soundGameOff_Click); 

            // The order here is the order on screen. newGame_Click enables Resume by its index 1,
            // so inserting items before it breaks that.
            menu.Items.Add(miNewGame);
            menu.Items.Add(miResumeGame);
            menu.Items.Add(miMusicOn);
            menu.Items.Add(miMusicOff);
            menu.Items.Add(miSoundOn);
            menu.Items.Add(miSoundOff);
            menu.Items.Add(miExitGame); 

            base.Initialize();
        }

        private void exitGame_Click(object sender, EventArgs e)
        {
            this.Exit();
        }
        
        private void resumeGame_Click(object sender, EventArgs e)
        {
            gameState = GameState.Game; 
        }

        private void musicGameOn_Click(object sender, EventArgs e)
        {
            music_on = 1; 
        }

        private void musicGameOff_Click(object sender, EventArgs e)
        {
            music_on = 0; 
            MediaPlayer.Stop();
        }

        private void soundGameOn_Click(object sender, EventArgs e)
        {
            sound_on = 1; 
        }

        private void soundGameOff_Click(object sender, EventArgs e)
        {
            sound_on = 0;  
        }  

        /// <summary>
        /// Starts a new game. Reads the stored record, resets the game-over flag, level and score,
        /// and rebuilds both grids. The record file must already exist, because StreamReader throws
        /// otherwise.
        /// </summary>
        private void newGame_Click(object sender, EventArgs e)
        {
            // The true argument asks StreamReader to detect the encoding from a byte order mark.
            // It does not create the file.
            using (StreamReader sr = new StreamReader("result_score.txt", true))
            {
                result_score = sr.ReadLine();
            }

            game_over = 0; 
            lvl = 1;
            minutes = 0;
            summa = 0;

            // The fresh board already holds a falling piece (the 3 cells in rows 1 to 3). It drops
            // and lands before random_figure is first called.
            stakan = new int[,]
            {
                {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,3,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,3,3,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,3,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5,5 },
                {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
                {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
                {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 },
                {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,5 } 
            }; 

            stakan2 = new int[,]
            {
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1}      
            };
            
            // Index 1 is the Resume item added in Initialize. It stays disabled until a game has
            // been started.
            menu.Items[1].Active = true;
            gameState = GameState.Game;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            full = Content.Load<Texture2D>("full"); 
            empty = Content.Load<Texture2D>("empty"); 
            border = Content.Load<Texture2D>("border");
            font = Content.Load<SpriteFont>("gamefont");

            rotate = Content.Load<SoundEffect>("rotate");
            drop = Content.Load<SoundEffect>("drop");
            strike = Content.Load<SoundEffect>("strike");
            leftright2 = Content.Load<SoundEffect>("leftright2");
            music = Content.Load<Song>("music");

            priroda2 = Content.Load<Texture2D>("priroda2"); 

            menu.LoadContent(Content);
        }

        protected override void UnloadContent()
        {
            
        }

        protected override void Update(GameTime gameTime)
        {
            if (music_on == 1 && MediaPlayer.State != MediaState.Playing) { MediaPlayer.Play(music); }

            switch (gameState)
            {
                case GameState.Game:
                    UpdateGameLogic(gameTime);
                    break;
                default:
                    {
                        // Saves the record only after a game has ended and only when the score
                        // beats it. result_score is the text read from result_score.txt at the
                        // last new game, so that file must hold an integer.
                        if (game_over == 1 && summa > Convert.ToInt32(result_score)) {
                            save_result();
                        }
                        menu.Update();
                    }
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Runs one frame of play: set the fall interval for the level, advance the timers, drop
        /// the piece when the interval has passed, then handle input. The level table runs first,
        /// so Space or Down only affects this frame after the table has been applied.
        /// </summary>
        private void UpdateGameLogic(GameTime gameTime)
        {
            // The level interval is reapplied only while neither fast-drop flag is set. Otherwise
            // the 0.04 set by Space or Down would be reset every frame. Level 1 is 1 s and level
            // 16 is 0.04 s. Past level 16 no line matches, so skorost keeps its last value.
            if (lvl == 1 && padenie_space == 0 && padenie_down == 0) { skorost = 1; }
            if (lvl == 2 && padenie_space == 0 && padenie_down == 0) { skorost = 0.9; }
            if (lvl == 3 && padenie_space == 0 && padenie_down == 0) { skorost = 0.8; }
            if (lvl == 4 && padenie_space == 0 && padenie_down == 0) { skorost = 0.7; }
            if (lvl == 5 && padenie_space == 0 && padenie_down == 0) { skorost = 0.6; }
            if (lvl == 6 && padenie_space == 0 && padenie_down == 0) { skorost = 0.5; }
            if (lvl == 7 && padenie_space == 0 && padenie_down == 0) { skorost = 0.4; }
            if (lvl == 8 && padenie_space == 0 && padenie_down == 0) { skorost = 0.3; }
            if (lvl == 9 && padenie_space == 0 && padenie_down == 0) { skorost = 0.2; }
            if (lvl == 10 && padenie_space == 0 && padenie_down == 0) { skorost = 0.1; }
            if (lvl == 11 && padenie_space == 0 && padenie_down == 0) { skorost = 0.09; }
            if (lvl == 12 && padenie_space == 0 && padenie_down == 0) { skorost = 0.08; }
            if (lvl == 13 && padenie_space == 0 && padenie_down == 0) { skorost = 0.07; }
            if (lvl == 14 && padenie_space == 0 && padenie_down == 0) { skorost = 0.06; }
            if (lvl == 15 && padenie_space == 0 && padenie_down == 0) { skorost = 0.05; }
            if (lvl == 16 && padenie_space == 0 && padenie_down == 0) { skorost = 0.04; }

            seconds += gameTime.ElapsedGameTime.TotalSeconds;
            // minutes grows in fractions of a minute. It passes 1 about sixty seconds after the
            // last reset, which raises the level once per minute of play.
            minutes += gameTime.ElapsedGameTime.TotalMinutes;

            if (minutes > 1 && game_over == 0)
            {
                lvl = lvl + 1;
                minutes = 0;
            }

            // While the game is over the board is frozen. zamena is called every frame instead of
            // dropping, so the falling cells stay converted to landed cells.
            if (game_over != 1)
            {
                if (seconds > skorost)
                {
                    move_down();
                    seconds = 0;
                }
            }
            else { zamena(); }

            KeyboardState kstate = Keyboard.GetState();

            // Each key fires once per press: it must be down now and up in the previous frame's
            // state. Down is the exception and acts on every frame it is held.
            if (kstate.IsKeyDown(Keys.Escape) && oldstate.IsKeyUp(Keys.Escape))
                gameState = GameState.Menu; 

            if (kstate.IsKeyDown(Keys.Left) && oldstate.IsKeyUp(Keys.Left))
            {
                if (game_over != 1 && sound_on == 1) { leftright2.Play(); }

                // The move happens only when no piece cell has a wall or landed block directly to
                // its left.
                if (verify_left() <= 0) { move_left(); }   
            }

            if (kstate.IsKeyDown(Keys.Right) && oldstate.IsKeyUp(Keys.Right))
            {
                if (game_over != 1 && sound_on == 1) { leftright2.Play(); }

                if (verify_right() <= 0) { move_right(); }
            }

            if (kstate.IsKeyDown(Keys.Up) && oldstate.IsKeyUp(Keys.Up) && game_over != 1)
            {
                rotate_figure();
            }

            // Space holds the fastest interval until the piece lands, because zamena clears
            // padenie_space.
            if (kstate.IsKeyDown(Keys.Space) && oldstate.IsKeyUp(Keys.Space))
            {
                skorost = 0.04;
                padenie_space = 1; 
            }

            // Releasing Down clears padenie_down. If Space is not also active, the next frame
            // restores the level interval.
            if (kstate.IsKeyDown(Keys.Down)) { skorost = 0.04; padenie_down = 1; }
            if (kstate.IsKeyUp(Keys.Down)) { padenie_down = 0; }
            // Saved for edge detection on the next frame.
            oldstate = kstate;
        }

        protected override void Draw(GameTime gameTime)
        {
            switch (gameState)
            {
                default:
                    menu.Draw(spriteBatch); 
                    break;
                case GameState.Game:
                    DrawGame();
                    break;
            }
            
            base.Draw(gameTime);
        }

        private void DrawGame()
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();
            spriteBatch.Draw(priroda2, new Vector2(0, 0), Color.White);
            spriteBatch.End();

            spriteBatch.Begin();
            draw_stakan();
            spriteBatch.End();

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Score: "+ summa, new Vector2(171, 10), Color.White); 
            spriteBatch.End();

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Level: "+ lvl, new Vector2(171, 40), Color.White);
            spriteBatch.End();

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Next Figure: ", new Vector2(10, 10), Color.White);
            spriteBatch.End();
                        
            spriteBatch.Begin();
            draw_game_over(game_over);
            spriteBatch.End();

            spriteBatch.Begin();
            draw_stakan2();
            spriteBatch.End();

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "Record: " + result_score, new Vector2(170, 70), Color.YellowGreen);
            spriteBatch.End();
        }

        /// <summary>
        /// Replaces the record file with the current score as its only line. The file is deleted
        /// first, so opening the writer in append mode still leaves a single line. FileInfo.Delete
        /// does nothing if the file is absent.
        /// </summary>
        private void save_result()
        {
            FileInfo fi = new FileInfo("result_score.txt");
            fi.Delete();
            
            using (StreamWriter sw = new StreamWriter("result_score.txt", true))
            {
                sw.WriteLine(summa);
            }
        }

        private void draw_game_over(int x)
        {
            if (x == 1) { spriteBatch.DrawString(font, "GAME OVER ", new Vector2(131, 290), Color.White); }
        }

        /// <summary>
        /// Points for clearing board row x at the given level: 10 * (high_stakan - x) * level. The
        /// bottom row 19 at level 2 gives 10 * 1 * 2 = 20, and row 10 at level 3 gives 10 * 10 * 3
        /// = 300. Rows above 3 match no line and give 0.
        /// </summary>
        private int score(int x, int level) 
        {
            int score=0;

            if (x == (high_stakan - 1))  {score = 10 * level; }
            if (x == (high_stakan - 2))  {score = 20 * level; }
            if (x == (high_stakan - 3))  {score = 30 * level; }
            if (x == (high_stakan - 4))  {score = 40 * level; }
            if (x == (high_stakan - 5))  {score = 50 * level; }
            if (x == (high_stakan - 6))  {score = 60 * level; }
            if (x == (high_stakan - 7))  {score = 70 * level; }
            if (x == (high_stakan - 8))  {score = 80 * level; }
            if (x == (high_stakan - 9))  {score = 90 * level; }
            if (x == (high_stakan - 10)) {score = 100 * level; }
            if (x == (high_stakan - 11)) {score = 110 * level; }
            if (x == (high_stakan - 12)) {score = 120 * level; }
            if (x == (high_stakan - 13)) {score = 130 * level; }
            if (x == (high_stakan - 14)) {score = 140 * level; }
            if (x == (high_stakan - 15)) {score = 150 * level; }
            if (x == (high_stakan - 16)) {score = 160 * level; }
            if (x == (high_stakan - 17)) {score = 170 * level; }

            return score;
        }

        /// <summary>
        /// Draws board rows 1 to 20 and columns 1 to 11, so one ring of the surrounding 5 cells
        /// shows as border. Each cell is 23 px. Column 1, row 1 lands at (53, 133).
        /// </summary>
        private void draw_stakan()
        {

            for (int i = 1; i < high_stakan +1; i++) 
            {
                
                for (int j = 1; j < width_stakan +1; j++)
                {
                    if (stakan[i, j] == 1) 
                    {
                        spriteBatch.Draw(empty, new Vector2(30 + j * 23, 110 + i * 23), Color.White);  
                    }
                    if (stakan[i, j] == 5) 
                    {
                        spriteBatch.Draw(border, new Vector2(30 + j * 23, 110 + i * 23), Color.White);
                    }
                    if (stakan[i, j] == 3)
                    {
                        spriteBatch.Draw(full, new Vector2(30 + j * 23, 110 + i * 23), Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Draws only the preview's piece cells, 23 px apart, from (20, 15).
        /// </summary>
        private void draw_stakan2()
        {

            for (int i = 0; i < 5; i++) 
            {
                
                for (int j = 0; j < 5; j++)
                {
                    if (stakan2[i, j] == 3) 
                    {
                        spriteBatch.Draw(full, new Vector2(20 + j * 23, 15 + i * 23), Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Rotates the falling piece a quarter turn clockwise inside a 4x4 box. The box is taken at
        /// the piece's top-left corner and written back one column further left. The turn is
        /// skipped entirely if any of the 16 target cells is a wall or landed block.
        /// </summary>
        private void rotate_figure()
        {
            if (game_over != 1 && sound_on == 1) { rotate.Play(); } 

            int height;
            int width;
            int[,] stakan_a = new int[4, 4]; 
            int[,] stakan_b = new int[4, 4]; 
            int right = 0; 
            int left = 200;
            int bottom = 0;
            int top = 200;

            // Finds the piece's bounding box. The start values of 0 and 200 are replaced by the
            // first 3 found.
            for (int k = 0; k < high_stakan; k++)
            {
                for (int l = 0; l < width_stakan; l++) { if (stakan[k, l] == 3 && l > right) { right = l; } }
                for (int l = 0; l < width_stakan; l++) { if (stakan[k, l] == 3 && l < left) { left = l; } }
                for (int l = 0; l < width_stakan; l++) { if (stakan[k, l] == 3 && k > bottom) { bottom = k; } }
                for (int l = 0; l < width_stakan; l++) { if (stakan[k, l] == 3 && k < top) { top = k; } }
            }
            height = (bottom - top) + 1;
            width = (right - left) + 1;
            int z1 = -1;
            int z2 = (4 - height) / 2 - 1;
            // Copies the bounding box into the left of stakan_a from row (4 - height) / 2, so a piece
            // one or two rows high sits in the middle rows and its turns do not walk it sideways.
            // Cells outside the box stay 0. The piece must fit in 4x4, otherwise the indexes overrun
            // the array.
            for (int k1 = top; k1 < (top + height); k1++)
            {
                z2 = z2 + 1;
                for (int l1 = left; l1 < (left + width); l1++)
                {
                    z1 = z1 + 1;
                    stakan_a[z2, z1] = stakan[k1, l1]; 
                }
                z1 = -1;
            }

            // Clockwise turn: new[r, c] = old[3 - c, r]. A vertical bar in column 0 of rows 0 to 3
            // becomes a horizontal bar in row 0. If that bar stood in column 4 from row 1, it is
            // written to row 1, columns 3 to 6.
            for (int q1 = 0; q1 < 4; q1++)
            {
                for (int q2 = 0; q2 < 4; q2++)
                {
                    stakan_b[q2, q1] = stakan_a[3 - q1, q2]; 
                }
            }

            // Cells the copy never filled become empty cells, so writing the whole box back does
            // not leave zeros on the board.
            for (int q1 = 0; q1 < 4; q1++)
            {
                for (int q2 = 0; q2 < 4; q2++)
                {	
                    if (stakan_b[q1, q2] == 0) { stakan_b[q1, q2] = 1; } 
                }
            }

            for (int q1 = 0; q1 < 4; q1++)
            {
                for (int q2 = 0; q2 < 4; q2++)
                {
                    stakan_a[q1, q2] = stakan_b[q1, q2];
                }
            }

            int i1 = -1;
            int j1 = -1;
            int blocked = 0;
            // Checks the full 4x4 target area, not only the cells the piece will occupy. A wall or
            // landed block anywhere in the area blocks the turn.
            for (int k = top; k < (top + 4); k++)
            {
                for (int l = left; l < (left + 4); l++)
                {
                    if (stakan[k, l - 1] == 5) { blocked = 1; } 
                }
            }

            // Old piece cells are erased only when the turn goes ahead. Otherwise the board is
            // left untouched.
            if (blocked == 0)
            {
                for (int k = 0; k < high_stakan; k++)
                {
                    for (int l = 0; l < width_stakan; l++)
                    {
                        if (stakan[k, l] == 3) { stakan[k, l] = 1; } 
                    }
                }
            }

            if (blocked == 0)
            {
                // Writes all 16 cells back, including empties, over rows top to top + 3 and columns
                // left - 1 to left + 2.
                for (int k = top; k < (top + 4); k++)
                {
                    i1 = i1 + 1;
                    for (int l = left; l < (left + 4); l++)
                    {
                        j1 = j1 + 1;
                        stakan[k, l - 1] = stakan_a[i1, j1];
                    }
                    j1 = -1;
                }
            }
        }

        private void next_figure()
        {
            random_figure();   
        }

        /// <summary>
        /// Shifts every piece cell one column right. Columns are walked from right to left, so a
        /// cell that has just moved is not met again and moved twice.
        /// </summary>
        private void move_right()
        {
            for (int i = width_stakan; i > 0; i--)
            {
                for (int j = high_stakan; j > 0; j--)
                {
                    if (stakan[j, i] == 3) 
                    {
                        stakan[j, i + 1] = 3;
                        stakan[j, i] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Shifts every piece cell one column left. Columns are walked from left to right for the
        /// same reason as in move_right.
        /// </summary>
        private void move_left()
        {
            for (int i = 0; i < width_stakan; i++)
            {
                for (int j = high_stakan; j > 0; j--)
                {
                    if (stakan[j, i] == 3) 
                    {
                        stakan[j, i - 1] = 3;
                        stakan[j, i] = 1;  
                    }
                }
            }
        }

        /// <summary>
        /// Places the current piece on the board and the next one in the preview. Codes come from
        /// Next(1, 21), which gives 1 to 20. Codes 17 to 20 reuse shapes 3 to 6, so those four
        /// shapes each come up with probability 2/20 and the others with 1/20.
        /// </summary>
        private void random_figure()
        {
            zahod = zahod + 1;

            // First call only: draws both codes. The first becomes the current piece and
            // glob_figura2 waits as the next one. No preview is drawn on this call.
            if (zahod == 0)
            {
                glob_figura1 = random.Next(1, 21);
                glob_figura2 = random.Next(1, 21);

                if (glob_figura1 == 1) { figure_1(); }
                if (glob_figura1 == 2) { figure_2(); }
                if (glob_figura1 == 3) { figure_3(); }
                if (glob_figura1 == 4) { figure_4(); }
                if (glob_figura1 == 5) { figure_5(); }
                if (glob_figura1 == 6) { figure_6(); }
                if (glob_figura1 == 7) { figure_7(); }
                if (glob_figura1 == 8) { figure_8(); }
                if (glob_figura1 == 9) { figure_9(); }
                if (glob_figura1 == 10) { figure_10(); }
                if (glob_figura1 == 11) { figure_11(); }
                if (glob_figura1 == 12) { figure_12(); }
                if (glob_figura1 == 13) { figure_13(); }
                if (glob_figura1 == 14) { figure_14(); }
                if (glob_figura1 == 15) { figure_15(); }
                if (glob_figura1 == 16) { figure_16(); }
                if (glob_figura1 == 17) { figure_3(); }
                if (glob_figura1 == 18) { figure_4(); }
                if (glob_figura1 == 19) { figure_5(); }
                if (glob_figura1 == 20) { figure_6(); }
            }

            // glob_figura2 holds the piece that was previewed. It spawns now, and a new code in
            // glob_figura3 fills the preview. zamena has already blanked stakan2, so only the new
            // preview shape appears.
            if (zahod == 1)
            {
                glob_figura3 = random.Next(1, 21);

                // The body of every block below is the same preview table. Only the spawned shape
                // differs, picked by the outer code.
                if (glob_figura2 == 1)
                {
                    figure_1();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 2)
                {
                    figure_2();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 3)
                {
                    figure_3();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 4)
                {
                    figure_4();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 5)
                {
                    figure_5();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 6)
                {
                    figure_6();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 7)
                {
                    figure_7();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 8)
                {
                    figure_8();
                   
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 9)
                {
                    figure_9();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 10)
                {
                    figure_10();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 11) 
                {
                    figure_11(); 
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 12) 
                {
                    figure_12(); 
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 13)
                {
                    figure_13();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 14)
                {
                    figure_14();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 15)
                {
                    figure_15();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 16)
                {
                    figure_16();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 17)
                {
                    figure_3();   
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 18)
                {
                    figure_4();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 19)
                {
                    figure_5();
                
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }

                if (glob_figura2 == 20)
                {
                    figure_6();
                    
                    if (glob_figura3 == 1) { figure_1_1(); }
                    if (glob_figura3 == 2) { figure_2_1(); }
                    if (glob_figura3 == 3) { figure_3_1(); }
                    if (glob_figura3 == 4) { figure_4_1(); }
                    if (glob_figura3 == 5) { figure_5_1(); }
                    if (glob_figura3 == 6) { figure_6_1(); }
                    if (glob_figura3 == 7) { figure_7_1(); }
                    if (glob_figura3 == 8) { figure_8_1(); }
                    if (glob_figura3 == 9) { figure_9_1(); }
                    if (glob_figura3 == 10) { figure_10_1(); }
                    if (glob_figura3 == 11) { figure_11_1(); }
                    if (glob_figura3 == 12) { figure_12_1(); }
                    if (glob_figura3 == 13) { figure_13_1(); }
                    if (glob_figura3 == 14) { figure_14_1(); }
                    if (glob_figura3 == 15) { figure_15_1(); }
                    if (glob_figura3 == 16) { figure_16_1(); }
                    if (glob_figura3 == 17) { figure_3_1(); }
                    if (glob_figura3 == 18) { figure_4_1(); }
                    if (glob_figura3 == 19) { figure_5_1(); }
                    if (glob_figura3 == 20) { figure_6_1(); }
                }
            }

            // Mirror of the zahod == 1 branch with the roles of glob_figura2 and glob_figura3
            // swapped. Resetting zahod to 0 makes the next call increment it to 1, so the two
            // branches alternate.
            if (zahod == 2)
            {
                glob_figura2 = random.Next(1, 21);
                zahod = 0;

                if (glob_figura3 == 1)
                {
                    figure_1();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 2)
                {
                    figure_2();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 3)
                {
                    figure_3();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 4)
                {
                    figure_4();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 5)
                {
                    figure_5();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 6)
                {
                    figure_6();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 7)
                {
                    figure_7();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 8)
                {
                    figure_8();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 9)
                {
                    figure_9();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 10)
                {
                    figure_10();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 11)
                {
                    figure_11();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 12)
                {
                    figure_12();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 13)
                {
                    figure_13();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 14)
                {
                    figure_14();
                  
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 15)
                {
                    figure_15();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 16)
                {
                    figure_16();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 17)
                {
                    figure_3();
                   
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 18)
                {
                    figure_4();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 19)
                {
                    figure_5();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }

                if (glob_figura3 == 20)
                {
                    figure_6();
                    
                    if (glob_figura2 == 1) { figure_1_1(); }
                    if (glob_figura2 == 2) { figure_2_1(); }
                    if (glob_figura2 == 3) { figure_3_1(); }
                    if (glob_figura2 == 4) { figure_4_1(); }
                    if (glob_figura2 == 5) { figure_5_1(); }
                    if (glob_figura2 == 6) { figure_6_1(); }
                    if (glob_figura2 == 7) { figure_7_1(); }
                    if (glob_figura2 == 8) { figure_8_1(); }
                    if (glob_figura2 == 9) { figure_9_1(); }
                    if (glob_figura2 == 10) { figure_10_1(); }
                    if (glob_figura2 == 11) { figure_11_1(); }
                    if (glob_figura2 == 12) { figure_12_1(); }
                    if (glob_figura2 == 13) { figure_13_1(); }
                    if (glob_figura2 == 14) { figure_14_1(); }
                    if (glob_figura2 == 15) { figure_15_1(); }
                    if (glob_figura2 == 16) { figure_16_1(); }
                    if (glob_figura2 == 17) { figure_3_1(); }
                    if (glob_figura2 == 18) { figure_4_1(); }
                    if (glob_figura2 == 19) { figure_5_1(); }
                    if (glob_figura2 == 20) { figure_6_1(); }
                }
            }
        }

        /// <summary>
        /// Advances the falling piece by one row. If any piece cell sits on a wall or landed block,
        /// the piece lands instead, full rows are cleared and the next piece spawns. This also
        /// plays the rotate sound on every drop step.
        /// </summary>
        private void move_down()
        {
            if (game_over != 1 && sound_on == 1) { rotate.Play(); } 

            // Walks rows from the bottom up so each piece cell moves down once. Moving top-down
            // would carry a cell through every row in a single step.
            for (int i = high_stakan; i > 0; i--)
            {
                // verify_down looks at rows i and above. A positive count means the piece rests on
                // something, so it must land before anything moves.
                if (verify_down(i) > 0) 
                {
                    zamena(); 
                    // Each check clears the topmost full row, and rows above it shift down. Five
                    // checks handle up to five full rows from one landing.
                    if (verify_stak() != 0) { delete_stak(verify_stak()); } 
                    if (verify_stak() != 0) { delete_stak(verify_stak()); } 
                    if (verify_stak() != 0) { delete_stak(verify_stak()); } 
                    if (verify_stak() != 0) { delete_stak(verify_stak()); } 
                    if (verify_stak() != 0) { delete_stak(verify_stak()); } 
                    // Spawning comes after zamena, which blanked the preview. The order matters:
                    // reversed, the new preview shape would be erased.
                    next_figure();
                }

                for (int j = 1; j < width_stakan; j++)
                {
                    if (stakan[i, j] == 3) 
                    {
                        stakan[i + 1, j] = 3;
                        stakan[i, j] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Counts piece cells in row sm or above that have a wall or landed block directly below. 0
        /// means the piece can still fall.
        /// </summary>
        private int verify_down(int sm)
        {
            int flag = 0;

            for (int i = sm; i > 0; i--)
            {
                for (int j = 1; j < width_stakan; j++)
                {
                    if (stakan[i, j] == 3 && stakan[i + 1, j] == 5) { flag++; } 
                }
            }
            return flag; 
        }

        /// <summary>
        /// Lands the piece: blanks the preview, clears the Space flag, restores the level interval,
        /// and turns every 3 in rows 0 to 20 and columns 1 to 11 into 5. Called every frame after
        /// game over, so it must stay harmless to repeat.
        /// </summary>
        private void zamena() 
        {
            if (game_over != 1 && sound_on == 1) { drop.Play(); }

            stakan2 = new int[,]
            {
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1},
                {1,1,1,1,1}      
            };

            padenie_space = 0; 

            // Same level table as at the top of UpdateGameLogic. This copy ignores the Down flag,
            // so the next piece starts at level speed even if Down is still held.
            if (lvl == 1) { skorost = 1; }
            if (lvl == 2) { skorost = 0.9; }
            if (lvl == 3) { skorost = 0.8; }
            if (lvl == 4) { skorost = 0.7; }
            if (lvl == 5) { skorost = 0.6; }
            if (lvl == 6) { skorost = 0.5; }
            if (lvl == 7) { skorost = 0.4; }
            if (lvl == 8) { skorost = 0.3; }
            if (lvl == 9) { skorost = 0.2; }
            if (lvl == 10) { skorost = 0.1; }
            if (lvl == 11) { skorost = 0.09; }
            if (lvl == 12) { skorost = 0.08; }
            if (lvl == 13) { skorost = 0.07; }
            if (lvl == 14) { skorost = 0.06; }
            if (lvl == 15) { skorost = 0.05; }
            if (lvl == 16) { skorost = 0.04; }

            for (int i = 1; i < width_stakan + 1; i++)
            {
                for (int j = 0; j < high_stakan + 1; j++)
                {
                    if (stakan[j, i] == 3) 
                    {
                        stakan[j, i] = 5;
                    }
                }
            }           
        }

        /// <summary>
        /// figure_1 to figure_16 check for game over, then place a shape's cells as 3 in rows 1 to
        /// 4. The shape is placed even when game over has just been set.
        /// </summary>
        private void figure_1()
        {
            check_game_over();  

            stakan[1, 6] = 3; 
            stakan[1, 7] = 3;
            stakan[2, 6] = 3;
            stakan[2, 7] = 3;      
        }

        private void figure_2()
        {
            check_game_over();  

            stakan[2, 4] = 3; 
            stakan[2, 5] = 3;
            stakan[2, 6] = 3;
            stakan[3, 6] = 3;      
        }

        private void figure_3()
        {
            check_game_over();  

            stakan[1, 4] = 3; 
            stakan[1, 5] = 3;
            stakan[2, 5] = 3;
            stakan[2, 6] = 3;      
        }

        private void figure_4()
        {
            check_game_over(); 

            stakan[1, 4] = 3; 
            stakan[1, 5] = 3;
            stakan[1, 6] = 3;
            stakan[1, 7] = 3;      
        }

        private void figure_5()
        {
            check_game_over();  

            stakan[1, 4] = 3; 
            stakan[2, 4] = 3;
            stakan[3, 4] = 3;
            stakan[4, 4] = 3;      
        }

        private void figure_6()
        {
            check_game_over();  

            stakan[1, 4] = 3; 
            stakan[2, 4] = 3;
            stakan[3, 4] = 3;
            stakan[3, 5] = 3;      
        }

        private void figure_7()
        {
            check_game_over();  

            stakan[1, 4] = 3; 
            stakan[2, 4] = 3;
            stakan[2, 5] = 3;
            stakan[3, 5] = 3;      
        }

        private void figure_8()
        {
            check_game_over();  

            stakan[1, 5] = 3; 
            stakan[2, 5] = 3;
            stakan[3, 5] = 3;
            stakan[3, 4] = 3;      
        }

        private void figure_9()
        {
            check_game_over();  

            stakan[1, 5] = 3; 
            stakan[2, 5] = 3;     
        }

        private void figure_10()
        {
            check_game_over();  

            stakan[1, 5] = 3; 
            stakan[2, 5] = 3; 
            stakan[2, 4] = 3;
            stakan[3, 4] = 3;      
        }

        private void figure_11()
        {
            check_game_over();  

            stakan[1, 4] = 3; 
            stakan[2, 4] = 3; 
            stakan[1, 5] = 3;
            stakan[1, 6] = 3;
            stakan[2, 6] = 3;      
        }

        private void figure_12()
        {
            check_game_over();  

            stakan[1, 5] = 3; 
            stakan[2, 5] = 3;
            stakan[3, 5] = 3;    
        }

        private void figure_13()
        {
            check_game_over();  

            stakan[1, 5] = 3; 
            stakan[2, 4] = 3; 
            stakan[2, 5] = 3;
            stakan[2, 6] = 3;
            stakan[3, 5] = 3;    
        }

        private void figure_14()
        {
            check_game_over();

            stakan[1, 5] = 3;
            stakan[2, 5] = 3;
            stakan[2, 4] = 3;
        }

        private void figure_15()
        {
            check_game_over();  

            stakan[1, 6] = 3; 
            stakan[1, 5] = 3; 
            stakan[2, 5] = 3;
            stakan[3, 5] = 3;
            stakan[3, 4] = 3;     
        }

        private void figure_16()
        {
            check_game_over();  

            stakan[1, 6] = 3; 
            stakan[1, 5] = 3; 
            stakan[2, 5] = 3;
            stakan[1, 4] = 3;     
        }
        
        /// <summary>
        /// figure_1_1 to figure_16_1 draw the matching shapes in the preview grid. Indexes must
        /// stay in 0 to 4, and they only add cells, so the grid must be blank first.
        /// </summary>
        private void figure_1_1()
        {
            stakan2[1, 2] = 3;
            stakan2[1, 3] = 3;
            stakan2[2, 2] = 3;
            stakan2[2, 3] = 3;
        }

        private void figure_2_1()
        {
            stakan2[2, 0] = 3;
            stakan2[2, 1] = 3;
            stakan2[2, 2] = 3;
            stakan2[3, 2] = 3;

        }

        private void figure_3_1()
        {
            stakan2[1, 0] = 3;
            stakan2[1, 1] = 3;
            stakan2[2, 1] = 3;
            stakan2[2, 2] = 3;

        }

        private void figure_4_1()
        {
            stakan2[1, 0] = 3;
            stakan2[1, 1] = 3;
            stakan2[1, 2] = 3;
            stakan2[1, 3] = 3;
   
        }

        private void figure_5_1()
        {
            stakan2[1, 0] = 3;
            stakan2[2, 0] = 3;
            stakan2[3, 0] = 3;
            stakan2[4, 0] = 3;
 
        }

        private void figure_6_1()
        {
            stakan2[1, 0] = 3;
            stakan2[2, 0] = 3;
            stakan2[3, 0] = 3;
            stakan2[3, 1] = 3;     
        }

        private void figure_7_1()
        {
            stakan2[1, 0] = 3;
            stakan2[2, 0] = 3;
            stakan2[2, 1] = 3;
            stakan2[3, 1] = 3; 
        }

        private void figure_8_1()
        {
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3;
            stakan2[3, 1] = 3;
            stakan2[3, 0] = 3;   
        }

        private void figure_9_1()
        {
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3;
 
        }

        private void figure_10_1()
        {
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3; 
            stakan2[2, 0] = 3;
            stakan2[3, 0] = 3;       
        }

        private void figure_11_1()
        {
            stakan2[1, 0] = 3; 
            stakan2[2, 0] = 3; 
            stakan2[1, 1] = 3;
            stakan2[1, 2] = 3;
            stakan2[2, 2] = 3;       
        }

        private void figure_12_1()
        {
            stakan2[1, 1] = 3;
            stakan2[2, 1] = 3;
            stakan2[3, 1] = 3;        
        }

        private void figure_13_1()
        {
            stakan2[1, 1] = 3; 
            stakan2[2, 0] = 3; 
            stakan2[2, 1] = 3; 
            stakan2[2, 2] = 3;
            stakan2[3, 1] = 3;      
        }

        private void figure_14_1()
        {
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3;
            stakan2[2, 0] = 3;

        }

        private void figure_15_1()
        {
            stakan2[1, 2] = 3; 
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3;
            stakan2[3, 1] = 3;
            stakan2[3, 0] = 3;        
        }

        private void figure_16_1()
        {
            stakan2[1, 2] = 3; 
            stakan2[1, 1] = 3; 
            stakan2[2, 1] = 3;
            stakan2[1, 0] = 3;       
        }

        /// <summary>
        /// Ends the game when a landed block or wall occupies the spawn area, rows 1 to 4 of
        /// columns 3 to 5. Columns 6 and 7 are not checked, even though some shapes spawn there.
        /// </summary>
        private void check_game_over()
        {
            if (stakan[1, 5] == 5 ||
                stakan[2, 5] == 5 ||
                stakan[3, 5] == 5 ||
                stakan[4, 5] == 5 ||

                stakan[1, 4] == 5 ||
                stakan[2, 4] == 5 ||
                stakan[3, 4] == 5 ||
                stakan[4, 4] == 5 ||

                stakan[1, 3] == 5 ||
                stakan[2, 3] == 5 ||
                stakan[3, 3] == 5 ||
                stakan[4, 3] == 5) game_over = 1;   
        }

        /// <summary>
        /// Counts piece cells that have a wall or landed block directly to the right. A count of 0
        /// permits move_right.
        /// </summary>
        private int verify_right()
        {
            int flag = 0;

            for (int i = width_stakan; i > 0; i--)
            {
                for (int j = high_stakan; j > 0; j--)
                {
                    if (stakan[j, i] == 3 && stakan[j, i + 1] == 5) { flag++; } 
                }
            }
            return flag; 
        }

        /// <summary>
        /// Counts piece cells that have a wall or landed block directly to the left. A count of 0
        /// permits move_left.
        /// </summary>
        private int verify_left()
        {
            int flag = 0;

            for (int i = 0; i < width_stakan; i++)
            {
                for (int j = high_stakan; j > 0; j--)
                {
                    if (stakan[j, i] == 3 && stakan[j, i - 1] == 5) { flag++; } 
                }
            }
            return flag; 
        }

        /// <summary>
        /// Returns the index of the topmost row whose nine cells in columns 2 to 10 are all landed
        /// blocks, or 0 if there is none. The loop runs from row 19 upward and keeps overwriting m,
        /// so the last match, the highest full row, wins. Row 0 is never tested, so 0 can safely
        /// mean none.
        /// </summary>
        private int verify_stak()
        {
            int m = 0;
            int k = 0;

            for (int i = (high_stakan -1); i > 0; i--)
            {
                k = 0;
                
                for (int j = 2; j < width_stakan; j++)
                {
                    if (stakan[i, j] == 5)
                    {
                        k++;
                        // k counts 5 cells in the row. It reaches 9 only when every playing cell
                        // is filled, because the loop covers exactly the nine columns 2 to 10.
                        if (k == (width_stakan-2))
                        {
                            m = i;
                        }
                    }
                }
            }
            return m; 
        }

        /// <summary>
        /// Removes row sm by copying each row above it down one, from sm up to row 2, in columns 2
        /// to 10. Walking downward-to-upward reads each source row before it is overwritten. Row 1
        /// is not rewritten.
        /// </summary>
        private void delete_stak(int sm)
        {
            for (int i = sm; i > 1; i--)
            {
                for (int j = 2; j < width_stakan; j++)
                {
                    stakan[i, j] = stakan[i - 1, j]; 
                }
            }

            if (sound_on == 1) { strike.Play(); }

            // Scores the cleared row by its position before the shift. The same row index scores
            // the same at a given level.
            summa = summa + score(sm, lvl); 
        }
    }
}
