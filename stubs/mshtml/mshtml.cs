// Stand-in for the IE DOM interop assembly (see README): the interfaces the share-centre page
// uses on WebBrowser.Document, with only the members it calls. On Windows the real interop
// assembly takes its place.
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElement documentElement { get; }

        IHTMLElement body { get; }
    }

    public interface IHTMLElement
    {
        IHTMLStyle style { get; }

        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
    }

    public interface IHTMLStyle
    {
        string overflow { get; set; }
    }
}
