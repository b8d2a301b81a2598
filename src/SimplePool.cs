/*
 * Reuses components through a stack: Push deactivates an object and stores it, and Pop reactivates
 * the most recently pushed one or calls the factory when the stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Talrovio.GH
{
    public class SimplePool<T> where T : Component
    {
        private System.Func<T> func;
        private Stack<T> pool = new Stack<T>();

        public SimplePool(System.Func<T> func)
        {
            this.func = func;
        }

        public T Pop()
        {
            if (pool.Count > 0)
            {
                T arrow = pool.Pop();
                arrow.gameObject.SetActive(true);
                return arrow;
            }
            else return func();
        }

        public void Push(T arrow)
        {
            arrow.gameObject.SetActive(false);
            pool.Push(arrow);
        }
    }
}
