using System;
using System.Collections.Generic;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// Fields of a search. A new field is of the class its FieldType names (VideoSearchFieldClass),
    /// or T where that class is no T.
    /// </summary>
    public class VideoSearchFieldCollection<T> : List<T> where T : VideoSearchField
    {
        public T AddNew(FieldType type)
        {
            Type fieldClass = VideoSearchEnumHelpers.GetVideoSearchFieldClassType(type);
            if (fieldClass == null || !typeof(T).IsAssignableFrom(fieldClass))
                fieldClass = typeof(T);
            T field = (T)Activator.CreateInstance(fieldClass);
            field.Type = type;
            Add(field);
            return field;
        }

        /// <summary>Adds a field of the type named in XML (the "type" attribute).</summary>
        public T AddNew(string xmlType)
        {
            return AddNew(VideoSearchEnumHelpers.GetFieldTypeFromXmlType(xmlType));
        }

        public T AddNew(FieldName name)
        {
            T field = AddNew(VideoSearchEnumHelpers.GetFieldTypeFromFieldName(name));
            field.Name = name.ToString();
            field.Label = VideoSearchEnumHelpers.GetFieldLabelFromFieldName(name);
            return field;
        }

        public T AddNewNameOnlyField(FieldName name)
        {
            T field = AddNew(FieldType.FieldNameOnly);
            field.Name = name.ToString();
            return field;
        }

        /// <summary>The field with the given name, or null.</summary>
        public T this[FieldName name]
        {
            get { return Find(delegate(T field) { return field.Name == name.ToString(); }); }
        }
    }
}
