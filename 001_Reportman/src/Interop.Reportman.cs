/*
 * Declares two event-sink classes and one imported COM interface. Each method of the preview sink
 * forwards its event, with the same arguments, to the matching delegate field. If that field is
 * null, the event is silently ignored. The second sink class only carries a cookie field.
 * IPreviewControl maps navigation, scrolling, saving and font access onto fixed dispatch IDs, so
 * that managed code can call the preview control through COM.
 */
namespace Reportman {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None stops a class interface from being generated, so COM clients see
    /// this object only through the event interface it implements. FHidden keeps it out of
    /// type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IPreviewControlEvents_SinkHelper : IPreviewControlEvents {
        
        /// <summary>
        /// There is one public delegate field per event, and all of them start as null. Assigning a
        /// field subscribes to that event, and setting it back to null makes the forwarding method
        /// a no-op again.
        /// </summary>
        public IPreviewControlEvents_OnActivateEventHandler m_OnActivateDelegate;
        
        public IPreviewControlEvents_OnClickEventHandler m_OnClickDelegate;
        
        public IPreviewControlEvents_OnCreateEventHandler m_OnCreateDelegate;
        
        public IPreviewControlEvents_OnDblClickEventHandler m_OnDblClickDelegate;
        
        public IPreviewControlEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        
        public IPreviewControlEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;
        
        public IPreviewControlEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        
        public IPreviewControlEvents_OnPaintEventHandler m_OnPaintDelegate;
        
        public IPreviewControlEvents_OnWorkProgressEventHandler m_OnWorkProgressDelegate;
        
        public IPreviewControlEvents_OnPageDrawnEventHandler m_OnPageDrawnDelegate;
        
        /// <summary>
        /// This integer is kept next to the delegates and set to 0 by the constructor. Nothing in
        /// this class reads it.
        /// </summary>
        public int m_dwCookie;
        
        public void OnActivate() {
            // The null check means an event raised with no handler attached returns quietly
            // instead of throwing NullReferenceException. The same pattern repeats in every
            // forwarding method below.
            if ((this.m_OnActivateDelegate != null)) {
                this.m_OnActivateDelegate();
            }
            else {
            }
        }
        
        public void OnClick() {
            if ((this.m_OnClickDelegate != null)) {
                this.m_OnClickDelegate();
            }
            else {
            }
        }
        
        public void OnCreate() {
            if ((this.m_OnCreateDelegate != null)) {
                this.m_OnCreateDelegate();
            }
            else {
            }
        }
        
        public void OnDblClick() {
            if ((this.m_OnDblClickDelegate != null)) {
                this.m_OnDblClickDelegate();
            }
            else {
            }
        }
        
        public void OnDestroy() {
            if ((this.m_OnDestroyDelegate != null)) {
                this.m_OnDestroyDelegate();
            }
            else {
            }
        }
        
        public void OnDeactivate() {
            if ((this.m_OnDeactivateDelegate != null)) {
                this.m_OnDeactivateDelegate();
            }
            else {
            }
        }
        
        /// <summary>
        /// Key is passed by reference right through to the handler. A handler that assigns a new
        /// value to Key changes the value the event source sees once this call returns.
        /// </summary>
        public void OnKeyPress(ref short Key) {
            if ((this.m_OnKeyPressDelegate != null)) {
                this.m_OnKeyPressDelegate(ref Key);
            }
            else {
            }
        }
        
        public void OnPaint() {
            if ((this.m_OnPaintDelegate != null)) {
                this.m_OnPaintDelegate();
            }
            else {
            }
        }
        
        /// <summary>
        /// records and pagecount are forwarded unchanged. docancel stays a ref argument, so
        /// whatever the handler writes to it flows back to the caller of OnWorkProgress. If no
        /// handler is set, docancel is left as the caller supplied it.
        /// </summary>
        public void OnWorkProgress(int records, int pagecount, ref bool docancel) {
            if ((this.m_OnWorkProgressDelegate != null)) {
                this.m_OnWorkProgressDelegate(records, pagecount, ref docancel);
            }
            else {
            }
        }
        
        public void OnPageDrawn(int PageDrawn, int PagesDrawn) {
            if ((this.m_OnPageDrawnDelegate != null)) {
                this.m_OnPageDrawnDelegate(PageDrawn, PagesDrawn);
            }
            else {
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink.
        /// </summary>
        internal IPreviewControlEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnActivateDelegate = null;
            this.m_OnClickDelegate = null;
            this.m_OnCreateDelegate = null;
            this.m_OnDblClickDelegate = null;
            this.m_OnDestroyDelegate = null;
            this.m_OnDeactivateDelegate = null;
            this.m_OnKeyPressDelegate = null;
            this.m_OnPaintDelegate = null;
            this.m_OnWorkProgressDelegate = null;
            this.m_OnPageDrawnDelegate = null;
        }
    }
    
    /// <summary>
    /// This class uses the same hidden, no-class-interface setup as the preview sink, but it holds
    /// only the cookie and declares no event forwarding of its own.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IReportManXEvents_SinkHelper : IReportManXEvents {
        
        public int m_dwCookie;
        
        internal IReportManXEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// ComImport plus the GUID binds this interface to an existing COM type rather than defining a
    /// new one. Because the interface is dual, its methods map to vtable slots in declaration
    /// order. Reordering, inserting or removing members would shift those slots and send calls to
    /// the wrong native methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3D8043B8-E2F6-4F5D-B055-571924F5B0DC")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IPreviewControl {
        
        /// <summary>
        /// Dispatch ID -512 is the standard OLE font property. The get_, let_ and set_ methods
        /// share this ID as the property's get, put-by-value and put-by-reference accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")]
        stdole.IFontDisp get_Font();
        
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        void let_Font([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp Value);
        
        /// <summary>
        /// Unlike let_Font, this accessor takes the font by ref, which is how the put-by-reference
        /// form is marshaled.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        void set_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        
        /// <summary>
        /// The report is marshaled as a COM interface pointer, so the caller passes a ReportReport
        /// object and not a copy of its data.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void SetReport([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ReportReport Report);
        
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        void FirstPage();
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void PriorPage();
        
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        void NextPage();
        
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        void LastPage();
        
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        void RefreshMetafile();
        
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        void DoScroll([System.Runtime.InteropServices.InAttribute()] bool vertical, [System.Runtime.InteropServices.InAttribute()] int increment);
        
        /// <summary>
        /// Both string arguments are marshaled as BSTRs. format, horzres, vertres and mono are
        /// passed to the control as given, with no checking on this side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        void SaveToFile([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename, [System.Runtime.InteropServices.InAttribute()] int format, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string textdriver, [System.Runtime.InteropServices.InAttribute()] int horzres, [System.Runtime.InteropServices.InAttribute()] int vertres, [System.Runtime.InteropServices.InAttribute()] bool mono);
        
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        void Clear();
    }
}
