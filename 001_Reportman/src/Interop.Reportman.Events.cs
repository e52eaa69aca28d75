/*
 * Declares the dispatch interface through which the report preview control raises its events, one
 * delegate type per event, and a provider that turns .NET event subscriptions into
 * connection-point subscriptions on the control. The provider looks up the control's connection
 * point for IPreviewControlEvents once, in its constructor. After that, every add or remove goes
 * through it. A subscription creates a sink holding the one handler and advises it, keeping the
 * returned cookie in the sink. An unsubscription finds that sink by its handler and unadvises it
 * with that cookie. The control then calls each advised sink through the interface.
 */
namespace Reportman {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Calls reach this interface through IDispatch, so each method is bound to the control's event
    /// by its DispId and not by its place in the list. The ids are not in sequence: 4 and 8 come
    /// after 16.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("7364E2EA-8EEC-4673-9059-3B078C388717")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPreviewControlEvents {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnActivate();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnClick();
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnCreate();
        
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void OnDblClick();
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void OnDestroy();
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void OnDeactivate();
        
        /// <summary>
        /// Key is passed by reference both ways, so a handler can change the key and the control
        /// sees the new value. The tests turn 'a' into 'A' this way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void OnKeyPress([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short Key);
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void OnPaint();
        
        /// <summary>
        /// A handler that sets docancel to true asks the control to stop working through the
        /// report. The stub in this program stops after the page on which it was set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnWorkProgress([System.Runtime.InteropServices.InAttribute()] int records, [System.Runtime.InteropServices.InAttribute()] int pagecount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref bool docancel);
        
