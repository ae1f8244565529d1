// Stand-in for the DevExpress UI suite: the grid view's HTML and XLSX export.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DevExpress.XtraGrid.Views.Grid
{
    internal static class GridExport
    {
        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace ContentTypes = "http://schemas.openxmlformats.org/package/2006/content-types";
        private const string DocRels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// Writes a plain bordered table of display texts with no cell styles or format conditions,
        /// while the DevExpress export carries the view's appearance.
        /// </summary>
        public static void WriteHtml(string path, string[] captions, List<string[]> rows)
        {
            var html = new StringBuilder();
            html.AppendLine("<html><head><meta charset=\"utf-8\"></head><body>");
            html.AppendLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">");
            html.Append("<tr>");
            foreach (string caption in captions)
                html.Append("<th>").Append(WebUtility.HtmlEncode(caption)).Append("</th>");
            html.AppendLine("</tr>");
            foreach (string[] row in rows)
            {
                html.Append("<tr>");
                foreach (string text in row)
                    html.Append("<td>").Append(WebUtility.HtmlEncode(text)).Append("</td>");
                html.AppendLine("</tr>");
            }
            html.AppendLine("</table></body></html>");
            File.WriteAllText(path, html.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Writes a one-sheet Office Open XML workbook; the first row holds the captions, all cells are inline strings.</summary>
        public static void WriteXlsx(string path, string[] captions, List<string[]> rows)
        {
            // Every value, including numbers and dates, is written as text in an unstyled sheet
            // with no column widths, while the DevExpress data-aware XLSX export keeps typed
            // values and formatting.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                AddPart(zip, "[Content_Types].xml", new XElement(ContentTypes + "Types",
                    new XElement(ContentTypes + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(ContentTypes + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                    new XElement(ContentTypes + "Override", new XAttribute("PartName", "/xl/workbook.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml")),
                    new XElement(ContentTypes + "Override", new XAttribute("PartName", "/xl/worksheets/sheet1.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"))));
                AddPart(zip, "_rels/.rels", Relationships(DocRels + "/officeDocument", "xl/workbook.xml"));
                AddPart(zip, "xl/workbook.xml", new XElement(Main + "workbook",
                    new XAttribute(XNamespace.Xmlns + "r", DocRels),
                    new XElement(Main + "sheets",
                        new XElement(Main + "sheet", new XAttribute("name", "Sheet1"), new XAttribute("sheetId", "1"), new XAttribute(XName.Get("id", DocRels), "rId1")))));
                AddPart(zip, "xl/_rels/workbook.xml.rels", Relationships(DocRels + "/worksheet", "worksheets/sheet1.xml"));
                var sheetData = new XElement(Main + "sheetData", SheetRow(1, captions));
                for (int r = 0; r < rows.Count; r++)
                    sheetData.Add(SheetRow(r + 2, rows[r]));
                AddPart(zip, "xl/worksheets/sheet1.xml", new XElement(Main + "worksheet", sheetData));
            }
        }

        private static XElement Relationships(string type, string target)
        {
            return new XElement(Rels + "Relationships",
                new XElement(Rels + "Relationship", new XAttribute("Id", "rId1"), new XAttribute("Type", type), new XAttribute("Target", target)));
        }

        private static XElement SheetRow(int rowNumber, string[] values)
        {
            return new XElement(Main + "row", new XAttribute("r", rowNumber),
                values.Select((value, c) => new XElement(Main + "c",
                    new XAttribute("r", ColumnName(c) + rowNumber),
                    new XAttribute("t", "inlineStr"),
                    new XElement(Main + "is", new XElement(Main + "t", new XAttribute(XNamespace.Xml + "space", "preserve"),
                        Regex.Replace(value ?? string.Empty, "[\\x00-\\x08\\x0B\\x0C\\x0E-\\x1F]", string.Empty))))));
        }

        private static string ColumnName(int index)
        {
            string name = string.Empty;
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        private static void AddPart(ZipArchive zip, string name, XElement root)
        {
            using (Stream stream = zip.CreateEntry(name).Open())
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(stream, SaveOptions.DisableFormatting);
        }
    }
}
