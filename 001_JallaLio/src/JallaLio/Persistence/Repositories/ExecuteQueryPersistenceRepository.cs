/*
 * Implements IExecuteQueryRepository with bodies that do no work. The constructor ignores its
 * connection string, both executeAsync overloads return a new empty list, and Dispose has no body.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using JallaLio.Model;
using System.Data.SqlClient;
using PacketParser.Entities;


namespace JallaLio.Persistence.Repositories
{
    public class ExecuteQueryPersistenceRepository : IExecuteQueryRepository
    {


        public ExecuteQueryPersistenceRepository(string connection)
        {

        }

        /// <summary>
        /// Forwards with includeColumnNamesAsFirstRow set to false.
        /// </summary>
        public Task<List<List<string>>> executeAsync(string query, CancellationToken token, string tranName) => executeAsync(query, false, token, tranName);
        public  async Task<List<List<string>>> executeAsync(string query,bool includeColumnNamesAsFirstRow, CancellationToken token, string tranName)
        {

            var result= new List<List<string>>();
           


            return result;



        }

        public void Dispose()
        {

        }



    }



}
