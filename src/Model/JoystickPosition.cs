/*
 * Choices for a joystick's position setting, one per screen corner.
 */
namespace Assets.Scripts.Model
{
    public enum JoystickPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
