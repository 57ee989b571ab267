/*
 * Turns runtime objects into C# source text that rebuilds them, classifies assemblies and types as
 * in-house or not, and walks object graphs to collect compressed serialized samples per type.
 * CreateCSharpInitializer handles known primitive and framework types in a switch. It then falls
 * back to GetTypeDefinition to render arrays, key/value pairs, dictionaries, enumerables and
 * data-contract classes recursively. IsAvocetAssembly, cached per assembly, decides which types
 * GetAvocetSerializableTypes collects and which EnumerateAvocetTypes walks. SystemTypesToSerialize
 * adds three framework types to that set. SystemTypeDef carries the shape found for a type.
 */
#define CSHARP_INITIALIZERS

using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Serialization
{
    public class TypeUtils
    {
        public static String GetFullName(Type type)
        {
            // Nested types show '+' in FullName; it is replaced by '.', so Outer+Inner becomes
            // Outer.Inner as C# source spells it.
            return type.FullName.Replace('+', '.');
        }

        public static Object GetReflectedPropertyValue(Object obj, String propName)
        {
            // A property that does not exist makes GetProperty return null, so the call throws
            // NullReferenceException.
            return obj.GetType().GetProperty(propName).GetValue(obj);
        }




        /// <summary>
        /// Renders C# syntax that constructs the given object.
        /// </summary>
        /// <param name="obj">Object to render</param>
        /// <returns>C# syntax for constructing the object</returns>
        public static String CreateCSharpInitializer(Object obj)
        {
            String csInitializer = null;

            // Null yields the literal null before any type inspection.
            if (obj == null)
            {
                csInitializer = "null";
                return csInitializer;
            }

            Type type = obj.GetType();

            // Enums emit Type.Member when the value matches a defined name; otherwise, for example
            // for a combination of flags, ToString is used. No switch case below matches an enum's
            // name, so this result reaches the return.
            if (type.IsEnum)
            {
                string name = Enum.GetName(type, obj);
                if (name != null)
                {
                    csInitializer = TypeUtils.GetFullName(type) + "." + name;
                }
                else
                {
                    csInitializer = obj.ToString();
                }
            }

            // Each case produces the complete literal text; an unlisted type leaves csInitializer
            // as set above, which is null unless the value is an enum.
            switch (TypeUtils.GetFullName(type))
            {
                case "System.DBNull":
                    csInitializer = "System.DBNull.Value";
                    break;

                case "System.Data.DataSet":
                    {
                        // DataSet and DataTable are embedded as XML produced by XUtils inside a
                        // verbatim string with quotes doubled, and are rebuilt by
                        // XUtils.Deserialize.
                        String str = XUtils.SerializeToString(obj as System.Data.DataSet);
                        csInitializer = "Velroren.AvocetVM.Utilities.XUtils.Deserialize<System.Data.DataSet>(@\"" + (str.Replace("\"", "\"\"")) + "\")";
                        break;
                    }
                case "System.Data.DataTable":
                    {
                        String str = XUtils.SerializeToString(obj as System.Data.DataTable);
                        csInitializer = "Velroren.AvocetVM.Utilities.XUtils.Deserialize<System.Data.DataTable>(@\"" + (str.Replace("\"", "\"\"")) + "\")";
                        break;
                    }
                case "System.String":
                    {
                        // Verbatim strings only need quotes doubled: He said "hi" becomes @"He
                        // said ""hi""".
                        String str = obj.ToString().Replace("\"", "\"\"");
                        csInitializer = "@\"" + str + "\"";
                        break;
                    }

                case "System.Boolean":
                    // True becomes the C# keyword true.
                    csInitializer = obj.ToString().ToLower();
                    break;

                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.UInt16":
                case "System.UInt32":
                case "System.UInt64":
                    csInitializer = obj.ToString();
                    break;

                case "System.Double":
                    // Invariant culture keeps '.' as the decimal separator whatever the thread
                    // culture, so 1.5 is never written as 1,5.
                    csInitializer = ((double)obj).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;

                case "System.Decimal":
                    // The m and f suffixes make the literal compile as decimal or float rather
                    // than double, e.g. 2.5 becomes 2.5m.
                    csInitializer = ((decimal)obj).ToString(System.Globalization.CultureInfo.InvariantCulture) + "m";
                    break;

                case "System.Single":
                    csInitializer = ((float)obj).ToString(System.Globalization.CultureInfo.InvariantCulture) + "f";
                    break;

                case "System.Byte":
                    // The cast is needed because a bare integer literal would be typed int.
                    csInitializer = "(byte)" + obj.ToString();
                    break;

                case "System.Windows.Point":
                    // Point, Size and Rect are read through GetReflectedPropertyValue by property
                    // name and rebuilt with their public constructors.
                    csInitializer = "new System.Windows.Point(" + TypeUtils.GetReflectedPropertyValue(obj, "X") + ", " +
                        TypeUtils.GetReflectedPropertyValue(obj, "Y") + ")";
                    break;

                case "System.Windows.Size":
                    csInitializer = "new System.Windows.Size(" + TypeUtils.GetReflectedPropertyValue(obj, "Width") + ", " +
                        TypeUtils.GetReflectedPropertyValue(obj, "Height") + ")";
                    break;

                case "System.Windows.Rect":
                    csInitializer = "new System.Windows.Rect(new System.Windows.Point(" + TypeUtils.GetReflectedPropertyValue(obj, "X") + "," +
                        TypeUtils.GetReflectedPropertyValue(obj, "Y") + "), new System.Windows.Size(" +
                        TypeUtils.GetReflectedPropertyValue(obj, "Width") + "," + TypeUtils.GetReflectedPropertyValue(obj, "Height") +"))";
                    break;

                case "System.DateTime":
                    System.DateTime dateTime = (System.DateTime)(obj);
                    // Only Ticks is emitted, so the rebuilt DateTime has DateTimeKind.Unspecified.
                    csInitializer = "new System.DateTime(" + dateTime.Ticks + ")";
                    break;

                case "Velroren.AvocetVM.Utilities.DateBound":
                    Velroren.AvocetVM.Utilities.DateBound dateBound = (Velroren.AvocetVM.Utilities.DateBound)(obj);
                    // Start and End are each rendered by this same method and passed to the
                    // DateBound constructor.
                    csInitializer = "new Velroren.AvocetVM.Utilities.DateBound(" +
                        TypeUtils.CreateCSharpInitializer(dateBound.Start) + ", " + TypeUtils.CreateCSharpInitializer(dateBound.End) + ")";
                    break;

                case "System.Xml.Linq.XElement":
                {
                    String xml = obj.ToString().Replace("\"", "\"\"");
                    // The XML text goes into a verbatim string with quotes doubled and is rebuilt
                    // by XElement.Parse.
                    csInitializer = "System.Xml.Linq.XElement.Parse(@\"" + xml + "\")";
                    break;
                }

                case "System.DateTimeOffset":
                    DateTimeOffset dateTimeOffset = (DateTimeOffset)obj;
                    // The offset recurses into the TimeSpan case; a +00:30 offset gives new
                    // System.TimeSpan(18000000000) as the second argument.
                    csInitializer = "new System.DateTimeOffset(" + dateTimeOffset.Ticks + ", " + TypeUtils.CreateCSharpInitializer(dateTimeOffset.Offset) + ")";
                    break;

                case "System.TimeSpan":
                    TimeSpan timeSpan = (TimeSpan)obj;
                    csInitializer = "new System.TimeSpan(" + timeSpan.Ticks + ")";
                    break;

                case "System.Object":
                    {
                        // A bare object is emitted as its ToString text in quotes, which compiles
                        // to a string literal.
                        csInitializer = "\"" + obj.ToString() + "\"";
                        break;
                    }

                default:
                    break;
            }

            // Any matched case returns here; only unmatched types reach the structural handling
            // below.
            if (csInitializer != null)
            {
                return csInitializer;
            }

            // If we get to here it means we didn't match any of the types above.

            SystemTypeDef typeDef = TypeUtils.GetTypeDefinition(type);

            // Example: an int array holding 1 and 2 becomes new System.Int32[2]{1,2}, each element
            // rendered recursively.
            if (type.IsArray)
            {
                Array array = obj as System.Array;
                String[] values = new String[array.Length];

                int j = 0;
                foreach (var item in array)
                {
                    values[j++] = TypeUtils.CreateCSharpInitializer(item);
                }

                csInitializer = "new " + TypeUtils.GetFullName(type.GetElementType()) + "[" + array.Length + "]{" +
                    String.Join(",", values) + "}";
            }
            else if (typeDef.IsNullable)
            {
                // Renders the contained value in place of the wrapper.
                csInitializer = TypeUtils.CreateCSharpInitializer(type.GetProperty("Value").GetValue(obj));
            }
            else if (typeDef.IsKeyValuePair)
            {
                object key = type.GetProperty("Key").GetValue(obj);
                object value = type.GetProperty("Value").GetValue(obj);
                // Emitted as a constructor call on the generic name with the rendered key and
                // value.
                csInitializer = "new " + GenericsParser.GetFullName(TypeUtils.GetFullName(type)) + "(" +
                    TypeUtils.CreateCSharpInitializer(key) + "," + TypeUtils.CreateCSharpInitializer(value) + ")";
            }
            else if (typeDef.ImplementsIDictionaryGeneric)
            {
                // Only generic types or in-house types are rendered; for any other type
                // csInitializer stays null and null is returned.
                if (type.IsGenericType || TypeUtils.IsAvocetAssembly(type.Assembly))
                {

                    IEnumerable keys = type.GetProperty("Keys").GetValue(obj) as IEnumerable;
                    IEnumerable values = type.GetProperty("Values").GetValue(obj) as IEnumerable;

                    IEnumerator keyEnumerator = keys.GetEnumerator();
                    IEnumerator valueEnumerator = values.GetEnumerator();

                    List<String> mtlist = new List<string>();
                    // Keys and values are enumerated in parallel and paired by position, each pair
                    // written as {key,value} for a collection initializer; the loop stops when
                    // either runs out.
                    while (keyEnumerator.MoveNext() && valueEnumerator.MoveNext())
                    {
                        mtlist.Add("{" + TypeUtils.CreateCSharpInitializer(keyEnumerator.Current) + "," +
                            TypeUtils.CreateCSharpInitializer(valueEnumerator.Current) + "}");
                    }

                    csInitializer = "new " + GenericsParser.GetFullName(TypeUtils.GetFullName(type)) + "() {" + String.Join(", ", mtlist) + "}";
                }
            }
            else if (typeDef.ImplementsIEnumerableGeneric)
            {
                if (type.IsGenericType || TypeUtils.IsAvocetAssembly(type.Assembly))
                {
                    IEnumerator enumerator = (obj as IEnumerable).GetEnumerator();
                    List<String> mtlist = new List<string>();

                    while (enumerator.MoveNext())
                    {
                        mtlist.Add(TypeUtils.CreateCSharpInitializer(enumerator.Current));
                    }

                    // ItemProperty needs constructor arguments taken from its own members,
                    // followed by its items as initializer entries.
                    if (type.FullName == "Velroren.AvocetVM.ItemCore.ItemProperty")
                    {
                        var prop = obj as Velroren.AvocetVM.ItemCore.ItemProperty;
                        csInitializer = "new Velroren.AvocetVM.ItemCore.ItemProperty(" + TypeUtils.CreateCSharpInitializer(prop.ItemClass) + ", " + TypeUtils.CreateCSharpInitializer(prop.ItemType) + ", " + TypeUtils.CreateCSharpInitializer(prop.GetItemId()) + ", " + TypeUtils.CreateCSharpInitializer(prop.PropertyDefinition) + ", " + TypeUtils.CreateCSharpInitializer(prop.ItemStartTime) + ", " + TypeUtils.CreateCSharpInitializer(prop.ItemEndTime) + ", " + TypeUtils.CreateCSharpInitializer(prop.Status) + "){" + String.Join(", ", mtlist) + "}";
                    }
                    else
                    {
                        // As with dictionaries, a non-generic type from outside the in-house
                        // assemblies leaves csInitializer null.
                        csInitializer = "new " + GenericsParser.GetFullName(TypeUtils.GetFullName(type)) + "(){" + String.Join(", ", mtlist) + "}";
                    }
                }
            }
            else if (!type.IsAbstract && !type.IsInterface)
            {
                // Abstract types and interfaces skip this branch and return null. A concrete class
                // renders as a parameterless constructor call, followed by an object initializer
                // only when the class carries DataContractAttribute.
                bool isDataSerializable = false;

                foreach (CustomAttributeData attrData in type.CustomAttributes)
                {
                    if (attrData.AttributeType == typeof(DataContractAttribute))
                    {
                        isDataSerializable = true;
                    }
                }


                // Generic type names go through GenericsParser.GetFullName before being written.
                if (type.IsGenericType)
                {
                    csInitializer = "new " + GenericsParser.GetFullName(TypeUtils.GetFullName(type)) + "()";
                }
                else
                {
                    csInitializer = "new " + GetFullName(type) + "()";
                }

                // Without DataContract no members are emitted, so the object is rebuilt with its
                // default member values.
                if (!isDataSerializable)
                {
                    return csInitializer;
                }

                csInitializer += "{ ";

                // A little nasty.
                SortedList<int, String> members = new SortedList<int, String>();
                // The SortedList is keyed by a rising counter, so members keep the order
                // GetProperties returned them; the starting value only keeps the keys unique and
                // increasing.
                int count = 1000000;

                // populate the properties
                foreach (PropertyInfo propInfo in type.GetProperties())
                {
                    if (propInfo.CanWrite || propInfo.CanRead)
                    {
                        // Check the attributes.
                        bool isDataMember = false;

                        // Inherited DataMemberAttribute instances count too, since
                        // GetCustomAttributes is asked to include them.
                        foreach (Object attr in propInfo.GetCustomAttributes(true))
                        {
                            if (attr is DataMemberAttribute)
                            {
                                isDataMember = true;
                                break;
                            }
                        }// foreach


                        if (isDataMember)
                        {
                            Object propVal = propInfo.GetValue(obj);
                            members.Add(count, propInfo.Name + " = " + TypeUtils.CreateCSharpInitializer(propVal));
                            count++;
                        }
                    }
                } // foreach

                // Example: members A = 1 and B = "x" give new Ns.T(){ A = 1, B = @"x" }.
                csInitializer += String.Join(", ", (IList<String>)members.Values) + " }";
            }
            return csInitializer;
        }

        #region Avocet Assembly Types

        /// <summary>
        /// Lazily yields public instance properties that carry DataMemberAttribute, in the order
        /// GetProperties returns them; nothing runs until the result is enumerated.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetDataMemberProperties(Type type)
        {
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var prop in properties)
            {
                Attribute[] attributes = Attribute.GetCustomAttributes(prop);
                foreach (var attribute in attributes)
                {
                    if (attribute is DataMemberAttribute)
                    {
                        yield return prop;
                    }
                }
            }
        }

        /// <summary>
        /// Caches loads by assembly name, including a null result from the loader, so each name is
        /// attempted only once.
        /// </summary>
        private static Dictionary<string, Assembly> _loadedAssembly = new Dictionary<string, Assembly>();

        /// <summary>
        /// Starts from the named assemblies and walks their references breadth-first, keeping
        /// in-house ones. It then collects every public, non-abstract DataContract type with a
        /// public parameterless constructor, and appends the three types of SystemTypesToSerialize.
        /// A null list yields just those three.
        /// </summary>
        public static IEnumerable<Type> GetAvocetSerializableTypes(List<string> assemblies)
        {
            List<Type> types = new List<Type>();
            Queue<Assembly> assemblyQueue = new Queue<Assembly>();

            if (assemblies != null)
            {
                foreach (var assembly in assemblies)
                {
                    Assembly asm = null;
                    if (!_loadedAssembly.TryGetValue(assembly, out asm))
                    {
                        asm = AssemblyUtils.QuietlyLoadAssembly(assembly, true);
                        _loadedAssembly[assembly] = asm;
                    }


                    if (asm != null)
                    {
                        assemblyQueue.Enqueue(asm);
                    }
                }
            }

            HashSet<Assembly> walkedSet = new HashSet<Assembly>();
            while (assemblyQueue.Any())
            {
                Assembly checkAssembly = assemblyQueue.Dequeue();

                // Only in-house assemblies enter walkedSet and have their references followed; a
                // framework assembly named in the input is dropped here.
                if (IsAvocetAssembly(checkAssembly))
                {
                    walkedSet.Add(checkAssembly);
                    foreach (var referenceAssembly in checkAssembly.GetReferencedAssemblies())
                    {
                        // References are loaded by full name; ones that fail to load or are not
                        // in-house are not queued.
                        Assembly asm = AssemblyUtils.QuietlyLoadAssembly(referenceAssembly.FullName, true);
                        if (asm != null && IsAvocetAssembly(asm))
                        {
                            assemblyQueue.Enqueue(asm);
                        }
                    }
                }
            }

            // walkedSet is a set, so an assembly reached along several paths is scanned for types
            // once.
            foreach (Assembly asm in walkedSet)
            {
                foreach (Type type in asm.GetTypes())
                {
                    // check to see if it has an public no args constructor.
                    if (type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract)
                    {
                        // and it is DataContract
                        foreach (CustomAttributeData attrData in type.CustomAttributes)
                        {
                            // The break ends the attribute scan once the type has been added.
                            if (attrData.AttributeType == typeof(DataContractAttribute) && type.IsPublic)
                            {
                                types.Add(type);
                                break;
                            }

                        }
                    } // if
                }    // foreach (Type                    
            }        // foreach (Assembly

            foreach (var systemType in SystemTypesToSerialize)
            {
                types.Add(systemType);
            }

            return types;
        }
        /// <summary>
        /// Per-assembly cache guarded by a lock on itself. The classification runs outside the
        /// lock, so two threads may classify the same assembly at once; both store the same result.
        /// </summary>
        private static Dictionary<Assembly, bool> _isAvocetAssemblyCache = new Dictionary<Assembly, bool>();

        /// <summary>
        /// Classifies an assembly as in-house or not. Assemblies under the framework directory and
        /// names starting with the listed prefixes are excluded. All others count as in-house
        /// unless they declare a non-empty AssemblyCompany that differs from one fixed name.
        /// </summary>
        public static bool IsAvocetAssembly(Assembly assembly)
        {
            bool isAvocet = false;
            lock (_isAvocetAssemblyCache)
            {
                if (_isAvocetAssemblyCache.TryGetValue(assembly, out isAvocet))
                {
                    return isAvocet;
                }
            }

            if (assembly == null)
                throw new ArgumentNullException();

            // CodeBase is a file URI with forward slashes, hence the slash-separated path
            // fragment; both sides are lowercased for a case-insensitive match.
            if (assembly.CodeBase != null && assembly.CodeBase.ToLower().Contains(@"Windows/Microsoft.NET/Framework".ToLower()))
            {
                isAvocet = false;
            }
            else if (assembly.FullName.StartsWith("System."))
            {
                isAvocet = false;
            }
            else if (assembly.FullName.StartsWith("Microsoft."))
            {
                isAvocet = false;
            }
            else if (assembly.FullName.StartsWith("RTree,"))
            {
                isAvocet = false;
            }
            else if (assembly.FullName.StartsWith("Velroren.License,"))
            {
                isAvocet = false;
            }
            else
            {
                string company = string.Empty;
                foreach (CustomAttributeData attrData in assembly.CustomAttributes)
                {
                    if (attrData.AttributeType == typeof(AssemblyCompanyAttribute))
                    {
                        if (attrData.ConstructorArguments.Count > 0)
                        {
                            company = attrData.ConstructorArguments[0].Value as string;
                        }
                    }
                }

                // Example: an assembly with no AssemblyCompanyAttribute, or one whose value is
                // empty, is classed as in-house; only an explicit, different company excludes it.
                if (!string.IsNullOrEmpty(company) && company != "Fennovik")
                {
                    isAvocet = false;
                }
                else
                {
                    isAvocet = true;
                }
            }

            lock (_isAvocetAssemblyCache)
            {
                _isAvocetAssemblyCache[assembly] = isAvocet;
            }

            
            return isAvocet;
        }

        public static bool IsAvocetType(Type type)
        {
            // A type counts as in-house exactly when its assembly does.
            return IsAvocetAssembly(type.Assembly);
        }

        public static Type[] SystemTypesToSerialize
        {
            get
            {
                // A new array is built on each read, so a caller that changes it does not affect
                // other callers.
                return new Type[]
                {
                    typeof(System.Data.DataTable),
                    typeof(System.Data.DataSet),
                    typeof(System.Xml.Linq.XElement)
                };
            }
        }

        /// <summary>
        /// True for the three types of SystemTypesToSerialize or any type from an in-house
        /// assembly.
        /// </summary>
        public static bool IsTypeShouldBeSerialized(Type type)
        {
            bool isAvocet = IsAvocetType(type);
            String fullName = type.FullName;

            foreach (var t in SystemTypesToSerialize)
            {
                if (t == type)
                {
                    return true;
                }
            }
            return isAvocet;
        }

        /// <summary>
        /// Walks an object graph depth-first and, for each in-house or listed framework type met,
        /// keeps in dict the largest Deflate-compressed serialized sample seen under the type's
        /// full name. Each stored sample is reported to action. enumerateTypes holds the types on
        /// the current path, which stops recursion into a type already being visited higher up.
        /// Every failure is swallowed, so the filled dict is the only result.
        /// </summary>
        public static void EnumerateAvocetTypes(
            object obj,
            Dictionary<string, byte[]> dict,
            HashSet<Type> enumerateTypes,
            ISerializer serializer,
            Action<String, Int32> action,
            DateTime dateTime)
        {
            // Stops descending once more than 60000 seconds have passed since the dateTime passed
            // in.
            if ((DateTime.Now - dateTime).TotalSeconds > 60000)
            {
                return;
            }

            try
            {
                if (obj == null || dict == null)
                {
                    return;
                }

                Type type = obj.GetType();
                String fullName = type.FullName;

                byte[] value = null;
                // Once a stored sample of one of these three item types exceeds its byte limit,
                // further instances are skipped entirely, children included. Example: an Item
                // whose stored sample is 4000 bytes is not entered again.
                if (dict.TryGetValue(fullName, out value))
                {
                    int length = value.Length;
                    if (fullName == "Velroren.AvocetVM.ItemCore.Item" && length > 3500)
                    {
                        return;
                    }
                    if (fullName == "Velroren.AvocetVM.ItemCore.ItemLink" && length > 1700)
                    {
                        return;
                    }
                    if (fullName == "Velroren.AvocetVM.ItemCore.ItemProperty" && length > 1100)
                    {
                        return;
                    }
                }

                // A type already on the current path is not entered again, which ends recursion on
                // cycles.
                if (enumerateTypes.Contains(type))
                {
                    return;
                }

                // A copy is made per call, so siblings do not share the path set; a type seen in
                // one branch can still be sampled in another.
                HashSet<Type> newEnumeratedTypes = new HashSet<Type>(enumerateTypes);
                newEnumeratedTypes.Add(type);

                // The shape is computed up front because the container handling below uses it
                // whether or not this object is serialized.
                SystemTypeDef typeDef = TypeUtils.GetTypeDefinition(type);

                if (IsTypeShouldBeSerialized(type))
                {
                    byte[] bytes = null;
                    // The DeflateStream must be disposed before ToArray so its final compressed
                    // block reaches the memory stream; reading inside the inner using would give
                    // truncated bytes.
                    using (var memoryStream = new System.IO.MemoryStream())
                    {
                        using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
                        {                         
                            // Serializes with the runtime type, so a derived object is sampled as
                            // itself rather than as a declared base type.
                            serializer.SerializeToStream(deflateStream, obj, obj.GetType());
                        }
                        bytes = memoryStream.ToArray();
                    }

                    byte[] outvar = null;
                    // A sample replaces the stored one only when it is larger, so dict ends up
                    // holding the biggest compressed size met per type.
                    if (!dict.TryGetValue(type.FullName, out outvar) || outvar.Length < bytes.Length)
                    {
                        dict[type.FullName] = bytes;
                        if (action != null)
                        {
                            action(type.FullName, bytes.Length);
                        }
                    }

                    // ItemProperty is never descended into, neither through its properties here
                    // nor as a collection below.
                    if (fullName != "Velroren.AvocetVM.ItemCore.ItemProperty")
                    {
                        // go through properties
                        if (IsAvocetType(type))
                        {
                            foreach (var propInfo in type.GetProperties())
                            {
                                // Only read-write properties marked DataMember are followed; a
                                // getter that throws leaves propVal null, which the recursive call
                                // returns on at once.
                                if (propInfo.CanWrite && propInfo.CanRead)
                                {
                                    bool isDataMember = false;

                                    // get Data Member Property
                                    foreach (CustomAttributeData attrData in propInfo.CustomAttributes)
                                    {
                                        if (attrData.AttributeType == typeof(DataMemberAttribute))
                                        {
                                            isDataMember = true;
                                            break;
                                        }
                                    }
                                    if (isDataMember)
                                    {
                                        object propVal = null;
                                        try
                                        {
                                            propVal = propInfo.GetValue(obj, null);
                                        }
                                        catch
                                        {
                                            
                                        }
                                        TypeUtils.EnumerateAvocetTypes(propVal, dict, newEnumeratedTypes, serializer, action, dateTime);
                                    }
                                }
                            }
                        }
                    }
                }

                // Containers are walked whether or not their own type was serialized, so the items
                // of a List<T> of in-house T are still reached.
                if (fullName != "Velroren.AvocetVM.ItemCore.ItemProperty")
                {
                    if (type.IsArray || typeDef.ImplementsIEnumerableGeneric)
                    {
                        IEnumerable enumerable = obj as IEnumerable;
                        if (enumerable != null)
                        {
                            foreach (object item in enumerable)
                            {
                                TypeUtils.EnumerateAvocetTypes(item, dict, newEnumeratedTypes, serializer, action, dateTime);
                            }
                        }
                    }
                    else if (typeDef.IsNullable)
                    {
                        TypeUtils.EnumerateAvocetTypes(type.GetProperty("Value").GetValue(obj, null), dict, newEnumeratedTypes, serializer, action, dateTime);
                    }
                    else if (typeDef.ImplementsIDictionaryGeneric)
                    {
                        // Dictionary entries are KeyValuePair values whose type is only known at
                        // run time, so Key and Value are read by reflection.
                        IEnumerable enumerable = obj as IEnumerable;

                        if (enumerable != null)
                        {
                            foreach (object item in enumerable)
                            {
                                TypeUtils.EnumerateAvocetTypes(item.GetType().GetProperty("Key").GetValue(item, null), dict, newEnumeratedTypes, serializer, action, dateTime);
                                TypeUtils.EnumerateAvocetTypes(item.GetType().GetProperty("Value").GetValue(item, null), dict, newEnumeratedTypes, serializer, action, dateTime);
                            }
                        }
                    }
                    else if (typeDef.IsKeyValuePair)
                    {
                        // A standalone KeyValuePair has its key and value walked in the same way.
                        TypeUtils.EnumerateAvocetTypes(obj.GetType().GetProperty("Key").GetValue(obj, null), dict, newEnumeratedTypes, serializer, action, dateTime);
                        TypeUtils.EnumerateAvocetTypes(obj.GetType().GetProperty("Value").GetValue(obj, null), dict, newEnumeratedTypes, serializer, action, dateTime);
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Classifies a type's shape. Arrays get every flag false. Nullable&lt;T&gt; and
        /// KeyValuePair&lt;K,V&gt; are recognised directly. Generic or in-house types are checked
        /// for IDictionary&lt;,&gt; or IEnumerable&lt;&gt;, taking the first matching interface in
        /// GetInterfaces order. Types records the generic arguments of the matched shape, e.g.
        /// List&lt;int&gt; sets ImplementsIEnumerableGeneric with Types = {int}.
        /// </summary>
        public static SystemTypeDef GetTypeDefinition(Type type)
        {
            SystemTypeDef typeDef = new SystemTypeDef()
            {
                ImplementsIEnumerableGeneric = false,
                ImplementsIDictionaryGeneric = false,
                IsKeyValuePair = false,
                Types = null,
                IsNullable = false
            };

            if (type.IsArray)
            {
                // Arrays are handled by the callers.
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                typeDef.IsNullable = true;
                typeDef.Types = new Type[] { type.GenericTypeArguments[0] };
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                typeDef.IsKeyValuePair = true;
                typeDef.Types = new Type[] { type.GenericTypeArguments[0], type.GenericTypeArguments[1] };
            }
            else if (type.IsGenericType || TypeUtils.IsAvocetAssembly(type.Assembly))
            {

                // The break makes the two collection flags exclusive: at most one of them is set.
                foreach (var inter in type.GetInterfaces())
                {
                    if (inter.IsGenericType && inter.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                    {
                        typeDef.ImplementsIDictionaryGeneric = true;
                        typeDef.Types = new Type[] { inter.GenericTypeArguments[0], inter.GenericTypeArguments[1] };
                        break;
                    }
                    else if (inter.IsGenericType && inter.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    {
                        typeDef.ImplementsIEnumerableGeneric = true;
                        typeDef.Types = new Type[] { inter.GenericTypeArguments[0] };
                        break;
                    }
                }
            }

            return typeDef;
        }

        #endregion

    }

    /// <summary>
    /// Result of GetTypeDefinition; at most one flag is true, and Types is null whenever none is.
    /// </summary>
    public class SystemTypeDef
    {
        public bool ImplementsIEnumerableGeneric { get; set; }
        public bool ImplementsIDictionaryGeneric { get; set; }
        public bool IsKeyValuePair { get; set; }
        public Type[] Types { get; set; }
        public bool IsNullable { get; set; }
    }

    /// <summary>
    /// Exception carrying a Type; the protected constructor taking SerializationInfo is the one the
    /// runtime serializer calls for [Serializable] exceptions.
    /// </summary>
    [Serializable]
    public class ActivateTypeException : System.Exception
    {
        public ActivateTypeException() { }
        public ActivateTypeException(String message, System.Exception ex) : base(message, ex) { }
        public Type Type { get; set; }
        protected ActivateTypeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

    }
}
