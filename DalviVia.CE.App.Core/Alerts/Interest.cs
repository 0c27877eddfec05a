/*
 * A named interest whose string form is just its name.
 */
namespace DalviVia.CE.App.Core.Alerts
{
    public sealed class Interest
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
