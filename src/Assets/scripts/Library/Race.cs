/*
 * Race identifiers 1 to 6, both as integer constants and as a matching enum.
 */
using UnityEngine;

/// <summary>
/// Race.
/// </summary>
public class Race
{
	public const int HUMAN = 1;
	public const int ORC = 2;
	public const int ELF = 3;
	public const int DRAGON = 4;
	public const int GOD = 5;
	public const int ROBOT = 6;

	public enum race{Human = 1, Orc, Elf, Dragon = 4, God = 5, Robot = 6}
}
