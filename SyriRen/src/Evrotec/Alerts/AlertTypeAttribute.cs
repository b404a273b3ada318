/*
 * Turns an AlertTypeExtendedParameterName into a typed value object. The helper reads the
 * AlertTypeExtendedParameterValueClassAttribute on that enum member, creates the named class
 * through its parameterless constructor and fills it from a string. The int and TimeSpan value
 * classes convert to and from text with SetValueFromString and GetValueAsString. GetValue<T>
 * returns the value only when T is exactly the stored type. AlertTypeIsPerCameraAttribute is a
 * marker carrying no data.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Xml;

namespace SyriRen.Evrotec.Alerts
{
    public class AlertTypeIsPerCameraAttribute : System.Attribute
    {
        public AlertTypeIsPerCameraAttribute()
        {
        }
    }

    public class AlertTypeAttributeHelpers
    {
        public static Type GetAlertTypeExtendedParameterValueClassType(AlertTypeExtendedParameterName value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());
            AlertTypeExtendedParameterValueClassAttribute[] attributes = (AlertTypeExtendedParameterValueClassAttribute[])fi.GetCustomAttributes(typeof(AlertTypeExtendedParameterValueClassAttribute), false);
            // Only the first attribute counts; a member without one gives null, which the creator
            // below returns unchanged.
            if (attributes.Length > 0)
            {
                return attributes[0].ClassTypeAttribute;
            }
            return null;
        }

        public static AlertTypeExtendedParameterValue CreateAlertTypeExtendedParameterValueClass(AlertTypeExtendedParameterName name, string value)
        {
            AlertTypeExtendedParameterValue o = null;
            Type t = GetAlertTypeExtendedParameterValueClassType(name);
            if (t != null)
            {
                // Needs a public parameterless constructor, which both value classes here declare;
                // the cast throws InvalidCastException if the attribute names a type that does not
                // derive from AlertTypeExtendedParameterValue.
                o = (AlertTypeExtendedParameterValue)Activator.CreateInstance(t);
                if (o != null)
                {
                    o.SetValueFromString(value);
                }
            }
            return o;
        }
    }

    public class AlertTypeIntParameterValue : AlertTypeExtendedParameterValue
    {
        private int m_value;

        public AlertTypeIntParameterValue()
        {
        }

        public AlertTypeIntParameterValue(int value)
        {
            m_value = value;
        }

        public override void SetValueFromString(string value)
        {
            // Invariant culture, so "1000" parses the same under any locale; a null string gives 0
            // and non-numeric text throws FormatException.
            m_value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public override string GetValueAsString()
        {
            return m_value.ToString(CultureInfo.InvariantCulture);
        }

        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public override T GetValue<T>()
        {
            if (typeof(T) == typeof(int))
            {
                // Boxing through object is what lets the int become T; GetValue<long> still throws
                // rather than widening.
                return (T)(object)m_value;
            }
            else
            {
                throw new System.ArgumentException("Generic type does not match");
            }
        }
    }

    public class AlertTypeTimeSpanParameterValue : AlertTypeExtendedParameterValue
    {
        private TimeSpan m_value;

        public AlertTypeTimeSpanParameterValue()
        {
        }

        public AlertTypeTimeSpanParameterValue(TimeSpan value)
        {
            m_value = value;
        }

        public override void SetValueFromString(string value)
        {
            try
            {
                // Expects xsd:duration text as GetValueAsString writes it, for example 90 seconds
                // as "PT1M30S". If that throws, TimeSpan.Parse takes forms like "00:01:30", and
                // its own exception is not caught.
                m_value = XmlConvert.ToTimeSpan(value);
            }
            catch (Exception)
            {
                //Just in case we are dealing with an old, syriren 1.2 version, written in binary format,
                //we can try serializing the time with the standard method
                m_value = TimeSpan.Parse(value);
            }
        }

        public override string GetValueAsString()
        {
            return XmlConvert.ToString(m_value);
        }

        public TimeSpan Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public override T GetValue<T>()
        {
            // The type must match exactly, so even GetValue<object> throws.
            if (typeof(T) == typeof(TimeSpan))
            {
                return (T)(object)m_value;
            }
            else
            {
                throw new System.ArgumentException("Generic type does not match");
            }
        }
    }
}