        /// <summary>
        /// PageDrawn is the page now shown and PagesDrawn is the number of pages worked out so far.
        /// The stub sends both on each page move.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void OnPageDrawn([System.Runtime.InteropServices.InAttribute()] int PageDrawn, [System.Runtime.InteropServices.InAttribute()] int PagesDrawn);
    }
    
    /// <summary>
    /// Each delegate has the same parameters as its interface method, keeping ref on Key and
    /// docancel so a handler's writes flow back.
    /// </summary>
    public delegate void IPreviewControlEvents_OnActivateEventHandler();
    
    public delegate void IPreviewControlEvents_OnClickEventHandler();
    
    public delegate void IPreviewControlEvents_OnCreateEventHandler();
    
    public delegate void IPreviewControlEvents_OnDblClickEventHandler();
    
    public delegate void IPreviewControlEvents_OnDestroyEventHandler();
    
    public delegate void IPreviewControlEvents_OnDeactivateEventHandler();
    
    public delegate void IPreviewControlEvents_OnKeyPressEventHandler(ref short Key);
    
    public delegate void IPreviewControlEvents_OnPaintEventHandler();
    
    public delegate void IPreviewControlEvents_OnWorkProgressEventHandler(int records, int pagecount, ref bool docancel);
    
    public delegate void IPreviewControlEvents_OnPageDrawnEventHandler(int PageDrawn, int PagesDrawn);
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("50909EA4-8F4F-4865-877D-287FC7072177")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IReportManXEvents {
    }
    
    /// <summary>
    /// The type of the report passed to the control's SetReport; the stub's Report class implements
    /// it.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2FCB34BE-8DD4-4567-A771-9965C2FD3A04")]
    public interface ReportReport {
    }
    
    /// <summary>
    /// Connects a caller's handlers to the control: each handler added gets its own sink, advised
    /// on the control's connection point for IPreviewControlEvents; removing the handler unadvises
    /// that sink.
    /// </summary>
    public sealed class IPreviewControlEvents_EventProvider {
        
        /// <summary>
        /// Set once by FindConnectionPoint in the constructor, and used by every Advise and
        /// Unadvise afterwards.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// The sinks currently advised, each holding one handler and its cookie. Remove searches
        /// this list to find the cookie to unadvise.
        /// </summary>
        private System.Collections.Generic.List<IPreviewControlEvents_SinkHelper> m_aEventSinkHelpers = new System.Collections.Generic.List<IPreviewControlEvents_SinkHelper>();
        
        public IPreviewControlEvents_EventProvider(object control) {
            // The interface's GUID is the IID the control's container matches. The cast throws if
            // the control does not implement IConnectionPointContainer.
            System.Guid iid = typeof(IPreviewControlEvents).GUID;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(control)).FindConnectionPoint(ref iid, out this.m_ConnectionPoint);
        }
        
        /// <summary>
        /// Sets the handler on a new sink before Advise, so the sink is complete before the control
        /// can call it. The lock keeps the list and the connection point in step with a concurrent
        /// Remove.
        /// </summary>
        private void Add(System.Action<IPreviewControlEvents_SinkHelper> setDelegate) {
            lock (this) {
                IPreviewControlEvents_SinkHelper sink = new IPreviewControlEvents_SinkHelper();
                setDelegate(sink);
                // The cookie goes straight into the sink. If Advise throws, the sink is never
                // added to the list.
                this.m_ConnectionPoint.Advise(sink, out sink.m_dwCookie);
                this.m_aEventSinkHelpers.Add(sink);
            }
        }
        
        /// <summary>
        /// Find returns the first matching sink, so a handler added twice has two sinks, and each
        /// removal unadvises one of them. Delegate equality needs the same method and target, so
        /// removing a handler works only with the delegate added or one equal to it, not a second
        /// lambda with the same body.
        /// </summary>
        private void Remove(System.Predicate<IPreviewControlEvents_SinkHelper> holdsDelegate) {
            lock (this) {
                IPreviewControlEvents_SinkHelper sink = this.m_aEventSinkHelpers.Find(holdsDelegate);
                // Removing a handler that was never added, or was already removed, does nothing.
                if ((sink != null)) {
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    this.m_aEventSinkHelpers.Remove(sink);
                }
            }
        }
        
        /// <summary>
        /// Each accessor fills only its own delegate field on a fresh sink. Handlers for different
        /// events therefore never share a sink.
        /// </summary>
        public event IPreviewControlEvents_OnActivateEventHandler OnActivate {
            add { this.Add(sink => sink.m_OnActivateDelegate = value); }
            remove { this.Remove(sink => sink.m_OnActivateDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnClickEventHandler OnClick {
            add { this.Add(sink => sink.m_OnClickDelegate = value); }
            remove { this.Remove(sink => sink.m_OnClickDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnCreateEventHandler OnCreate {
            add { this.Add(sink => sink.m_OnCreateDelegate = value); }
            remove { this.Remove(sink => sink.m_OnCreateDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnDblClickEventHandler OnDblClick {
            add { this.Add(sink => sink.m_OnDblClickDelegate = value); }
            remove { this.Remove(sink => sink.m_OnDblClickDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnDestroyEventHandler OnDestroy {
            add { this.Add(sink => sink.m_OnDestroyDelegate = value); }
            remove { this.Remove(sink => sink.m_OnDestroyDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnDeactivateEventHandler OnDeactivate {
            add { this.Add(sink => sink.m_OnDeactivateDelegate = value); }
            remove { this.Remove(sink => sink.m_OnDeactivateDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnKeyPressEventHandler OnKeyPress {
            add { this.Add(sink => sink.m_OnKeyPressDelegate = value); }
            remove { this.Remove(sink => sink.m_OnKeyPressDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnPaintEventHandler OnPaint {
            add { this.Add(sink => sink.m_OnPaintDelegate = value); }
            remove { this.Remove(sink => sink.m_OnPaintDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnWorkProgressEventHandler OnWorkProgress {
            add { this.Add(sink => sink.m_OnWorkProgressDelegate = value); }
            remove { this.Remove(sink => sink.m_OnWorkProgressDelegate == value); }
        }
        
        public event IPreviewControlEvents_OnPageDrawnEventHandler OnPageDrawn {
            add { this.Add(sink => sink.m_OnPageDrawnDelegate = value); }
            remove { this.Remove(sink => sink.m_OnPageDrawnDelegate == value); }
        }
    }
}
