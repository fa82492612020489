// Stand-in for Office's ribbon and task-pane types (host program, Microsoft.Office.Core), with a
// plain ribbon control and ribbon UI that the example host and the tests hand to the callbacks.
namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface IRibbonUI
    {
        void Invalidate();
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionTop = 1,
        msoCTPDockPositionRight = 2,
        msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4
    }

    /// <summary>
    /// A control of a loaded ribbon XML, in the window (explorer or inspector) given as Context.
    /// </summary>
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; private set; }
        public object Context { get; private set; }
        public string Tag { get; private set; }
    }

    /// <summary>
    /// The loaded ribbon; Invalidate counts the requests to query the callbacks again.
    /// </summary>
    public class RibbonUI : IRibbonUI
    {
        public int InvalidateCount { get; private set; }

        public void Invalidate()
        {
            InvalidateCount++;
        }
    }
}
