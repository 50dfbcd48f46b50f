namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Specifies the role of a user in the application
    /// </summary>
    public enum UserRights
    {
        /// <summary>
        /// <strong>-2</strong>: User is deactivated.
        /// </summary>
        Deleted = -2,
        /// <summary>
        /// <strong>-1</strong>: No rights.
        /// </summary>
        None = -1,
        /// <summary>
        /// <strong>0</strong>: User may view own data.
        /// </summary>
        View = 0,
        /// <summary>
        /// <strong>1</strong>: User may edit own data.
        /// </summary>
        Edit = 1,
        /// <summary>
        /// <strong>2</strong>: User may edit, delete and search
        /// for data of user who are immediate subordinates.
        /// </summary>
        Full = 2,
        /// <summary>
        /// <strong>3</strong>: User may edit, delete and search
        /// data of all users
        /// </summary>
        Admin = 3,
        /// <summary>
        /// <strong>4</strong>: User is human resource and project manager.
        /// </summary>
        HumanResourceAndProjectManager = 4,
        /// <summary>
        /// <strong>5</strong>: User is privacy officer
        /// </summary>
        PrivacyOfficer = 5,
        /// <summary>
        /// <strong>6</strong>: User is human resource. 
        /// </summary>
        HumanResource = 6,
        TeamLeader = 7,
        GroupDirector = 8,
        GranularRights = 9,
        Unknown = 10,
    }
}
