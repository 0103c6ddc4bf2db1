/*
 * Treats a bool array as a ring. It splits the true slots into runs of neighbours and returns the
 * middle index of each longest run.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
    public class PositionChooser
    {
        public static IEnumerable<int> ChoosePosition(bool[] positions)
        {
            // A copy is used so the caller's array stays unchanged.
            var elements = (bool[]) positions.Clone();

            var sets = new List<List<int>>();
            while (true)
            {
                var picked = new List<int>();

                //pick a group
                for (var i = 0; i < elements.Length; i++)
                {
                    if (!elements[i]) continue;

                    // Direction 0 takes i itself, then 1 walks forward and -1 backward, wrapping,
                    // so each run keeps ring order.
                    add(elements, picked, i, 0);
                    add(elements, picked, i, 1);
                    add(elements, picked, i, -1);

                    break;
                }

                sets.Add(picked);

                if (elements.All(e => !e))
                {
                    // For example, [T,F,T,T] gives the run [2,3,0], whose middle s[1] is 3. Even
                    // lengths take the later middle. The single empty run from an all-false or
                    // empty input is dropped, so nothing is returned.
                    return sets.GroupBy(s => s.Count).OrderByDescending(g => g.Key).First().Where(s => !s.Empty())
                               .Select(s => s[Mathf.FloorToInt(s.Count/2f)]);
                }
            }
        }

        private static void add(bool[] elements, List<int> picked, int index, int direction)
        {
            // Adding Length before the modulo wraps index -1 to the last slot.
            var nextIndex = (index + direction + elements.Length)%elements.Length;
            var next = elements[nextIndex];

            if (!next) return;

            switch (direction)
            {
                case -1:
                    picked.Insert(0, nextIndex);
                    break;
                case 0:
                    picked.Add(nextIndex);
                    break;
                case 1:
                    picked.Add(nextIndex);
                    break;
            }

            elements[nextIndex] = false;
            add(elements, picked, nextIndex, direction);
        }
    }
}
