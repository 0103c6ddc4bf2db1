/*
 * An empty component; the menu scene adds it to a Joystick object under its canvas.
 */
using UnityEngine;

namespace Assets.Base.Scripts.input
{
    public class JoystickManager : MonoBehaviour
    {
    }
}
