/*
 * Loads, at construction, every ActivityTbl row of one event id into a list, oldest Date first;
 * the connection is closed before the list is used.
 */
using System.Collections.Generic;

namespace MoneyInOut {
    public class RepActivitiesRepository {
        public List<ActivityTbl> Activities { get; }

        public RepActivitiesRepository(int eventId) {
            using (var connection = new SQLite_Android().GetConnection()) {
                Activities = connection.Table<ActivityTbl>().Where(a => a.EventTblID == eventId).OrderBy(a => a.Date).ToList();
            }
        }
    }
}
