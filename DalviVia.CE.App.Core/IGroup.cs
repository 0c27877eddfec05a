/*
 * A named group and its members, read-only to consumers.
 */
namespace DalviVia.CE.App.Core
{
    using System.Collections.Generic;

    public interface IGroup
    {
        string Name { get; }

        IEnumerable<IGroupMember> Members { get; }
    }
}
