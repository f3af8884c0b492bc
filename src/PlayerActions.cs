using InControl;
using System.Reflection;

/// <summary>
/// The actions InputController binds. Move is the two-axis action of Left, Right, Down and Up.
/// </summary>
public class PlayerActions : PlayerActionSet
{
    public PlayerAction butX, butY, butB, butA, Pause, Menu, Up, Down, Left, Right;
    public PlayerAction UpMW, DownMW, LeftMW, RightMW, RightBumper, LeftBumper;
    public PlayerAction FlyMode_O, ManyExpa_P, GodMode_G, GodMode_H;
    public PlayerAction butZoomZ, butZoomX, butZoomC, butZoomV, butZoomB;
    public PlayerTwoAxisAction Move;

    public PlayerActions()
    {
        foreach (FieldInfo field in GetType().GetFields())
        {
            if (field.FieldType == typeof(PlayerAction))
            {
                field.SetValue(this, CreatePlayerAction(field.Name));
            }
        }
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
    }
}
