/*
 * Handles transponder records over a connection. Each public method logs its call through the tech
 * log service and then delegates to the transponder storage. Saving does extra work first: IDs are
 * normalized to the configured length, and entries with an empty UserId are passed to
 * EnhanceTransponderWithUserId before the whole list is stored. CreateTransponder only returns a
 * new stub and touches no storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Logging;

using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer.Database;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    public class TransponderService : ITransponderService
    {
        public TransponderService(ITechLogService techLogService, ITransponderStorage transponderStorage, IRalnevoConfiguration ralnevoConfiguration)
        {
            this.TechLogService = techLogService;
            this.TransponderStorage = transponderStorage;
            this.RalnevoConfiguration = ralnevoConfiguration;
        }

        protected ITransponderStorage TransponderStorage { get; private set; }
        protected ITechLogService TechLogService { get; private set; }
        protected IRalnevoConfiguration RalnevoConfiguration { get; private set; }

        public IEnumerable<ITransponder> LoadAllTransponder(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.LoadAllTransponder));
            // Loading everything is a search with a default TransponderSearchStub as the criteria.
            return this.TransponderStorage.SearchForTransponder(connection, new TransponderSearchStub());
        }

        public ITransponder CreateTransponder(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.CreateTransponder));
            // The connection is not used, and the new stub is not stored until it goes through
            // SaveTransponder.
            return new TransponderStub();
        }

        public ITransponder LoadTransponder(ITellaLinConnection connection, Guid transponderId)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.LoadTransponder), transponderId);
            return this.TransponderStorage.LoadTransponderData(connection, transponderId);
        }

        public IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch transponderSearch)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SearchForTransponder), transponderSearch);
            return this.TransponderStorage.SearchForTransponder(connection, transponderSearch);
        }

        public void SaveTransponder(ITellaLinConnection connection, IEnumerable<ITransponder> transponder)
        {
            // The input is materialized once because it is enumerated several times and the ID
            // adjustment mutates its items. A lazy sequence evaluated again later could yield
            // fresh objects without those changes. A List argument is used as is, and a null
            // argument makes the List constructor throw ArgumentNullException.
            var transponderList = transponder as List<ITransponder> ?? new List<ITransponder>(transponder);
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveTransponder), transponderList);

            // Adjustment runs before the user lookup and the save, so stored IDs already have the
            // configured length.
            this.AdjustTransponderLength(connection, transponderList);
            // The filtered list holds the same instances as transponderList, so changes made to
            // them carry into the save below.
            this.TransponderStorage.EnhanceTransponderWithUserId(connection, transponderList.Where(t => t.UserId == Guid.Empty).ToList());
            this.TransponderStorage.SaveTransponderData(connection, transponderList);
        }

        /// <summary>
        /// Forces every non-blank badge ID to exactly the configured length: shorter IDs get
        /// leading zeros and longer ones keep only their rightmost digits. With length 8, "1234"
        /// becomes "00001234" and "9876543210" becomes "76543210". Null or whitespace IDs, and all
        /// IDs while no length is configured (0), are left unchanged.
        /// </summary>
        private void AdjustTransponderLength(ITellaLinConnection connection, List<ITransponder> transponderList)
        {
            // Settings are loaded once per call, before the loop.
            var settings = this.RalnevoConfiguration.LoadRalnevoSettings(connection);
            foreach (var transponder in transponderList)
            {
                if (!string.IsNullOrWhiteSpace(transponder.TransponderId) && settings.TransponderLengthOfId > 0)
                {
                    // PadLeft never shortens, so temp is at least the target length and the
                    // Substring start is never negative.
                    var temp = transponder.TransponderId.PadLeft(settings.TransponderLengthOfId, '0');
                    transponder.TransponderId = temp.Substring(temp.Length - settings.TransponderLengthOfId, settings.TransponderLengthOfId);
                }
            }
        }

        public void DeleteTransponder(ITellaLinConnection connection, IEnumerable<Guid> transponderIds)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.DeleteTransponder), transponderIds);
            // IDs go to storage without checks here, and an empty sequence is passed on as is.
            this.TransponderStorage.DeleteTransponderData(connection, transponderIds);
        }
    }
}
