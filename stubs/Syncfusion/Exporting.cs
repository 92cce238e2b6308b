// Stand-in for Syncfusion's DataGrid exporting, Syncfusion.Pdf and Syncfusion.XlsIO (a paid licence, not served):
// the grid's header and records, in the order on screen, handed on to PdfPig (PDF) and MiniExcel (XLSX).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MiniExcelLibs;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf {
    public class PdfDocument {
        private readonly byte[] _bytes;

        internal PdfDocument(byte[] bytes) {
            _bytes = bytes;
        }

        public void Save(Stream stream) => stream.Write(_bytes);

        public void Close(bool completely) {
        }
    }
}

namespace Syncfusion.XlsIO {
    public interface IWorkbook {
        void SaveAs(Stream stream);
        void Close();
    }

    public class ExcelApplication {
        public List<IWorkbook> Workbooks { get; } = new List<IWorkbook>();
    }

    public class ExcelEngine : IDisposable {
        public ExcelApplication Excel { get; } = new ExcelApplication();

        public void Dispose() {
        }
    }
}

namespace Syncfusion.SfDataGrid.Exporting {
    public class DataGridPdfExportOption {
        public bool FitAllColumnsInOnePage { get; set; }
        public bool ApplyGridStyle { get; set; }
        public bool ExportColumnWidth { get; set; }
        public bool ExportRowHeight { get; set; }
        public double DefaultColumnWidth { get; set; }
        public double DefaultRowHeight { get; set; }
        public List<string> ExcludeColumns { get; } = new List<string>();
    }

    public class DataGridExcelExportingOption {
        public bool ExportColumnWidth { get; set; }
        public bool ExportHeader { get; set; } = true;
        public bool ExportRowHeight { get; set; }
        public double DefaultColumnWidth { get; set; }
    }

    public class DataGridPdfExportingController {
        // One line a row in Helvetica on A4 pages, the columns spread over the page's width.
        public PdfDocument ExportToPdf(SfDataGrid dataGrid, DataGridPdfExportOption option) {
            // Only ExcludeColumns is read; FitAllColumnsInOnePage, ApplyGridStyle and the width
            // and height options change nothing here, though Syncfusion applies them.
            var columns = dataGrid.Columns.Where(c => !option.ExcludeColumns.Contains(c.MappingName)).ToList();
            var lines = dataGrid.Records().Select(r => columns.Select(c => SfDataGrid.Cell(r, c))).Prepend(columns.Select(SfDataGrid.Header));
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder page = null;
            var y = 0.0;
            foreach (var line in lines) {
                if (y < 40) {
                    page = builder.AddPage(PageSize.A4);
                    y = 800;
                }
                var x = 40.0;
                foreach (var cell in line) {
                    try {
                        page.AddText(cell, 10, new PdfPoint(x, y), font);
                    } catch (InvalidOperationException) { // a character that Helvetica lacks
                        page.AddText(Regex.Replace(cell, @"[^\x20-\x7E]", "?"), 10, new PdfPoint(x, y), font);
                    }
                    x += 515.0 / columns.Count;
                }
                y -= 16;
            }
            return new PdfDocument(builder.Build());
        }
    }

    public class DataGridExcelExportingController {
        public ExcelEngine ExportToExcel(SfDataGrid dataGrid, DataGridExcelExportingOption option) {
            // Of the options only ExportHeader is read; every column is exported, and the width
            // and height settings are ignored.
            var rows = dataGrid.Records().Select(r => dataGrid.Columns.ToDictionary(SfDataGrid.Header, c => SfDataGrid.Value(r, c.MappingName))).ToList();
            var engine = new ExcelEngine();
            engine.Excel.Workbooks.Add(new Workbook(rows, option.ExportHeader));
            return engine;
        }

        private class Workbook : IWorkbook {
            private readonly List<Dictionary<string, object>> _rows;
            private readonly bool _header;

            public Workbook(List<Dictionary<string, object>> rows, bool header) {
                _rows = rows;
                _header = header;
            }

            public void SaveAs(Stream stream) => MiniExcel.SaveAs(stream, _rows, _header);

            public void Close() {
            }
        }
    }
}
