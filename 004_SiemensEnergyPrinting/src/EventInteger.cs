/*
 * Keeps an integer behind a lock and calls ValueChanged after each change, so one thread can
 * update a counter while another reacts to it. Handlers run on the thread that made the change,
 * outside the lock.
 */
using System;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// An integer shared between threads that reports each change of its value.
    /// </summary>
    internal class EventInteger
    {
        public delegate void ValueChangedDelegate(int newValue);
        public event ValueChangedDelegate ValueChanged;

        int m_Value;
        readonly object m_Lock = new object();

        public EventInteger(int value)
        {
            m_Value = value;
        }

        public int ToInt()
        {
            lock (m_Lock) { return m_Value; }
        }

        /// <summary>
        /// Raises ValueChanged only when the value really changes.
        /// </summary>
        public void Set(int value)
        {
            lock (m_Lock)
            {
                if (m_Value == value)
                    return;
                m_Value = value;
            }
            // The handler is called after the lock is released, so it may call ToInt without
            // blocking. The local copy keeps a handler removed meanwhile from leaving a null to
            // call.
            ValueChangedDelegate handler = ValueChanged;
            if (handler != null)
                handler(value);
        }

        public void Increment()
        {
            int value;
            // Increment always raises the event and passes the value it produced, even if another
            // thread changes the value before the handler runs.
            lock (m_Lock) { value = ++m_Value; }
            ValueChangedDelegate handler = ValueChanged;
            if (handler != null)
                handler(value);
        }

        public string ToString(IFormatProvider provider)
        {
            return ToInt().ToString(provider);
        }

        public override string ToString()
        {
            return ToInt().ToString();
        }
    }
}
