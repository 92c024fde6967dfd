// Stand-in for the game's servers: their copy of the game's tables. Reads Data/Tables/<name>.txt (tab-separated, a
// header row, one row a line) as the server needs it for prices, rewards and schedule effects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Tables
{
	static readonly Dictionary<string, List<Dictionary<string, string>>> cache = new Dictionary<string, List<Dictionary<string, string>>>();

	// Every row of a table, each as column name -> value.
	public static List<Dictionary<string, string>> Rows(string gameDir, string table)
	{
		string file = Path.Combine(gameDir, "Data", "Tables", table + ".txt");
		lock (cache)
		{
			List<Dictionary<string, string>> rows;
			if (cache.TryGetValue(file, out rows)) return rows;
			rows = new List<Dictionary<string, string>>();
			if (File.Exists(file))
			{
				string[] lines = File.ReadAllLines(file);
				string[] head = lines[0].Split('\t');
				foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
				{
					string[] cols = line.Split('\t');
					var row = new Dictionary<string, string>();
					for (int i = 0; i < head.Length; i++) row[head[i]] = i < cols.Length ? cols[i] : "";
					rows.Add(row);
				}
			}
			return cache[file] = rows;
		}
	}

	// The row whose first column is key, or null.
	public static Dictionary<string, string> Row(string gameDir, string table, long key)
	{
		return Rows(gameDir, table).FirstOrDefault(r => r.Values.First() == key.ToString());
	}

	public static int Int(this Dictionary<string, string> row, string column)
	{
		string v;
		return row != null && row.TryGetValue(column, out v) && v.Length > 0 ? (int)double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;
	}
}
