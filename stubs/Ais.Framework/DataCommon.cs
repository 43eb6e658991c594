// Stand-in for the Ais framework's data helpers (Ais.Framework.Data.Common), which no registry serves.
// It holds only the members that the FeePayment service calls, and does the real ADO.NET work.
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Ais.Framework.Data.Common
{
    /// <summary>
    /// Resolves the connections named in the running program's configuration.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Returns a connection for the connection string of that name.
        /// </summary>
        public static SqlConnection ResolveConnection(string sName)
        {
            return new SqlConnection(ConfigurationManager.ConnectionStrings[sName].ConnectionString);
        }
    }

    /// <summary>
    /// Runs commands on a connection.
    /// </summary>
    public static class SQLHelper
    {
        /// <summary>
        /// Runs the command and returns its result tables, named in order by arrTableNames.
        /// </summary>
        public static DataSet ExecuteDataset(SqlConnection sqlConn, CommandType commandType, string sCommandText, string[] arrTableNames)
        {
            SqlCommand sqlCom = new SqlCommand(sCommandText, sqlConn);
            sqlCom.CommandType = commandType;
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sqlCom);
            DataSet dsRet = new DataSet();

            for (int i = 0; i < arrTableNames.Length; i++)
            {
                sqlAdapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, arrTableNames[i]);
            }

            sqlAdapter.Fill(dsRet);  // opens and closes the connection itself
            return dsRet;
        }
    }
}
