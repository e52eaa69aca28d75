// A plain stand-in for the preview control, the ActiveX control (a Windows COM renderer) that
// Interop.Reportman drives. It renders nothing: it counts the pages it is given, keeps the report,
// the current page and the font, and raises the control's events on the sinks advised on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace Reportman.Stubs
{
    /// <summary>The report handed to SetReport; the stand-in keeps it and reads nothing of it.</summary>
    public class Report : ReportReport
    {
    }

    public class PreviewControl : IPreviewControl, IConnectionPointContainer, IConnectionPoint
    {
        private readonly Dictionary<int, IPreviewControlEvents> sinks = new Dictionary<int, IPreviewControlEvents>();
        private int lastCookie;
        private stdole.IFontDisp font;
        private readonly int pageCount;
        private int pagesDrawn;
        private int currentPage;
        private ReportReport report;

        public PreviewControl(int pageCount)
        {
            this.pageCount = pageCount;
        }

        /// <summary>Imitates a user's key press: the handlers see the key and may change it.</summary>
        public short PressKey(short key)
        {
            foreach (IPreviewControlEvents sink in Sinks()) sink.OnKeyPress(ref key);
            return key;
        }

        private List<IPreviewControlEvents> Sinks()
        {
            return new List<IPreviewControlEvents>(sinks.Values);
        }

        private void GoTo(int page)
        {
            currentPage = Math.Max(1, Math.Min(page, pagesDrawn));
            foreach (IPreviewControlEvents sink in Sinks()) sink.OnPageDrawn(currentPage, pagesDrawn);
        }

        public stdole.IFontDisp get_Font() { return font; }

        public void let_Font(stdole.IFontDisp Value) { font = Value; }

        public void set_Font(ref stdole.IFontDisp Value) { font = Value; }

        /// <summary>Works through the pages, one OnWorkProgress each, until a handler cancels.</summary>
        public void SetReport(ReportReport Report)
        {
            report = Report;
            bool cancel = false;
            pagesDrawn = 0;
            while (pagesDrawn < pageCount && !cancel)
            {
                pagesDrawn++;
                foreach (IPreviewControlEvents sink in Sinks()) sink.OnWorkProgress(pagesDrawn, pagesDrawn, ref cancel);
            }
            GoTo(1);
        }

        public void FirstPage() { GoTo(1); }

        public void PriorPage() { GoTo(currentPage - 1); }

        public void NextPage() { GoTo(currentPage + 1); }

        public void LastPage() { GoTo(pagesDrawn); }

        public void RefreshMetafile()
        {
            foreach (IPreviewControlEvents sink in Sinks()) sink.OnPaint();
        }

        public void DoScroll(bool vertical, int increment) { }

        public void SaveToFile(string filename, int format, string textdriver, int horzres, int vertres, bool mono)
        {
            File.WriteAllBytes(filename, new byte[0]);
        }

        public void Clear() { report = null; }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { ppEnum = null; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = riid == typeof(IPreviewControlEvents).GUID ? this : null;
        }

        public void GetConnectionInterface(out Guid pIID) { pIID = typeof(IPreviewControlEvents).GUID; }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++lastCookie;
            sinks.Add(pdwCookie, (IPreviewControlEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie) { sinks.Remove(dwCookie); }

        public void EnumConnections(out IEnumConnections ppEnum) { ppEnum = null; }
    }
}
