/*
 * Parses text patterns of X and O into boolean grids and sizes the sibling Grid from the first
 * pattern. From then on it cycles through the patterns every clickInterval seconds, setting each
 * element's ClickClack state, where X means raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Scripts;
using Assets.Scripts.utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.enemy {
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(Grid))]
    
    [DefaultExecutionOrder(-1)] // sets the Grid's size before the Grid's Awake builds it
    class ClickClackGrid : MonoBehaviour
    {
        public float clickInterval;

        [TextArea(10, 1000)]
        public string[] patterns;
        
        private Pattern[] patternsArray;
        private int currentState = 0;
        private Grid grid;

        void Awake()
        {
            // At least one pattern is required, because index 0 is read next. A later pattern
            // smaller than the first makes the indexer throw, and cells outside the grid in a
            // larger pattern are ignored.
            patternsArray = parsePatterns(patterns);
            var dim = patternsArray[0].Dimensions;
            grid = GetComponent<Grid>();
            grid.Width = dim.x;
            grid.Height = dim.y;

            // The method is looked up by name, so renaming nextState stops the calls. The first
            // call has no delay.
            InvokeRepeating("nextState", 0, clickInterval);
        }

        void nextState()
        {
            // With three patterns the sequence is 0, 1, 2, 0, 1 and so on.
            switchState(patternsArray[currentState++ % patternsArray.Count()]);
        }

        void switchState(Pattern pattern)
        {
            for (int x = 0; x < grid.Elements.GetLength(0); x++)
            for (int y = 0; y < grid.Elements.GetLength(1); y++)
            {
                if (grid.Elements[x, y] == null) continue; // masked off by the grid
                // Each unmasked element must have a ClickClack component.
                grid.Elements[x, y].GetComponent<ClickClack>().setState(pattern[x, y]);
            }
        }

        Pattern[] parsePatterns(string[] strings)
        {
            var result = new Pattern[strings.Length];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Pattern(strings[i]);
            }
            
            return result;
        }

        private class Pattern
        {
            private readonly string blueprint;
            private List<List<bool>> data;

            public Pattern(string blueprint)
            {
                this.blueprint = blueprint;
                parse();
            }

            /// <summary>
            /// Rows map to x and columns to y, so "XO\nOX\nXX" gives Width 3 and Height 2.
            /// </summary>
            public Dimension Dimensions => new Dimension(data.Count, data[0].Count);

            public bool this[int x, int y] => data[x][y];

            private void parse()
            {
                data = new List<List<bool>>();
                // Splitting on '\n' alone means a '\r' from CRLF text or any space throws as an
                // unsupported char. A trailing newline adds an empty row, which fails the
                // equal-length check.
                foreach (var row in blueprint.Split(Convert.ToChar("\n")))
                {
                    List<bool> bools = new List<bool>();
                    foreach (var c in row)
                    {
                        if (c.Equals('X'))
                        {
                            bools.Add(true);
                        }
                        else if(c.Equals('O')) {
                            bools.Add(false);
                        }
                        else {
                            throw new ArgumentException($"Char [{c}] is not supported");
                        }
                    }
                    data.Add(bools);
                }
                

                // An empty blueprint splits into one empty row, which is caught by the second
                // test.
                if (data.Count == 0 || data[0].Count == 0)
                {
                    throw new ArgumentException("Patter has to have at leas one dimension");
                }

                var rowSize = data[0].Count;
                
                if (data.Any(row => row.Count != rowSize))
                {
                    throw new ArgumentException("All rows has to have same length");
                }
            }
        }
    }
}
