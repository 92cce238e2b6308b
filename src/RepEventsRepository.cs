/*
 * Loads the events whose Archived flag matches the argument, each with SumActivity set to its
 * entries' Money total.
 */
using System.Collections.Generic;

namespace MoneyInOut {
    public class RepEventsRepository {
        public List<EventTbl> Events { get; }

        public RepEventsRepository(bool archived) {
            using (var connection = new SQLite_Android().GetConnection()) {
                Events = connection.Table<EventTbl>().Where(e => e.Archived == archived).ToList();
                foreach (var item in Events) {
                    // TOTAL yields 0.0 for an event without entries, where SUM would yield NULL.
                    item.SumActivity = connection.ExecuteScalar<double>("SELECT TOTAL(Money) FROM ActivityTbl WHERE EventTblID = ?", item.ID);
                }
            }
        }
    }
}
