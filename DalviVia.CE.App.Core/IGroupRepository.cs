/*
 * Contract for creating, loading, renaming and deleting groups and their members. Members are
 * found by their license ID string or by a numeric member ID.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using System.Collections.Generic;

    public interface IGroupRepository
    {
        void CreateGroup(string name);

        void CreateMember(string name, string licenseId, string comments);

        IEnumerable<IGroup> Load();

        IGroup LoadByGroupName(string groupName);
        
        IGroup LoadByGroupName(string groupName, int offset, int count);

        IEnumerable<string> LoadGroupNames();

        IGroupMember LoadByLicenseId(string licenseId);

        void Save(IEnumerable<IGroup> groups);



        /// <summary>
        /// There are two lookups of a member's group name, one by numeric ID and one by license ID
        /// string.
        /// </summary>
        string GetGroupNameByLicenceId(long id);

        string GetGroupNameByLicenceId(string licenseId);

        string GetMemberCommentByLicenseId(string licenseId);

        /// <summary>
        /// get Member ID by license
        /// </summary>
        long? GetMemberID(string licenseId);

        /// <summary>
        /// Assigns an existing member, given by numeric ID, to a named group together with a
        /// comment.
        /// </summary>
        void SetMemberGroup(string groupName, long memberId, string comment);

        void NewMemberIntoGroup(string name, string licenseId, string comments, string groupName);

        void UpdateGroupName(string name, string newName); 

        /// <summary>
        /// Returns the member after the update.
        /// </summary>
        IGroupMember UpdateMember(string licenseId, string name, string comments, DateTime? time, long id);

        void DeleteGroup(string groupName);

        void DeleteMember(string licenseId);

        bool ContainsMember(string licenseId);

        void AddMemberToGroup(string groupName, string licenseId);  
    }
}
