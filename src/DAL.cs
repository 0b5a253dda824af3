/*
 * Runs a named MySQL stored procedure with the Hashtable entries as parameters, on a new
 * connection for each call; execute_sprc takes the same path and discards the result.
 */
using MySqlConnector;
using System.Collections;
using System.Configuration;
using System.Data;

namespace BELLENO
{
    public class DAL
    {
        public object execute_sprc_with_return(string spName, Hashtable ht)
        {
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["BELLENO"].ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(spName, con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (DictionaryEntry entry in ht)
                {
                    // Each key must be a string, else the cast throws, and it becomes the
                    // parameter name.
                    cmd.Parameters.AddWithValue((string)entry.Key, entry.Value);
                }
                con.Open();
                // Gives the first column of the first row, or null when there are no rows.
                return cmd.ExecuteScalar();
            }
        }

        public void execute_sprc(string spName, Hashtable ht)
        {
            execute_sprc_with_return(spName, ht);
        }
    }
}
