/*
 * Lists the Mouse, Pencil, Highlighter, Eraser and Clear commands for annotation.
 */
namespace GalvelioClient.View
{
    public enum CommandType
    {
        Mouse,
        Pencil,
        Highlighter,
        Eraser,
        Clear,
    }
}
