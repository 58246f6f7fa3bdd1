using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV text resource. The first row holds the column names; every later non-empty row
/// becomes one dictionary from column name to cell text (a string). A quoted cell may hold commas,
/// line breaks and doubled quotes; a row shorter than the header gets empty cells.
/// </summary>
public class CSVReader
{
    public static List<Dictionary<string, object>> Read(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(name);
        List<List<string>> rows = Parse(asset.text);

        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        if (rows.Count == 0)
        {
            return list;
        }
        List<string> header = rows[0];
        for (int r = 1; r < rows.Count; r++)
        {
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int c = 0; c < header.Count; c++)
            {
                entry[header[c]] = c < rows[r].Count ? rows[r][c] : "";
            }
            list.Add(entry);
        }
        return list;
    }

    static List<List<string>> Parse(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasText = false;

        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            text = text.Substring(1);
        }
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch != '"')
                {
                    cell.Append(ch);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (ch == '"' && cell.Length == 0)
            {
                quoted = true;
                rowHasText = true;
            }
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
                rowHasText = true;
            }
            else if (ch == '\r' || ch == '\n')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                EndRow(rows, ref row, cell, rowHasText);
                rowHasText = false;
            }
            else
            {
                cell.Append(ch);
                rowHasText = true;
            }
        }
        EndRow(rows, ref row, cell, rowHasText);
        return rows;
    }

    static void EndRow(List<List<string>> rows, ref List<string> row, StringBuilder cell, bool rowHasText)
    {
        row.Add(cell.ToString());
        cell.Clear();
        if (rowHasText)
        {
            rows.Add(row);
        }
        row = new List<string>();
    }
}
