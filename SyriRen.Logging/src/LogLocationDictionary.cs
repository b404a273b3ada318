/*
 * Maps variable names to directories so that $(name) placeholders in configured log paths can be
 * replaced. Logs.InitializeApplicationLogs hands it to each file log's CalculateFullPath and also
 * reads its ApplicationDirectory entry. The constructor seeds three entries, Add guards keys and
 * values, and every other member forwards to a private Dictionary. ApplicationDirectory is not
 * seeded, so callers add it before initialization; without it the indexer throws
 * KeyNotFoundException, but only when the section is missing from the default configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SyriRen.Logging
{
	/// <summary>
	/// The LogLocationDictionary holds a set of variables ($(variablename)) and the directories they represent on the system.
    /// This dictionary provides an effective means to replace the conventions ($(variablename)) written into the log settings 
    /// configuration file with their actual file system paths. During the <see cref="Logs.InitializeApplicationLogs(LogLocationDictionary)"/> 
    /// method call the variables are replaced with the content of the dictionary, if values are found
	/// </summary>
    public class LogLocationDictionary
    {
        /// <summary>
        /// Uses the default string comparer, so keys match case-sensitively: TempDirectory is
        /// found, tempdirectory is not.
        /// </summary>
        private Dictionary<string, string> m_dictionary = new Dictionary<string, string>();

		/// <summary>
		/// The constructor adds the following known common directory locations in the following order:
		/// - AssemblyPath is the directory of the executing (logging) assembly.
		/// - EntryAssemblyPath is the initial EXE file directory.
		/// - TempDirectory is the current users temp directory.
		/// </summary>
        public LogLocationDictionary()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            // GetEntryAssembly returns null when the process was started from unmanaged code, and
            // in that case EntryAssemblyPath is simply not added.
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            if (thisAssembly != null)
                Add("AssemblyPath", Path.GetDirectoryName(thisAssembly.Location));

            if (entryAssembly != null)
		        Add("EntryAssemblyPath",	Path.GetDirectoryName(entryAssembly.Location));
            
            // GetTempPath ends with a directory separator, while the two GetDirectoryName values
            // above do not.
            Add("TempDirectory",			Path.GetTempPath());            
	}

		/// <summary>
		/// Return the comparer used with the Generic.Dictionary object.
		/// </summary>
        public IEqualityComparer<string> Comparer
        {
            get { return m_dictionary.Comparer; }
        }

		/// <summary>
		/// Returns the count of elements currently stored in the Dictionary
        /// This is the same as the count of entries in the Dictionary.
		/// </summary>
        public int Count
        {
            get { return m_dictionary.Count; }
        }


		/// <summary>
		/// Returns the value in the dictionary for a key.
		/// </summary>
        public string this[string key]
        {
            // Throws KeyNotFoundException for an unknown key, so check ContainsKey first when the
            // key may be absent.
            get { return m_dictionary[key]; }
        }

		/// <summary>
		/// Adds a key and value to the dictionary. Note that the key cannot be null, and the value cannot contain variables in the
        /// form of $(variablename).  Variable containing values are not allowed because a substitution of
        /// variables for variables is unknown behavior.
        /// </summary>
		/// <param name="name">The name of the key</param>
		/// <param name="value">The value to be stored associated with the key</param>
		/// <exception cref="System.ArgumentException">Throws ArgumentExceptions when null keys or variable containing values are passed</exception>
        public void Add(string name, string value)
        {
            if (name == null)
                throw new ArgumentException("null is not allowed as a location dictionary key");

            // Null values pass, but any value containing the two characters $( is refused, for
            // example a value of $(TempDirectory)\Logs.
            if (value != null && value.Contains("$("))
                throw new ArgumentException("Variables such as $(Var) are not allowed for location dictionary values");

            // Dictionary.Add throws ArgumentException for a duplicate key, so replacing a seeded
            // entry such as TempDirectory needs Remove first.
            m_dictionary.Add(name, value);
	}

		/// <summary>
        /// Clears the dictionary of all contents.
		/// </summary>
		public void Clear()
        {
            m_dictionary.Clear();
	}

		/// <summary>
		/// Returns true if the key exists in the dictionary, false otherwise.
		/// </summary>
		/// <param name="key">The key name to check</param>
        public bool ContainsKey(string key)
        {
            return m_dictionary.ContainsKey(key);
        }

		/// <summary>
		/// Returns true if the value is part of the dictionary, false otherwise.
		/// </summary>
		/// <param name="value">The value to check</param>
        public bool ContainsValue(string value)
        {
            return m_dictionary.ContainsValue(value);
        }

		/// <summary>
        /// Returns the underlying Dictionary's Enumerator (a struct).
		/// </summary>
        public Dictionary<string, string>.Enumerator GetEnumerator()
        {
            // Returning the struct enumerator lets foreach work over this class through the
            // GetEnumerator pattern; the dictionary must not change while it is in use.
            return m_dictionary.GetEnumerator();
	}

		/// <summary>
        /// Removes an entry from the dictionary
		/// </summary>
		/// <param name="key">The key name of the entry to remove</param>
        public bool Remove(string key)
        {
            // Returns false when the key is not present.
            return m_dictionary.Remove(key);
        }
    }
}
