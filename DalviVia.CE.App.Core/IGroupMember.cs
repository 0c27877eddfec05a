/*
 * Read-only view of a group member; GroupMember is the settable implementation.
 */
namespace DalviVia.CE.App.Core
{
    using System;

    public interface IGroupMember
    {
        long Id { get; }

        string Name { get; }

        string LicenseId { get; }

        string Comments { get; }

        DateTime? Time { get; }

        string GroupName { get; }
    }
}
