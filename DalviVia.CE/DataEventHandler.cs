/*
 * Event delegate whose arguments carry a typed value in DataEventArgs<T>.
 */
namespace DalviVia.CE
{
    public delegate void DataEventHandler<T>(object sender, DataEventArgs<T> e);
}
