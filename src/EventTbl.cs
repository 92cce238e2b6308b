using SQLite;

namespace MoneyInOut {
    public class EventTbl {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Title { get; set; }
        public bool Archived { get; set; }

        // the sum of the title's entries' Money, filled by RepEventsRepository
        [Ignore]
        public double SumActivity { get; set; }
    }
}
