/*
 * Copies DataSet rows into objects by matching column names to public property names through
 * reflection, and flattens an object's properties into a string dictionary. Both binders read only
 * the first table and pass each row to assignmentClass; the list version keeps every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ElraRex.Utils;

//数据处理
internal class DataTrans
{
    public static List<T> DataSetBindList<T>(DataSet dataSet, T obj) where T : new()
    {
        var list = new List<T>();
        foreach (DataRow dataRow in dataSet.Tables[0].Rows)
        {
            list.Add(assignmentClass(new T(), dataRow));
        }

        return list;
    }

    /// <summary>
    /// With no rows this returns a default-constructed T; with several rows each one overwrites
    /// result, so the last row wins.
    /// </summary>
    public static T DataSetBindClass<T>(DataSet dataSet, T obj) where T : new()
    {
        var result = new T();
        foreach (DataRow dataRow in dataSet.Tables[0].Rows)
        {
            result = assignmentClass(new T(), dataRow);
        }

        return result;
    }

    public static T assignmentClass<T>(T obj, DataRow item) where T : new()
    {
        if (obj == null)
        {
            obj = new T();
        }

        foreach (var pro in obj.GetType().GetProperties())
        {
            if (item.Table.Columns.IndexOf(pro.Name) != -1 && item[pro.Name] != null &&
                item[pro.Name] != DBNull.Value)
            {
                // Nullable types are unwrapped first, so a long 5 in the cell becomes int 5 for an
                // int? property; a value that cannot be converted throws.
                pro.SetValue(obj, Convert.ChangeType(item[pro.Name], Nullable.GetUnderlyingType(pro.PropertyType) ?? pro.PropertyType), null);
            }
        }

        return obj;
    }

    /// <summary>
    /// 将类实体转换为字典类型
    /// </summary>
    public static Dictionary<string, string> ClassToDic(object obj)
    {
        // Null property values become null entries, and two properties that map to the same key
        // make ToDictionary throw.
        return obj.GetType()
            .GetProperties()
            .ToDictionary(q => q.Name.ToPascal(), q => q.GetValue(obj)?.ToString());
    }
}
