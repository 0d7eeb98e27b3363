/// <summary>
/// Parsing for the int arrays that PlayerData and PlayerStats keep in their saved strings.
/// </summary>
public static class Helper
{
	/// <summary>
	/// One digit per element, as AppendCollection writes an array without a separator: "0312"
	/// gives {0, 3, 1, 2}. Any other character throws.
	/// </summary>
	public static int[] ParseStringToIntArray(string data)
	{
		int[] result = new int[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			result[i] = int.Parse(data[i].ToString());
		}
		return result;
	}

	/// <summary>
	/// Elements between separators: "1.2.3" with '.' gives {1, 2, 3}, and "" gives an empty array.
	/// </summary>
	public static int[] ParseStringToIntArray(string data, char separator)
	{
		if (data.Length == 0)
		{
			return new int[0];
		}
		string[] parts = data.Split(separator);
		int[] result = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			result[i] = int.Parse(parts[i]);
		}
		return result;
	}
}
