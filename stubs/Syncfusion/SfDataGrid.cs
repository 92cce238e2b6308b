// Stand-in for Syncfusion's SfDataGrid for Xamarin.Android and Syncfusion.Data (a paid licence, not served):
// columns with their formats, rows (0 the header, then each group's caption and its records), touches,
// sorting by a header tap, grouping with caption summaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Views;
using Syncfusion.Data;

namespace Syncfusion.Data {
    public enum SummaryType { LongAggregate, DoubleAggregate }

    public interface IValueConverter {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class GroupColumnDescription {
        public string ColumnName { get; set; }
        public IValueConverter Converter { get; set; }
    }
}

namespace Syncfusion.SfDataGrid {
    public enum ColumnSizer { Star, Auto }

    public enum LineBreakMode { NoWrap, WordWrap }

    public class GridTextColumn {
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public string Format { get; set; }
        public double Width { get; set; } = double.NaN;
        public bool AllowSorting { get; set; } = true;
        /// <summary>
        /// This and TextAlignment are kept but never read, so cell text is neither wrapped nor
        /// aligned here, as the real grid would do.
        /// </summary>
        public LineBreakMode LineBreakMode { get; set; }
        public GravityFlags TextAlignment { get; set; }
    }

    public class GridSummaryColumn {
        public string Name { get; set; }
        public string MappingName { get; set; }
        public string Format { get; set; }
        public SummaryType SummaryType { get; set; }
    }

    public class GridSummaryRow {
        public string Title { get; set; }
        public bool ShowSummaryInRow { get; set; }
        public List<GridSummaryColumn> SummaryColumns { get; } = new List<GridSummaryColumn>();
    }

    public record struct RowColumnIndex(int RowIndex, int ColumnIndex);

    public class GridEventsArgs : EventArgs {
        public GridEventsArgs(RowColumnIndex index, object rowData) {
            RowColumnindex = index;
            RowData = rowData;
        }

        public RowColumnIndex RowColumnindex { get; }
        public object RowData { get; }
    }

    public class GridTappedEventsArgs(RowColumnIndex index, object rowData) : GridEventsArgs(index, rowData);

    public class GridLongPressedEventsArgs(RowColumnIndex index, object rowData) : GridEventsArgs(index, rowData);

    public class GridDoubleTappedEventsArgs(RowColumnIndex index, object rowData) : GridEventsArgs(index, rowData);

    public class GridViewCreatedEventArgs : EventArgs {
    }

    public static class GridIndexResolver {
        public static int GetHeaderIndex(SfDataGrid dataGrid) => 0;
    }

    public static class SfDataGridHelpers {
        public static bool IsCaptionSummaryRow(SfDataGrid dataGrid, int rowIndex) => dataGrid.Rows()[rowIndex] is IGrouping<object, object>;
    }

    public class SfDataGrid : View {
        private string _sortedBy;
        private bool _descending;

        public SfDataGrid(Context context) : base(context) {
        }

