/*
 * Implements IExecuteQueryRepository without touching a database: the constructor ignores the
 * connection string, the four-argument executeAsync returns an empty list without running the
 * query, and the three-argument overload throws NotSupportedException.
 */
using Microsoft.EntityFrameworkCore.Diagnostics;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EntityCache.Core.Repository;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    public class ExecuteQueryPersistenceRepository : IExecuteQueryRepository
    {

        public ExecuteQueryPersistenceRepository(string connection)
        {
        }

        public async Task<List<List<string>>> executeAsync(string query, bool includeColumnNamesAsFirstRow, CancellationToken token, string tranName)
        {
            // The query and flags are ignored, and the task completes at once.
            return new List<List<string>>();
        }

        public Task<List<List<string>>> executeAsync(string query, CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {

        }
    }
}
