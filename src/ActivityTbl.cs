/*
 * Maps one dated money entry to a row of the SQLite ActivityTbl table, holding its EventTbl row's
 * ID in EventTblID.
 */
using System;
using SQLite;

namespace MoneyInOut {
    public class ActivityTbl {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int EventTblID { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public double Money { get; set; }
    }
}
