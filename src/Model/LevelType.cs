/*
 * Level kinds as bit flags, so values can be combined, e.g. Race | Arena is 3.
 */
using System;

namespace Assets.Scripts.Model
{
    [Flags]
    public enum LevelType
    {
        Race = 1,
        Arena = 2,
        Sandbox = 4
    }
}
