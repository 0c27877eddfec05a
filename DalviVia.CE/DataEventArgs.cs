/*
 * Event arguments that carry one value of type T in read-only Data.
 */
using System;

namespace DalviVia.CE
{
    public class DataEventArgs<T> : EventArgs
    {
        public readonly T Data;

        public DataEventArgs(T data)
        {
            Data = data;
        }
    }
}
