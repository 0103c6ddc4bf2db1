/*
 * Reuses objects through a stack of free items. Get pops one or creates a new one, then activates
 * it; Put deactivates an item and pushes it back.
 */
using System;
using System.Collections.Generic;

namespace Shared.Scripts
{
    public class Pool<T>
    {
        private readonly Stack<T> free = new Stack<T>();
        private readonly Func<T> create;
        private readonly Action<T> activate;
        private readonly Action<T> deactivate;

        public Pool(int initial, Func<T> create, Action<T> activate, Action<T> deactivate)
        {
            this.create = create;
            this.activate = activate;
            this.deactivate = deactivate;
            // Initial items go through Put, so they start deactivated.
            for (var i = 0; i < initial; i++)
                Put(create());
        }

        public T Get()
        {
            var item = free.Count > 0 ? free.Pop() : create();
            activate(item);
            return item;
        }

        public void Put(T item)
        {
            deactivate(item);
            free.Push(item);
        }
    }
}
