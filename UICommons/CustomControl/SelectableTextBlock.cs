/*
 * Makes a TextBlock selectable and copyable by attaching WPF's internal TextEditor to it through
 * reflection. The command handlers are registered once per type, and an editor is created once per
 * instance.
 */
namespace UICommons.CustomControl
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A TextBlock whose text can be selected with the mouse and copied, through the read-only
    /// text editor that WPF keeps internal.
    /// </summary>
    public class SelectableTextBlock : TextBlock
    {
        private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

        private static readonly Type EditorType = typeof(FrameworkElement).Assembly.GetType("System.Windows.Documents.TextEditor");

        private static readonly Type TextViewType = typeof(FrameworkElement).Assembly.GetType("System.Windows.Documents.ITextView");

        static SelectableTextBlock()
        {
            // A TextBlock isn't focusable by default; focus is needed for keyboard commands such
            // as copy to reach this control.
            FocusableProperty.OverrideMetadata(typeof(SelectableTextBlock), new FrameworkPropertyMetadata(true));
            EditorType.GetMethod("RegisterCommandHandlers", BindingFlags.Static | BindingFlags.NonPublic, null,
                    new[] { typeof(Type), typeof(bool), typeof(bool), typeof(bool) }, null)
                .Invoke(null, new object[] { typeof(SelectableTextBlock), true, true, true });
        }

        public SelectableTextBlock()
        {
            object container = typeof(TextBlock).GetProperty("TextContainer", Internal).GetValue(this, null);
            // The editor wraps the TextBlock's own text container, so selection works on the text
            // the block already shows; setting IsReadOnly keeps the editor from changing that
            // text.
            object editor = Activator.CreateInstance(EditorType, Internal, null, new[] { container, this, false }, null);
            EditorType.GetProperty("IsReadOnly", Internal).SetValue(editor, true, null);
            EditorType.GetProperty("TextView", Internal).SetValue(editor, ((IServiceProvider)this).GetService(TextViewType), null);
        }
    }
}
