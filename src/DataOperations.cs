/*
 * Constructing it creates the EventTbl and ActivityTbl tables in the app's database if they are
 * missing, then closes the connection.
 */
namespace MoneyInOut {
    public class DataOperations {
        public DataOperations() {
            using (var connection = new SQLite_Android().GetConnection()) {
                connection.CreateTable<EventTbl>();
                connection.CreateTable<ActivityTbl>();
            }
        }
    }
}