        /// <summary>
        /// Never read here, so columns are not sized by it as they are in the real grid.
        /// </summary>
        public ColumnSizer ColumnSizer { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowTriStateSorting { get; set; }
        public object ItemsSource { get; set; }
        public List<GridTextColumn> Columns { get; } = new List<GridTextColumn>();
        public List<GroupColumnDescription> GroupColumnDescriptions { get; } = new List<GroupColumnDescription>();
        public GridSummaryRow CaptionSummaryRow { get; set; }

        public event EventHandler<GridTappedEventsArgs> GridTapped;
        public event EventHandler<GridLongPressedEventsArgs> GridLongPressed;
        public event EventHandler<GridDoubleTappedEventsArgs> GridDoubleTapped;

        private List<GridTextColumn> Shown => Columns.Where(c => c.Width != 0).ToList();

        // Row 0 is the header (null), then each group's caption (the group) and its records, or only the records.
        internal List<object> Rows() {
            var records = ((IEnumerable)ItemsSource ?? new object[0]).Cast<object>();
            if (Columns.Any(c => c.MappingName == _sortedBy)) {
                records = _descending ? records.OrderByDescending(r => Value(r, _sortedBy)) : records.OrderBy(r => Value(r, _sortedBy));
            }
            var rows = new List<object> { null };
            AddGroups(rows, records, 0);
            return rows;
        }

        // Each group description groups the records of the one before it.
        private void AddGroups(List<object> rows, IEnumerable<object> records, int level) {
            if (level == GroupColumnDescriptions.Count) {
                rows.AddRange(records);
                return;
            }
            var grouping = GroupColumnDescriptions[level];
            foreach (var group in records.GroupBy(r => grouping.Converter?.Convert(r, typeof(object), null, CultureInfo.CurrentCulture) ?? Value(r, grouping.ColumnName))) {
                rows.Add(group);
                AddGroups(rows, group, level + 1);
            }
        }

        internal IEnumerable<object> Records() => Rows().Skip(1).Where(r => !(r is IGrouping<object, object>));

        internal static object Value(object record, string mappingName) => record.GetType().GetProperty(mappingName)?.GetValue(record);

        internal static string Cell(object record, GridTextColumn column) {
            return string.Format(column.Format == null ? "{0}" : "{0:" + column.Format + "}", Value(record, column.MappingName));
        }

        internal static string Header(GridTextColumn column) => column.HeaderText ?? column.MappingName;

        internal string Text() {
            var rows = Rows();
            var text = new StringBuilder();
            for (var i = 0; i < rows.Count; i++) {
                var cells = rows[i] == null
                    ? string.Join(" | ", Shown.Select(c => Header(c) + (c.MappingName != _sortedBy ? "" : _descending ? " v" : " ^")))
                    : rows[i] is IGrouping<object, object> group ? "[" + Caption(group) + "]" : string.Join(" | ", Shown.Select(c => Cell(rows[i], c)));
                text.Append($"{i,3} {cells}\n");
            }
            return text.ToString();
        }

        private string Caption(IGrouping<object, object> group) {
            var caption = (CaptionSummaryRow?.Title ?? "{Key}").Replace("{Key}", $"{group.Key}");
            foreach (var column in CaptionSummaryRow?.SummaryColumns ?? new List<GridSummaryColumn>()) {
                var format = Regex.Match(column.Format, @"^\{(\w+)(?::(.*))?\}$");
                // Only Count and Sum are worked out; Syncfusion's double aggregate also gives
                // Average, Min and Max, which throw NotSupportedException here.
                double summary = format.Groups[1].Value switch {
                    "Count" => group.Count(),
                    "Sum" when column.SummaryType == SummaryType.LongAggregate => group.Sum(r => Convert.ToInt64(Value(r, column.MappingName))),
                    "Sum" => group.Sum(r => Convert.ToDouble(Value(r, column.MappingName))),
                    _ => throw new NotSupportedException(column.Format)
                };
                caption = caption.Replace("{" + column.Name + "}", summary.ToString(format.Groups[2].Value));
            }
            return caption;
        }

        internal void Touch(string touch, int rowIndex, int columnIndex) {
            var rows = Rows();
            if (rowIndex < 0 || rowIndex >= rows.Count) {
                throw new ArgumentOutOfRangeException(nameof(rowIndex), "no row " + rowIndex);
            }
            var index = new RowColumnIndex(rowIndex, columnIndex);
            if (touch == "longpress") {
                GridLongPressed?.Invoke(this, new GridLongPressedEventsArgs(index, rows[rowIndex]));
            } else if (touch == "doubletap") {
                GridDoubleTapped?.Invoke(this, new GridDoubleTappedEventsArgs(index, rows[rowIndex]));
            } else {
                if (rowIndex == 0) {
                    SortBy(Shown[columnIndex]);
                }
                GridTapped?.Invoke(this, new GridTappedEventsArgs(index, rows[rowIndex]));
            }
        }

        // A header tap sorts ascending, then descending, then (tri-state) unsorted.
        private void SortBy(GridTextColumn column) {
            if (!AllowSorting || !column.AllowSorting) {
                return;
            }
            if (_sortedBy != column.MappingName) {
                _sortedBy = column.MappingName;
                _descending = false;
            } else if (!_descending) {
                _descending = true;
            } else {
                _sortedBy = AllowTriStateSorting ? null : _sortedBy;
                _descending = false;
            }
        }
    }
}
