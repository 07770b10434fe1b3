using System;
using System.Reflection;

namespace LanvoRix
{
    /// <summary>
    /// Wrapper generico di un elemento Outlook (mail, contatto, appuntamento ...):
    /// legge le proprietà comuni per nome, qualunque sia il tipo dell'elemento.
    /// </summary>
    internal class OutlookItem
    {
        private object m_item;
        private Type m_type;

        /// <summary>
        /// A null item throws here, at GetType, before any property is read.
        /// </summary>
        public OutlookItem(object item)
        {
            m_item = item;
            m_type = item.GetType();
        }

        public string Subject
        {
            get { return (string)GetPropertyValue("Subject"); }
        }

        public DateTime LastModificationTime
        {
            get { return (DateTime)GetPropertyValue("LastModificationTime"); }
        }

        /// <summary>
        /// Reads the property by name at run time, so any item type exposing it works. An item
        /// without it throws MissingMethodException, and LastModificationTime cannot cast a null
        /// result.
        /// </summary>
        private object GetPropertyValue(string propertyName)
        {
            return m_type.InvokeMember(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, m_item, null);
        }
    }
}
