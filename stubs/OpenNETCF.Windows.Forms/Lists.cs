// Stand-in for OpenNETCF.Windows.Forms (a Windows CE device library): ListBox2, ComboBox2 and
// ListItem, thin classes over Windows Forms' own list box and combo box with the called members.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    /// <summary>
    /// An item of a ListBox2, shown by its text.
    /// </summary>
    public class ListItem
    {
        private string _text;

        // The list that shows the item, told when its text changes.
        internal ListBox2.ListItemCollection Owner;

        public ListItem(string text)
            : this(text, -1)
        {
        }

        public ListItem(string text, int imageIndex)
        {
            Text = text;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (Owner != null) Owner.Redraw(this);
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class ListBox2 : ListBox
    {
        public ListBox2()
        {
            Items = new ListItemCollection(base.Items);
        }

        public new ListItemCollection Items { get; private set; }

        public ImageList ImageList { get; set; }

        public bool WrapText { get; set; }

        /// <summary>
        /// Scrolls the item into view.
        /// </summary>
        public void EnsureVisible(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                TopIndex = index;
            }
        }

        public class ListItemCollection : IEnumerable
        {
            private readonly ObjectCollection _items;

            internal ListItemCollection(ObjectCollection items)
            {
                _items = items;
            }

            public int Count
            {
                get { return _items.Count; }
            }

            public object this[int index]
            {
                get { return _items[index]; }
            }

            /// <summary>
            /// Adds the item and gives it back.
            /// </summary>
            public ListItem Add(ListItem item)
            {
                _items.Add(item);
                item.Owner = this;
                return item;
            }

            // Putting the item in its own place again makes the list draw it anew.
            internal void Redraw(ListItem item)
            {
                var index = _items.IndexOf(item);
                if (index >= 0) _items[index] = item;
            }

            public int IndexOf(object item)
            {
                return _items.IndexOf(item);
            }

            public void Remove(object item)
            {
                _items.Remove(item);
            }

            public void Clear()
            {
                _items.Clear();
            }

            public IEnumerator GetEnumerator()
            {
                return _items.GetEnumerator();
            }
        }
    }

    public class ComboBox2 : ComboBox
    {
        public ComboBox2(IContainer container)
        {
            container.Add(this);
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
