using System;

namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Ein Attribute mit einem String als Name des Konstanten Schlüssels zum Einfügen in Tableinformationen-Dictionaries.
    /// </summary>
    public class StandardKeyAttribute : Attribute
    {
        /// <summary>
        /// Der Name des konstanten Schlüssels.
        /// </summary>
        public string KeyName { get; set; }
    }

}
