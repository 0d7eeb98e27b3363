using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Salted SHA-256 of a stored preference value, so SecurePrefs can tell when the value was edited.
/// </summary>
public static class Hasher
{
	const string salt = "PrefsSalt#2014";

	public static string HashPrefs(string value)
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(salt + value));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static bool IsPrefHashOf(string value, string hash)
	{
		return HashPrefs(value) == hash;
	}
}
