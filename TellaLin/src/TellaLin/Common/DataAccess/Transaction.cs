using System;
using PrilaVia.Data;
using TellaLin.Dao;

namespace TellaLin.Common.DataAccess
{
    /// <summary>A unit of work: what its mapper does is kept by Commit, else rolled back on Dispose.</summary>
    public class Transaction : IDisposable
    {
        private readonly bool ownsMapper;

        public Transaction(DataAccessBase dataAccess, ITellaLinConnection connection)
            : this(dataAccess.CreateMapper(connection))
        {
            ownsMapper = true;
        }

        public Transaction(ObjectMapper mapper)
        {
            Mapper = mapper;
            Mapper.BeginTransaction();
        }

        public ObjectMapper Mapper { get; }

        public void Commit() => Mapper.Commit();

        public void Dispose()
        {
            Mapper.Rollback();
            if (ownsMapper)
                Mapper.Dispose();
        }
    }
}
