/*
 * Serializable ITimeEntryFilterSearch criteria that adds a user id, a confidentiality level and a
 * deep-load flag, each in a private backing field, to the shared search criteria of
 * SearchCriteriaStub.
 */
using System;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class TimeEntryFilterSearchStub : SearchCriteriaStub, ITimeEntryFilterSearch
    {
        private Guid userId;
        private Confidentiality confidentiality;
        private bool deepLoad;
        public Guid UserId
        {
            get { return userId; }
            set { userId = value;}
        }

        public Confidentiality Confidentiality
        {
            get { return confidentiality; }
            set { confidentiality = value; }
        }

        public bool DeepLoad
        {
            get { return deepLoad; }
            set { deepLoad = value; }
        }
    }
}
