// Stand-in for the framework's System.Management (WMI), which Mono does not implement. It answers
// the two WMI classes the program asks for from the bays folder that plays the machine's disks
// (MXHTSP_BAYS, or "bays" in the current folder), read anew on each Get(): Win32_DiskDrive gives
// one object per diskN file, Win32_LogicalDiskToPartition one per "DriveLetter=" line; any other
// class gives no objects.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementScope
    {
        /// <summary>
        /// The path is ignored in this stub, whereas the framework's ManagementScope keeps it as
        /// its Path and connects to that namespace.
        /// </summary>
        public ManagementScope(string path) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> values)
        {
            properties = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value)) throw new ManagementException("Not found");
                return value;
            }
        }
    }

    /// <summary>
    /// Only enumeration is offered, whereas the framework's collection also has Count and is
    /// disposable.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        private const string Namespace = "\\\\MACHINE\\root\\cimv2:";
        private readonly string query;

        /// <summary>
        /// The scope is ignored here and only the query text is kept, whereas the framework's
        /// searcher runs the query against that scope.
        /// </summary>
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.query = query.QueryString;
        }

        public ManagementObjectSearcher(string scope, string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            // Only the class after FROM is used, so a WHERE clause has no effect, whereas WMI
            // returns only the instances that match it.
            Match from = Regex.Match(query, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase);
            if (!from.Success) throw new ManagementException("Invalid query");
            string wmiClass = from.Groups[1].Value;
            List<ManagementObject> objects = new List<ManagementObject>();
            string bays = Environment.GetEnvironmentVariable("MXHTSP_BAYS");
            if (String.IsNullOrEmpty(bays)) bays = Path.Combine(Directory.GetCurrentDirectory(), "bays");
            if (!Directory.Exists(bays)) return new ManagementObjectCollection(objects);

            foreach (string file in Directory.GetFiles(bays, "disk*"))
            {
                string index = Path.GetFileName(file).Substring(4);
                int number;
                if (!int.TryParse(index, out number)) continue;
                // A property the disk does not report is there with no value, as in WMI.
                Dictionary<string, object> disk = new Dictionary<string, object> { { "Index", (uint)number }, { "Model", null }, { "SerialNumber", null }, { "InterfaceType", null } };
                int partition = 0;
                foreach (string line in File.ReadAllLines(file))
                {
                    int equals = line.IndexOf('=');
                    if (equals < 0) continue;
                    string name = line.Substring(0, equals).Trim(), value = line.Substring(equals + 1).Trim();
                    if (!name.Equals("DriveLetter", StringComparison.OrdinalIgnoreCase))
                    {
                        disk[name] = value;
                    }
                    else if (wmiClass.Equals("Win32_LogicalDiskToPartition", StringComparison.OrdinalIgnoreCase))
                    {
                        objects.Add(new ManagementObject(new Dictionary<string, object>
                        {
                            { "Antecedent", String.Format("{0}Win32_DiskPartition.DeviceID=\"Disk #{1}, Partition #{2}\"", Namespace, number, partition++) },
                            { "Dependent", String.Format("{0}Win32_LogicalDisk.DeviceID=\"{1}\"", Namespace, value) },
                        }));
                    }
                }
                if (wmiClass.Equals("Win32_DiskDrive", StringComparison.OrdinalIgnoreCase)) objects.Add(new ManagementObject(disk));
            }
            return new ManagementObjectCollection(objects);
        }
    }
}
