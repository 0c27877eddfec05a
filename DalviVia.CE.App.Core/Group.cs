/*
 * A named group with its members; Id starts at -1, and the repository sets it from a stored row.
 */
namespace DalviVia.CE.App.Core
{
    using System.Collections.Generic;

    public sealed class Group : IGroup
    {
        internal long Id { get; set; }
        
        public string Name { get; set; }

        public IEnumerable<IGroupMember> Members { get; set; }

        public Group()
        {
            Id = -1;
        }
    }
}
