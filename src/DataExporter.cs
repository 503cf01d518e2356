/*
 * Turns objects into an indented, colon-separated text listing by reflecting over their public
 * fields. SerializeData writes one object under a section header. SerializeDataHash writes each
 * dictionary value the same way, under a line holding its id field. Field names are changed from
 * camel case to an underscore form before writing.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

public class DataExporter {

    /// <summary>
    /// Uses the runtime type of obj, and every public field value must be non-null because ToString
    /// is called on it.
    /// </summary>
    public static string SerializeData<T>(T obj, string sectionName, string seperator = ":") where T : class, new() {
        var fri = obj.GetType();

        FieldInfo[] fields = fri.GetFields();

        PropertyInfo[] props = fri.GetProperties();
        int propCt = props.Length;
        int tableCt = fields.Length;
        string newLine = "\n";
        string tab = " ";
        string underscore = "_";

        string outputString = sectionName + seperator + newLine;

        foreach (FieldInfo item in fields) {
            string n = item.Name;
            char[] splitLetters = n.ToCharArray();
            // Only the first capital letter is converted: "aBigCat" gives index 1, then "abigCat",
            // then "a_bigCat".
            char firstCap = splitLetters.FirstOrDefault(char.IsUpper);
            if (firstCap != '\0') {
                int index = n.IndexOf(firstCap);
                n = n.Replace(firstCap, System.Char.ToLower(firstCap));
                n = n.Insert(index, underscore);
            }

            // For section "Stats" and field popFrom = 3, the output is "Stats:\n pop_from:3\n".
            outputString += tab + n + seperator + item.GetValue(obj).ToString() + newLine;
        }

        return outputString;
    }

    public static string SerializeDataHash<T>(Dictionary<string, T> hash, string sectionName, string idVar = "id", string seperator = ":") where T : class, new() {
        // Reflects over the declared type T, not over each value's runtime type.
        var fri = typeof(T);

        FieldInfo[] fields = fri.GetFields();

        PropertyInfo[] props = fri.GetProperties();
        int propCt = props.Length;
        int tableCt = fields.Length;
        string newLine = "\n";
        string tab = " ";
        string underscore = "_";

        string outputString = sectionName + seperator + newLine;

        // Values are written in dictionary enumeration order, and keys are not written.
        foreach (T obj in hash.Values) {
            FieldInfo theId = fri.GetField(idVar);
            // If T has no public field named idVar, objects follow each other without a header
            // line.
            if (theId != null) {
                outputString += newLine + tab + theId.GetValue(obj).ToString() + seperator + newLine;
            }

            foreach (FieldInfo item in fields) {
                string n = item.Name;
                char[] splitLetters = n.ToCharArray();
                char firstCap = splitLetters.FirstOrDefault(char.IsUpper);
                if (firstCap != '\0') {
                    int index = n.IndexOf(firstCap);
                    n = n.Replace(firstCap, System.Char.ToLower(firstCap));
                    n = n.Insert(index, underscore);
                }

                outputString += tab + tab + n + seperator + item.GetValue(obj).ToString() + newLine;
            }
        }

        return outputString;
    }

}
