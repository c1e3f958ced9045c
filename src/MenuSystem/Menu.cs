using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace tetris.MenuSystem
{
class Menu
{
        //Свойства(Список пунктов меню)
    public List<MenuItem> Items { get; set; }
        //Поля(Шрифты)
    SpriteFont font, font2, font3;
        //Поля(Изображения)
    Texture2D priroda, nature3;
        //Поле(Счет)
    string result_score;
        // голое число - указатель на текущий пункт меню
    int currentItem;
         
         // предыдущее состояние клавиатуры
    KeyboardState oldState;
        // конструктор (создаем пустой список для пунктов меню)
    public Menu()
    {
        Items = new List<MenuItem>();
    }
        // метод обновления
    public void Update()
    {
            // текущее состояние клавиатуры
        KeyboardState state = Keyboard.GetState();
            // если нажат Enter, то вызвать событие нажатия текущего пункта меню
        if (state.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter))
            Items[currentItem].Onclick();

            //указатель меню
        int shift = 0;
        // Moves only on the press edge against the previous frame, so holding Up or Down shifts
        // one step, not one per frame.
        if (state.IsKeyDown(Keys.Up) && oldState.IsKeyUp(Keys.Up))
            shift = -1;
        if (state.IsKeyDown(Keys.Down) && oldState.IsKeyUp(Keys.Down))
            shift = 1;
        currentItem += shift;

        bool WasFind = false;
        // Wraps past either end and steps over inactive items in the same direction, or down when no
        // key is pressed. An empty list or all items inactive leaves the marker where it is.
        while (!WasFind && Items.Count > 0)
        {
            if (currentItem<0)
            {
                currentItem = Items.Count - 1;
            }
            else if (currentItem>Items.Count-1)
            {
                currentItem = 0;
            }
            else if (!Items[currentItem].Active && Items.Exists(item => item.Active))
            {
                currentItem += (shift == 0) ? 1 : shift;
            }
            else
                WasFind = true;
        }

        // Saved after the loop so the next frame can detect new presses.
        oldState = state;
    }
        // метод вывода
    public void Draw(SpriteBatch spritebatch)
    {
            //отрисовка Фона
        spritebatch.Begin();
        // Background gets its own batch so it is drawn before the text.
        spritebatch.Draw(nature3, new Vector2(0, 0), Color.White);
        spritebatch.End();

        spritebatch.Begin();

        // начальная координата Y
        int y = 100;
            // цвет шрифта
        Color color;
        foreach (MenuItem item in Items)
        {
            color = Color.White;
            if (!item.Active)
                color = Color.Gray;
            // Highlight wins over grey because it is checked last.
            if (item == Items[currentItem])
                color = Color.Red;

            // отрисовать
                spritebatch.DrawString(font, item.Name, new Vector2(100, y), color);

            // Items sit at y = 100, 140, 180 and onward.
            y += 40; // сместить следующий пункт на 40 пикселей ниже
        }
        spritebatch.DrawString(font2, "Soft by VELRERIX.Ltd", new Vector2(210, 620), Color.Black);
        spritebatch.DrawString(font3, "T E T R I S", new Vector2 (30,30), Color.Black);

        spritebatch.End();
    }
        //метод Загрузки содержимого
    public void LoadContent(ContentManager Content)
    {
        font = Content.Load<SpriteFont>("menuFont");
        font2 = Content.Load<SpriteFont>("font2");
        font3 = Content.Load<SpriteFont>("font3");
        priroda = Content.Load<Texture2D>("priroda");
        nature3 = Content.Load<Texture2D>("nature3");
    }
}
}
