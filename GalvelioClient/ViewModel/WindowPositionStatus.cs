/*
 * Records a window's name, show mode, size, position, topmost flag and state. The DefaultValue
 * attributes only annotate values for code that reads them, so a new struct still starts with
 * zeros and false.
 */
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Threading;

namespace GalvelioClient.ViewModel
{
    public struct WindowPositionStatus
    {
        public string window { get; set; }
        public WindowMode WindowShowMode { get; set; }

        [DefaultValue(854)]
        public double Height { get; set; }

        [DefaultValue(566)]
        public double Width { get; set; }

        [DefaultValue(62)]
        public double Top { get; set; }

        [DefaultValue(213)]
        public double Left { get; set; }

        [DefaultValue(true)]
        public bool Topmost { get; set; }
        public WindowState WinState { get; set; }
    }
}
