using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

/**
* For parsing .dmon files as text in C#.
*/

internal class DMON 
{
    /// <summary>
    /// Folders searched in order for include files, joined with Path.Combine. The first folder
    /// holding the file wins.
    /// </summary>
    public static string[] includePaths = new string[0];

    private Dictionary<string, object> vars = new Dictionary<string, object>();
    private bool lastParsedIsStackable = false;
    private static IEnumerable<string> ReadStringLines(string lines)
    {
        using (StringReader reader = new StringReader(lines))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
                yield return line;
        }
    }

    /// <summary>
    /// Picks the value kind from the first character. "include " loads a file, ( is a quick table,
    /// " a string, ' a char, a digit or -digit a number, [ an array, t/f a boolean, *name the
    /// variable's value. Anything else returns null. val must not be empty.
    /// </summary>
    private object ParseDMONValue(string val)
    {
        object ret = null;

        //Check if value is a table to stack or stackable
        this.lastParsedIsStackable = false;

        if (val[0] == '*' && vars.TryGetValue(val.Substring(1), out ret))
        {
            return ret;
        }

        //Include other DMON files
        if (val.ToLower().StartsWith("include "))
        {
            // Everything after the first space is the file name, e.g. "include a.dmon" gives
            // "a.dmon".
            int index = val.IndexOf(" ");

            string file = val.Substring(index + 1, val.Length - index - 1);

            foreach (string path in includePaths)
            {
                if (File.Exists(Path.Combine(path, file)))
                {
                    this.lastParsedIsStackable = true;
                    // A fresh parser reads the included file, so its variables and nullkey
                    // numbering stay separate. If no folder has the file, this throws.
                    return new DMON().Parse(File.ReadAllText(Path.Combine(path, file)));
                }
            }
            throw new Exception("Could not find include file " + file + ". Are your include paths correct?");
    
        }

		//Parse a quick table
		if(val[0] == '(') {
			// Drops the first and last characters, then splits on every comma and colon. "(a: 1,
			// b: true)" gives a=1, b=true. A value holding ',' or ':' gets split.
			val = val.Substring(1, val.Length - 2);
			string[] defs = val.Split(',');
			DMONTable<object> table = new DMONTable<object>();
			foreach(string def in defs) {
				string[] keyVal = def.Split(':');
				string key = keyVal[0].Trim();
				object value = ParseDMONValue(keyVal[1].Trim());
				table[key] = value;
			}
			this.lastParsedIsStackable = true;
			return table;
		}

        if (val[0] == '"')
        { //Parse a string
            // Takes the text between the first and last double quote, so inner quotes stay: "x "y"
            // z" gives x "y" z.
            int start = val.IndexOf("\"");
            int end = val.LastIndexOf("\"");
            if(end == -1) {
                throw new Exception("Cannot parse string, missing end quote.");
            }
            start++;
            string val1 = val.Substring(start, end - start);
            ret = val1;
        }

        if (val[0] == '\'')
        { //Parse a char
            int start = val.IndexOf("'");
            int end = val.LastIndexOf("'");
            if (end == -1)
            {
                throw new Exception("Cannot parse char, missing end quote.");
            }
            start++;
            string val1 = val.Substring(start, end - start);
            // Only the first character after the opening quote is kept.
            ret = (char)val1[0];
        }

        // A '.' makes a float. Otherwise the number becomes an int when it fits. "-3" gives int,
        // while "5000000000" stays a ulong.
        if (char.IsNumber(val[0]) || ((val[0] == '-') && (char.IsNumber(val[1]))))
        { //Parse a number
            if (val.Contains('.'))
            {
                ret = float.Parse(val, CultureInfo.InvariantCulture);
            }
            else if (val[0] == '-')
            {
                ret = long.Parse(val);
                if((long)ret >= int.MinValue) {
                    ret = int.Parse(val);
                }
            }
            else
            {
                ret = ulong.Parse(val);
                if((ulong)ret <= int.MaxValue) {
                    ret = int.Parse(val);
                }
            }
        }

        if (val[0] == '[')
        { //Parse an array
            List<object> list = new List<object>();
            // Splits on every comma and trims leading spaces, so "[1, 2]" gives object[] {1, 2}
            // and "[]" an empty array. Nested arrays are not kept whole. val itself is kept, so
            // the checks below still see the bracket.
            string content = val.Substring(1, val.Length - 2);
			string[] split = content.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split.Length; i ++){
				split[i] = split[i].TrimStart(null);
			}
			for(int i = 0; i < split.Length; i ++){
				object obj = ParseDMONValue(split[i]);
				list.Add(obj);
			}
            ret = list.ToArray();
        }


        // Only true or false, in any letter case, become bool. Other words starting with t or f
        // give null.
        if ((val[0] == 'f') || (val[0] == 'F') || (val[0] == 't') || (val[0] == 'T'))
        { //Parse a boolean
            if ((val.ToLower() == "true") || (val.ToLower() == "false"))
            {
                ret = bool.Parse(val);
            }
        }
        return ret;
    }

    /// <summary>
    /// Numbers tables named "?" as nullkey_0, nullkey_1 and so on, in order across every Parse call
    /// on this instance.
    /// </summary>
    int _nullKeyCount=0;

    /// <summary>
    /// Reads one line at a time, split on single spaces, so tokens need exactly one space between
    /// them, e.g. "a = 5" or "block {". Lines with fewer than two tokens are skipped, except a
    /// closing brace.
    /// </summary>
    public DMONTable<object> Parse(string parseMe) {
        //Parsing one line at a time in a foreach loop
        DMONTable<object> rootTable = new DMONTable<object>();

        List<DMONTable<object>> tableStack = new List<DMONTable<object>>();
        //@Stackless

        foreach (string line in ReadStringLines(parseMe))
        {
            //Trim preceding whitespaces
            string trimmed = line.TrimStart(null);
            string[] split = trimmed.Split(' ');
            if (split.Length < 2 && split[0] != "}") {
                continue;
            }

            if (string.IsNullOrEmpty(split[0])) {
                continue;
            }

            //Escape comments
            if (split[0][0] == '/' && split[0][1] == '/') {
                continue;
            }

            //Escape bracket close (because it has alread been checked), remove first element from bracket stack;
            if (split[0] == "}") {
                // On close, the innermost table is stored in its parent under its name, or in
                // rootTable if outermost. Tables appear only once closed. A "}" with nothing open
                // throws.
                if (tableStack.Count > 0) {
                    //@Stackable
                    if (tableStack.Count > 1)
                    {
                        tableStack[tableStack.Count - 2][tableStack[tableStack.Count - 1].name] = tableStack[tableStack.Count - 1];
                        tableStack.RemoveAt(tableStack.Count - 1);
                    }
                    else
                    {
                        rootTable[tableStack[0].name] = tableStack[0];
                        tableStack.RemoveAt(0);
                    }
                } else {
                    throw new Exception("TableStackException : Missing table to encapsulate previous!");
                }
            }

            if(split.Length < 2) {
                continue;
            }

            // Tokens from the third on are rejoined with single spaces, so s = "a b" keeps its
            // space.
            if(split.Length > 3){
                //Rejoin strings for spaces
                string str = split[2]; 
                for(int i = 3; i < split.Length; i ++){
                    str+= " "+split[i];
                }
                split[2] = str;
            }

            //Reference: 'table = {asdf = "abcd"}'
            //           'variableTable = DMON().Parse("idk=4 sofo=true")
            //           'variableTable exports : {asdf : {value: abcd}, idk: {value:4}, sofo: {value: true}}

            //Detect bracket
            if (split[1] == "{") {
                //Add table to the top of the stack
                DMONTable<object> t;
                string name = split[0];     
                // A "?" name gets a generated unique key.
                if (name == "?")
                {
                    name = "nullkey_" + _nullKeyCount;
                    _nullKeyCount++;
                }

                t = new DMONTable<object>()
                {
                    name = (name)

                };
                int stackLength=tableStack.Count;
                tableStack.Add(t);
            }

            //Detect definition
            if (split[1] == "=") {
                //Set newly added table's value/key to the table

				bool isVariable = split[0].StartsWith("*");

				// A name starting with * is a variable. It goes into vars without the star and
				// into no table. Other names go to the innermost open table, or to rootTable if
				// none is open.
				object val = ParseDMONValue (split [2]);

				if (!isVariable) {
				
					//@Stackable
					//If we're in a table, then set the item in the table, else set it in the root table
					if (tableStack.Count > 0)
					{
						tableStack[tableStack.Count - 1][split[0]] = val;
					}
					else
					{
						rootTable[split[0]] = val;
					}
				} else {
					vars [split [0].Remove(0, 1)] = val;
				}

            }
        }
        //@Stackless end

        return rootTable;

    }

}
