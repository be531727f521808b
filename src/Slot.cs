/*
 * A board cell holding its grid index, its position and the block placed in it.
 */
using UnityEngine;

public class Slot
{
	
	//二维位置索引值
	public Vector2 index;
	
	public Block block;
	
	public Vector2 pos;
	
	public const int SIZE = 28;
	public const int HEIGHT = 26;
	
	public Slot (Vector2 position, Vector2 index_p)
	{
		pos = position;
		index = index_p;
	}
}
