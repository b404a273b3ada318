/*
 * Abstract base for the data types here that adds an active flag and optional created and modified
 * timestamps. All three are XmlIgnore, so they never reach XML, and the dates stay null until set.
 */
using System;
using System.Xml.Serialization;

namespace Syriren.Core.Types
{
    [Serializable]
    public abstract class DataModel
    {
        private bool _isActive;
        private DateTime? _createdDate;
        private DateTime? _modifiedDate;

        [XmlIgnore]
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
        [XmlIgnore]
        public DateTime? ModifiedDate
        {
            get { return _modifiedDate; }
            set { _modifiedDate = value; }
        }
        [XmlIgnore]
        public DateTime? CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        protected DataModel()
        {
            
        }
    }
}
