/*
 * Wraps an IReportLeadingUser as a ReportEntity and forwards each property to the wrapped object
 * on every read. It describes two people, the user and the covered user, and derives a save-as
 * name for each from that person's name and logon name.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.UIDataModel.Reports {
    [Serializable]
    public class ReportLeadingUser : ReportEntity, IReportLeadingUser {
        private readonly IReportLeadingUser user;

        public ReportLeadingUser(IReportLeadingUser user) {
            this.user = user;
        }

        public override Guid Id => user.Id;

        public Guid UserId => user.UserId;

        public string LogonName => user.LogonName;

        public string UserName => user.UserName;

        public string Email => user.Email;

        public UserRights Rights => user.Rights;

        public Guid CoveredUserId => user.CoveredUserId;

        public string CoveredLogonName => user.CoveredLogonName;

        public string CoveredUserName => user.CoveredUserName;

        public string CoveredEmail => user.CoveredEmail;

        /// <summary>
        /// Recomputed on each read; the covered variant passes the covered user's name and logon
        /// name in the same order.
        /// </summary>
        public string SaveAsName => UserStub.GetSaveAsName(UserName, LogonName);

        public string CoveredSaveAsName => UserStub.GetSaveAsName(CoveredUserName, CoveredLogonName);
    }
}
