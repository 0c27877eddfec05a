/*
 * Reads and writes groups and members through the two table adapters on the shared Database,
 * finding members by license ID and linking them to groups through a group ID. Lookups by group
 * name take the first matching row, and when nothing matches, the update and insert methods simply
 * return. The load methods turn group rows into Group objects and run a separate member query for
 * each group as the sequence is enumerated. Save rewrites the whole set of groups and members from
 * the given collection.
 */
namespace DalviVia.CE.App.Core
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using DalviVia.CE.App.Data;
    using DalviVia.CE.App.Data.GroupsDataSetTableAdapters;

    public sealed class GroupRepository : IGroupRepository
    {
        public GroupsTableAdapter GroupsAdapter
        {
            get { return DalviVia.CE.App.Data.Database.GroupsAdapter; }
        }

        public MembersTableAdapter MembersAdapter
        {
            get { return DalviVia.CE.App.Data.Database.MembersAdapter; }
        }

        /// <summary>
        /// Null stays null; otherwise the decimal is cast to long, which drops any fraction (12.0m
        /// gives 12).
        /// </summary>
        private static long? ConvertId(decimal? id)
        {
            if (!id.HasValue)
            {
                return null;
            }

            return (long)id.Value;
        }

        /// <summary>
        /// True when at least one member row has this license ID.
        /// </summary>
        public bool ContainsMember(string licenseId)
        {
            return MembersAdapter.GetDataByDLID(licenseId).Count > 0;
        }

        public void CreateGroup(string name)
        {
            GroupsAdapter.Insert(name);
        }

        public void CreateMember(string name, string licenseId, string comments)
        {
            MembersAdapter.Insert(licenseId, name, comments, DateTime.Now);
        }
     

        public void AddMemberToGroup(string groupName, string licenseId)
        {
            // This method loads every group and matches the name in memory with an exact,
            // case-sensitive comparison, unlike the other methods, which query by name.
            var group = GroupsAdapter.GetData().FirstOrDefault(g => g.Name == groupName);

            if (group == null)
            {
                return;
            }

            var member = MembersAdapter.GetDataByDLID(licenseId).FirstOrDefault();

            if (member == null)
            {
                return;
            }

            // The member's current comments are passed back, so only the group link changes.
            MembersAdapter.UpdateMemberGroup(member.Comments, group.ID, member.ID);
        }

        public void NewMemberIntoGroup(string name, string licenseId, string comments, string groupName)
        {
            var group = GroupsAdapter.GetDataByName(groupName).FirstOrDefault();

            if (group == null)
            {
                return;
            }

            // Nothing is inserted when the group name matches no row.
            MembersAdapter.NewMemberIntoGroup(licenseId, name, comments, group.ID);
        }

        public void SetMemberGroup(string groupName, long memberId, string comment)
        {
            var group = GroupsAdapter.GetDataByName(groupName).FirstOrDefault();

            if (group == null)
            {
                return;
            }

            MembersAdapter.UpdateMemberGroup(comment, group.ID, memberId);
        }

        public long? GetMemberID(string licenseId)
        {
            return MembersAdapter.GetMemberID(licenseId);
        }

        public void UpdateGroupName(string name, string newName)
        {
            var group = GroupsAdapter.GetDataByName(name).FirstOrDefault();

            if (group == null)
            {
                return;
            }

            GroupsAdapter.Update(newName, group.ID);
        }

        public IGroupMember UpdateMember(string licenseId, string name, string comments, DateTime? time, long id)
        {
            // After the update the row is read back by ID; the method returns null if no row has
            // that ID.
            MembersAdapter.Update(licenseId, name, comments, time, id);

            var member = MembersAdapter.GetDataByID(id).FirstOrDefault();

            if (member == null)
            {
                return null;
            }

            return ToEntity(member);
        }

        /// <summary>
        /// Only the first row with this name is deleted.
        /// </summary>
        public void DeleteGroup(string groupName)
        {
            var groups = GroupsAdapter.GetDataByName(groupName);
            if (groups.Count == 0)
            {
                return;
            }

            var row = groups[0];
            GroupsAdapter.Delete(row.ID);
        }

        public void DeleteMember(string licenseId)
        {
            MembersAdapter.DeleteByDLID(licenseId);
        }

        /// <summary>
        /// Both adapters are cleared first. Each group is then inserted, and its new ID is read
        /// back right away so its members can be linked to it.
        /// </summary>
        public void Save(IEnumerable<IGroup> groups)
        {
            GroupsAdapter.Clear();
            MembersAdapter.Clear();

            foreach (var group in groups)
            {
                GroupsAdapter.Insert(group.Name);

                long? id = ConvertId(GroupsAdapter.GetLastId());

                // If no ID comes back, that group's members are skipped and the loop goes on to
                // the next group.
                if (!id.HasValue)
                {
                    continue;
                }

                foreach (var member in group.Members)
                {
                    MembersAdapter.InsertWithGroup(member.LicenseId, member.Name, member.Comments, member.Time, id.Value);
                }
            }
        }

        public IEnumerable<IGroup> Load()
        {
            // Enumeration is lazy: the member query for each group runs only as that group is
            // reached.
            return ToGroups(GroupsAdapter.GetData()).Cast<IGroup>();
        }

        public IGroup LoadByGroupName(string groupName)
        {
            // Returns null when no group has this name, because FirstOrDefault stops after the
            // first group.
            return ToGroups(GroupsAdapter.GetDataByName(groupName)).FirstOrDefault();
        }

        public IGroup LoadByGroupName(string groupName, int offset, int count)
        {
            // Same as the one-argument overload, but the members are limited to the page given by
            // offset and count.
            return ToGroupsByPage(GroupsAdapter.GetDataByName(groupName), offset, count).FirstOrDefault();
        }

        public IGroupMember LoadByLicenseId(string licenseId)
        {
            var memberRow = MembersAdapter.GetDataByDLID(licenseId).FirstOrDefault();

            if (memberRow == null)
            {
                return null;
            }

            return ToEntity(memberRow);
        }

        public IEnumerable<Group> ToGroupsByPage(GroupsDataSet.GroupsDataTable groupsDataTable, int offset, int count)
        {
            // The member query runs as each group is reached, so a caller that takes only the
            // first group runs only one member query.
            foreach (var group in groupsDataTable.Select(row => new Group
                                                                    {
                                                                        Id = row.ID,
                                                                        Members = new List<IGroupMember>(),
                                                                        Name = row.Name
                                                                    }))
            {
                // The cast holds because the Select above has just set Members to a new List.
                List<IGroupMember> members = (List<IGroupMember>)group.Members;
                long groupId = group.Id;

                members.AddRange(MembersAdapter.GetDataPage(offset, count, groupId).Select(ToEntity).Cast<IGroupMember>());

                yield return group;
            }
        }

        public IEnumerable<Group> ToGroups(GroupsDataSet.GroupsDataTable groupsDataTable)
        {
            foreach (var group in groupsDataTable.Select(row => new Group { Id = row.ID, Members = new List<IGroupMember>(), Name = row.Name }))
            {
                List<IGroupMember> members = (List<IGroupMember>)group.Members;
                long groupId = group.Id;

                members.AddRange(MembersAdapter.GetDataByGroupID(groupId).Select(ToEntity).Cast<IGroupMember>());

                yield return group;
            }
        }

        private GroupMember ToEntity(GroupsDataSet.MembersRow row)
        {
            var result = new GroupMember
            {
                Id = row.ID,
                Name = row.FullName,
                LicenseId = row.DLID,
                Comments = row.Comments,
            };

            // Reading Time on a null column of a typed row throws, so IsTimeNull is checked first
            // and maps it to null.
            result.Time = row.IsTimeNull() ? null : (DateTime?)row.Time;

            return result;
        }

        public IEnumerable<string> LoadGroupNames()
        {
            // Yields every group name in the order the adapter returns the rows.
            foreach (var groupRow in GroupsAdapter.GetData())            
                yield return groupRow.Name;            
        }

        public string GetGroupNameByLicenceId(string licenseId)
        {
            // An unknown license ID gives an empty string rather than null.
            var id = GetMemberID(licenseId);

            if (id.HasValue)
            {
                return GetGroupNameByLicenceId(id.Value);
            }

            return string.Empty;
        }

        public string GetGroupNameByLicenceId(long id)
        {
            // A null result from the query becomes an empty string.
            return Convert.ToString(MembersAdapter.GetGroupNameByLicenseID(id) ?? string.Empty);
        }

        public string GetMemberCommentByLicenseId(string licenseId)
        {
            // Returns null when no member has this license ID; otherwise returns the first row's
            // comments.
            var member = MembersAdapter.GetDataByDLID(licenseId).FirstOrDefault();

            if (member == null)
            {
                return null;
            }

            return member.Comments;
        }
    }
}
