using UnityEngine;

/// <summary>
/// Asset holding one CSV file's name and its raw bytes.
/// </summary>
public class SoCsv : ScriptableObject
{
	/// <summary>
	///     csvファイル名.
	/// </summary>
	public string       fileName;

	/// <summary>
	///     csvの中身.
	/// </summary>
	public byte[]       content;
}
