using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;

/**
* This is an abstraction of how .dmon files are stored as C# objects.
* Please note that a DMONTable is like a node on a tree. It is not just
* the table that would encapsulate a set of data in a .dmon file.
*/
public class DMONTable<T> where T : class
{

    public string name = string.Empty;

    /// <summary>
    /// Children by key. A node is either a value leaf (isValue) or a table of children. Integer
    /// indexing follows this dictionary's enumeration order.
    /// </summary>
    Dictionary<object, DMONTable<T>> properties = new Dictionary<object, DMONTable<T>>();
    public bool isValue = false;
    private T value;


    /**
	* Transforms a DMONTable into a class
	*/
    public void ToClass(object C)
    {
        //C#.NET reflection : checking programmatically for properties and fields, etc. in a class.
        //Assuming the class is public

        Type T = C.GetType();
        // Copies children whose key equals a public settable property or field name, converted
        // with Convert.ChangeType. A value that cannot convert makes it throw.
        PropertyInfo[] props = T.GetProperties();//returns the properties of the new class
        FieldInfo[] fields = T.GetFields();


        foreach (PropertyInfo prop in props)
        {
            if (properties.ContainsKey(prop.Name) && prop.CanWrite)
            {
                prop.SetValue(C, Convert.ChangeType(properties[prop.Name].value,prop.PropertyType), null);
            }
        }

        foreach (FieldInfo field in fields)
        {
            if (properties.ContainsKey(field.Name))
            {
                field.SetValue(C, Convert.ChangeType(properties[field.Name].value, field.FieldType));
            }
        }
    }

    /// <summary>
    /// Stores every public property and field as a value leaf under its name. The cast to T throws
    /// for values not of type T.
    /// </summary>
    public void FromClass(object C) {
        Type T = C.GetType();

        PropertyInfo[] props = T.GetProperties();//returns the properties of the new class
        FieldInfo[] fields = T.GetFields();

        foreach (PropertyInfo prop in props)
        {
            properties[prop.Name] = new DMONTable<T>()
            {
                isValue = true,
                value = (T)prop.GetValue(C, null)
            };
        }

        foreach (FieldInfo field in fields)
        {
            properties[field.Name] = new DMONTable<T>()
            {
                isValue = true,
                value = (T)field.GetValue(C)
            };
        }
    }

    #region implicit operators
    /**
     * Overloaded operators
	 * Here we are overloaded the implicit operator for DMONValue here to be able to
	 * quickly cast any type to a DMONValue, even if it's an already defined type.
	 */

    //This has been changed to be always a table (after being reworked)
    public static implicit operator DMONTable<T>(T val)
    {
        //If the val is already a DMONTable<T> return val as that already
        if (val is DMONTable<T>) {
            // The cast through object lets a T that already is a DMONTable pass through instead of
            // being wrapped.
            return (DMONTable<T>)(object)val;
        }
        //Else turn the val into a DMONTable before we return it
        else {
            // Any other value, null included, becomes a new leaf.
            return new DMONTable<T>()
            {
                isValue = true,
                value = val
            };
        }
    }

    /**
	 * Here we are overloading the implicit type to we can quickly cast any what
	 * has ever been set to the table to its perspective type
	 */
    public static implicit operator T(DMONTable<T> table)
    {
        // Leaves yield their value. Tables yield themselves, which only casts when T can hold a
        // DMONTable, e.g. object.
        if (table.isValue)
        {
            return table.value;
        } else
        {
            return (T)(object)table;
        }
    }
    #endregion

    public int Count
    {
        get
        {
            return this.properties.Count;
        }
    }

    /// <summary>
    /// Returns null for a table, unlike the implicit conversion, which returns the table itself.
    /// </summary>
    public T ExtractValue() {
        if (this.isValue) {
            return this.value;
        }
        return null;
    }

    /// <summary>
    /// A leaf gives null. A missing int key picks the child at that position, e.g. with 3 children,
    /// 2 is the third and 3 throws. Any other missing key is added as an empty table, so reading it
    /// grows the table.
    /// </summary>
    public DMONTable<T> this[object property]
    {
        get
        {
            if (this.isValue) {
                return null;
            }
            if (this.properties.ContainsKey(property))
            {
                return this.properties[property];
            }
            else
            {
                //Check if the key is specified as an int meaning that we are using indexes in a sorted manner. (i.e. newClassTable[3] (which should be the 3rd object inside the brackets))

                if (property is int)
                {
                    //Register index as an integer and see if we have to many properties at that index
                    int index = (int)property;
                    if (this.properties.Count > index)
                    {
                        return this.properties.ElementAt(index).Value;
                    }
                    else
                    {
                        throw new Exception("Index out of range");
                    }
                }

                DMONTable<T> newTable = new DMONTable<T>();
                this.properties.Add(property, newTable);
                return newTable;
            }

        }
        set
        {
            // Adds or overwrites without checking isValue.
            if (!this.properties.ContainsKey(property)) {
                this.properties.Add(property, value);
            }
            else {
                this.properties[property] = value;
            }
        }
    }
}
