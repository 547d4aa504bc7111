/*
 * Defines two choices for AI display: how call video is laid out, with NONE included, and how
 * detected face information is shown, as a badge or a scan.
 */
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalvelioClient.Common;
using GalvelioClient.Service;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using Utils = UICommons.Base.Utils;

namespace GalvelioClient.Service
{
    public enum AiLayoutMode
    {
        /// <summary>
        /// NONE has value 0, so it is what a default-initialized AiLayoutMode holds.
        /// </summary>
        NONE,
        LOCAL,
        GALLARY,
        LECTURE
    }

    public enum FaceInfoDisplayMode
    {
        BADGE,
        SCAN,
    }
}
