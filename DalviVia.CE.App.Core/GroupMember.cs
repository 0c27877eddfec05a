/*
 * A mutable group member record; a new member starts with Id -1 and empty comments.
 */
namespace DalviVia.CE.App.Core
{
    using System;

    public sealed class GroupMember : IGroupMember
    {
        public GroupMember()
        {
            this.Id = -1L;
            this.Comments = string.Empty; 
        }
       #region Implementation of IGroupMember

        public long Id { get; set; }

        public string Name { get; set; }

        public string LicenseId { get; set; }

        public string Comments { get; set; }

        public DateTime? Time { get; set; }

        public string GroupName { get; set; }

        #endregion

        /// <summary>
        /// e.g. Name "Ann Lee" and LicenseId "A123" give "Ann Lee (DL#A123)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} (DL#{1})", this.Name, this.LicenseId);
        }
    }
}
