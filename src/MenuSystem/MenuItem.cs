using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace tetris.MenuSystem 
{
/// <summary>
/// Menu entry with a display name, an Active flag and a Click event. New items start active.
/// </summary>
class MenuItem
{
        //переменная указывает на метод события(обработка события)   
    EventHandler onclick;
        //Свойства
    public string Name { get; set; }
    public bool Active { get; set; }
        //Событие "Нажатия" на пункты меню
    public event EventHandler Click
    {
        add { onclick += value; }
        remove { onclick -= value; }
    }
        //Конструктор
    public MenuItem(string name)
    {
        Name = name;
        Active = true;
    }
        //Метод вызова события нажатия на пункты меню (Если оно есть)
    public void Onclick()
    {
        // Raising only when a handler is attached avoids calling a null delegate. Sender is this
        // item and event args are null.
        if (onclick != null)
        {
            onclick(this, null);
        }
    }
}
}
