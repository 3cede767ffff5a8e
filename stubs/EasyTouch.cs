// Stand-in for the EasyTouch plug-in's joystick event data. EasyTouch sends the On_Joystick... and
// On_ButtonDown messages to GameController; the host does that.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}
