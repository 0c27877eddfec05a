// Stand-in for Microsoft.WindowsCE.Forms (a Windows CE only assembly): the members that the
// program calls, over Windows Forms' own NativeWindow.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// A window message as a MessageWindow receives it.
    /// </summary>
    public struct Message
    {
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
    }

    /// <summary>
    /// A hidden window whose messages go to the overridable WndProc.
    /// </summary>
    public class MessageWindow : IDisposable
    {
        private readonly Receiver _receiver;

        public MessageWindow()
        {
            _receiver = new Receiver(this);
            _receiver.CreateHandle(new System.Windows.Forms.CreateParams { Caption = string.Empty });
        }

        public IntPtr Hwnd
        {
            get { return _receiver.Handle; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            _receiver.DestroyHandle();
        }

        private sealed class Receiver : System.Windows.Forms.NativeWindow
        {
            private readonly MessageWindow _owner;

            public Receiver(MessageWindow owner)
            {
                _owner = owner;
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                var message = new Message { Msg = m.Msg, WParam = m.WParam };
                _owner.WndProc(ref message);
                base.WndProc(ref m);
            }
        }
    }

    /// <summary>
    /// The soft input panel; there is none here, so Enabled only keeps its value.
    /// </summary>
    public class InputPanel : Component
    {
        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled { get; set; }
    }
}
