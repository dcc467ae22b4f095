/*
 * Loads a CSV table from Resources into rows keyed by their first cell and gives typed lookups by
 * column name and id. InitData clears the old contents, splits the text into lines, takes the
 * column names from the header and maps each later row cell by cell, with SplitLine handling
 * quoted cells. The getters return null, 0 or false for an unknown id, and ids are kept in file
 * order for listing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// CSV配置表基类：读取 Resources/Data/CSV/表名，首行为列名，首列为ID。
/// 单元格以逗号分隔，含逗号的单元格用双引号括起（"" 表示一个引号）。
/// </summary>
public abstract class ICSVData<T> : SingletonBase<T> where T : new()
{
    /// <summary>
    /// 按表中顺序的所有ID
    /// </summary>
    protected List<string> idList = new List<string>();

    /// <summary>
    /// ID -> (列名 -> 单元格)
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> dataDict = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// 加载表格；再次调用时重新加载
    /// </summary>
    protected void InitData(string tableName)
    {
        idList.Clear();
        dataDict.Clear();
        TextAsset textAsset = Resources.Load<TextAsset>("Data/CSV/" + tableName);
        string[] lines = textAsset.text.Split('\n');
        string[] columns = SplitLine(lines[0]);
        for (int i = 1; i < lines.Length; i++)
        {
            // Only completely empty lines are skipped.
            if (lines[i].Length == 0)
            {
                continue;
            }
            // Every other line needs at least as many cells as the header. A repeated first-cell
            // id makes Dictionary.Add throw.
            string[] cells = SplitLine(lines[i]);
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < columns.Length; j++)
            {
                row[columns[j]] = cells[j];
            }
            idList.Add(cells[0]);
            dataDict.Add(cells[0], row);
        }
    }

    /// <summary>
    /// Example: a,"b,""c""",d splits into a, then b,"c", then d. A quote opens quoted mode anywhere
    /// in a cell, a doubled quote inside it gives one quote, and commas inside quotes stay in the
    /// cell.
    /// </summary>
    private static string[] SplitLine(string line)
    {
        List<string> cells = new List<string>();
        System.Text.StringBuilder cell = new System.Text.StringBuilder();
        bool inQuotes = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    inQuotes = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        // The last cell has no comma after it, so it is added here. A trailing comma gives a final
        // empty cell, and an empty line gives one empty cell.
        cells.Add(cell.ToString());
        return cells.ToArray();
    }

    /// <summary>
    /// 获取单元格文本；ID不存在时返回null
    /// </summary>
    public string GetProperty(string column, string id)
    {
        Dictionary<string, string> row;
        if (dataDict.TryGetValue(id, out row))
        {
            // An unknown id returns null, but an unknown column for a known id throws from the
            // dictionary indexer.
            return row[column];
        }
        return null;
    }

    public string GetProperty(string column, int id)
    {
        return GetProperty(column, id.ToString());
    }

    /// <summary>
    /// 空单元格为0
    /// </summary>
    public int GetPropertyToInt(string column, string id)
    {
        string value = GetProperty(column, id);
        // Invariant culture means numbers are read the same way whatever the device locale is.
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public int GetPropertyToInt(string column, int id)
    {
        return GetPropertyToInt(column, id.ToString());
    }

    /// <summary>
    /// 空单元格为0
    /// </summary>
    public float GetPropertyToFloat(string column, string id)
    {
        string value = GetProperty(column, id);
        return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }

    public float GetPropertyToFloat(string column, int id)
    {
        return GetPropertyToFloat(column, id.ToString());
    }

    /// <summary>
    /// "1" 或 "True"（不区分大小写）为true，其余为false
    /// </summary>
    public bool GetPropertyToBool(string column, int id)
    {
        string value = GetProperty(column, id);
        // A null value, which an unknown id gives, counts as false.
        return value == "1" || string.Equals(value, "True", System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 所有ID（表中顺序）
    /// </summary>
    public List<string> GetIDList()
    {
        // The field itself is returned, so callers share the list with the table.
        return idList;
    }

    /// <summary>
    /// 数据行数
    /// </summary>
    public int GetDataRow()
    {
        return idList.Count;
    }
}
