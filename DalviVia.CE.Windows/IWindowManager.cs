/*
 * Contract for showing windows and closing the application, with events raised while closing and
 * exiting.
 */
using System;
using System.ComponentModel;

namespace DalviVia.CE.Windows
{
    public interface IWindowManager
    {
        event CancelEventHandler ApplicationClosing;
        event EventHandler ApplicationExiting;
        void Show(IWindow window);
        void CloseApplication(bool notifyClosing);
    }
}
