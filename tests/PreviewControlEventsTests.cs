/*
 * Drives the event provider against the stub control. It checks that handlers receive page events,
 * that a handler's writes to ref parameters reach the control, and that removing a handler
 * unadvises it.
 */
using System.Collections.Generic;
using Reportman;
using Reportman.Stubs;
using Xunit;

public class PreviewControlEventsTests
{
    [Fact]
    public void HandlersReceiveEventsAndTheirRefChangesReachTheControl()
    {
        PreviewControl control = new PreviewControl(5);
        IPreviewControl preview = control;
        IPreviewControlEvents_EventProvider events = new IPreviewControlEvents_EventProvider(control);
        List<string> seen = new List<string>();
        // Cancelling at page 3 stops SetReport after 3 of the 5 pages, so every page event reports
        // 3 pages.
        events.OnWorkProgress += (int records, int pagecount, ref bool docancel) => docancel = pagecount == 3;
        events.OnPageDrawn += (page, pages) => seen.Add(page + "/" + pages);
        // Kept in a variable so that -= passes the same delegate. 'a' is 97, and 97 - 32 = 65,
        // which is 'A'.
        IPreviewControlEvents_OnKeyPressEventHandler upper = (ref short key) => key -= 32;
        events.OnKeyPress += upper;

        preview.SetReport(new Report());
        preview.NextPage();
        preview.NextPage();
        preview.NextPage();
        preview.PriorPage();
        // SetReport shows 1/3, and two NextPage calls give 2/3 and 3/3. The third NextPage is
        // clamped to page 3, and PriorPage gives 2/3.
        Assert.Equal(new[] { "1/3", "2/3", "3/3", "3/3", "2/3" }, seen);
        Assert.Equal((short)'A', control.PressKey((short)'a'));

        events.OnKeyPress -= upper;
        // With its sink unadvised, no handler changes the key.
        Assert.Equal((short)'a', control.PressKey((short)'a'));
    }
}
