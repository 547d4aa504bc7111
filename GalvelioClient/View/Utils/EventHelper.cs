using System;
using System.Reflection;

namespace GalvelioClient.View.Utils
{
    public class EventHelper
    {
        /// <summary>
        /// Drops every handler of the events that the target's own class declares.
        /// </summary>
        public static void RemoveAllEventHandlers(object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(target, null);
                }
            }
        }
    }
}
