// Stand-in for OpenOffice.org's UNO bridge for .NET: a text document of the stand-in office.
// Plain UTF-8 text, a line a paragraph, laid out at 50 lines a page and stored as a PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.document;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.task;
using unoidl.com.sun.star.text;
using unoidl.com.sun.star.util;

namespace uno.util
{
    /// <summary>
    /// Keeps the document as a list of lines with a cursor index: loading reads a file,
    /// insertDocumentFromURL splices another file's lines in at the cursor and moves past them, and
    /// jumpToLastPage and storeToURL count pages from the line total.
    /// </summary>
    internal class TextDocument : XComponent, XTextDocument, XText, XTextCursor, XDocumentInsertable,
        XTextViewCursorSupplier, XPageCursor, XStorable, XCloseable
    {
        public const int LinesPerPage = 50;

        private List<string> lines;
        private int nCursor;
        private int nPage = 1;

        public TextDocument(string sURL)
        {
            lines = new List<string>(readLines(sURL));
        }

        // the office's URLs are "file://" followed by the path from the root
        private static string toPath(string sURL)
        {
            return Uri.UnescapeDataString(sURL.Substring("file://".Length));
        }

        private static string[] readLines(string sURL)
        {
            return File.ReadAllLines(toPath(sURL), Encoding.UTF8);
        }

        private int getPageCount()
        {
            return Math.Max(1, (lines.Count + LinesPerPage - 1) / LinesPerPage);
        }

        public XText getText()
        {
            return this;
        }

        public object getCurrentController()
        {
            return this;
        }

        public XTextCursor createTextCursor()
        {
            nCursor = 0;
            return this;
        }

        /// <summary>
        /// bExpand is ignored here, while in OpenOffice.org true extends the selection to the end.
        /// </summary>
        public void gotoEnd(bool bExpand)
        {
            nCursor = lines.Count;
        }

        public void insertDocumentFromURL(string aURL, PropertyValue[] aOptions)
        {
            string[] inserted = readLines(aURL);
            lines.InsertRange(nCursor, inserted);
            nCursor += inserted.Length;
        }

        public object getViewCursor()
        {
            return this;
        }

        public bool jumpToLastPage()
        {
            nPage = getPageCount();
            return true;
        }

        public short getPage()
        {
            return (short)nPage;
        }

        /// <summary>
        /// Writes the document as a PDF: a page for each 50 lines, each line in Helvetica.
        /// </summary>
        public void storeToURL(string sLocation, PropertyValue[] aArgs)
        {
            // aArgs is ignored and the output is always PDF, whereas OpenOffice.org's storeToURL
            // picks its format from the FilterName argument.
            Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
            int nPages = getPageCount();
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < nPages; i++)
            {
                kids.Append(4 + 2 * i).Append(" 0 R ");
            }

            addObject(pdf, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
            addObject(pdf, offsets, "<< /Type /Pages /Kids [" + kids + "] /Count " + nPages + " >>");
            addObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < nPages; i++)
            {
                StringBuilder text = new StringBuilder("BT /F1 12 Tf 14 TL 50 800 Td\n");
                for (int j = i * LinesPerPage; j < Math.Min(lines.Count, (i + 1) * LinesPerPage); j++)
                {
                    text.Append('(').Append(lines[j].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                }
                text.Append("ET");

                addObject(pdf, offsets, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                addObject(pdf, offsets, "<< /Length " + latin1.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
            }

            int nXref = pdf.Length;
            pdf.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int nOffset in offsets)
            {
                pdf.Append(nOffset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(nXref).Append("\n%%EOF\n");

            try
            {
                // one byte a character, so the offsets above are byte offsets
                File.WriteAllBytes(toPath(sLocation), latin1.GetBytes(pdf.ToString()));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new ErrorCodeIOException(ex.Message);
            }
        }

        private static void addObject(StringBuilder pdf, List<int> offsets, string sObject)
        {
            offsets.Add(pdf.Length);
            pdf.Append(offsets.Count).Append(" 0 obj\n").Append(sObject).Append("\nendobj\n");
        }

        /// <summary>
        /// DeliverOwnership is ignored.
        /// </summary>
        public void close(bool DeliverOwnership)
        {
            lines = null;
        }

    } //class TextDocument
} //uno.util
