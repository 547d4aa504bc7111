/*
 * A base window contract that adds one member for closing its toolbar.
 */
namespace GalvelioClient.View
{
    public interface IAnnotationView : IBaseWindowView
    {
        void CloseToolbar();
    }
}
