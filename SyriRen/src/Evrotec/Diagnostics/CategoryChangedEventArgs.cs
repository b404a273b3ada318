namespace SyriRen.Evrotec.Diagnostics
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// Tells summary listeners which category element was added, changed or removed, under which parent,
    /// and in which UI culture the summary document holding it was built.
    /// </summary>
    public class CategoryChangedEventArgs : EventArgs
    {
        protected XmlElement m_category;
        protected XmlElement m_parent;
        protected CultureInfo m_culture;

        public CategoryChangedEventArgs(XmlElement category)
            : this(category == null ? null : category.ParentNode as XmlElement, category)
        {
        }

        public CategoryChangedEventArgs(XmlElement parent, XmlElement category)
        {
            m_parent = parent;
            m_category = category;
            m_culture = Thread.CurrentThread.CurrentUICulture;
        }

        public XmlElement Category
        {
            get { return m_category; }
        }

        public XmlElement Parent
        {
            get { return m_parent; }
        }

        public CultureInfo Culture
        {
            get { return m_culture; }
        }
    }
}
