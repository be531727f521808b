/// <summary>
/// Game state shared across scenes as static fields.
/// </summary>
public class GData
{
		/// <summary>
		/// 积分
		/// </summary>
	    public static int score;
		
		public static bool isGameOver;
		
		public static bool isReady;
		
		private static int _totalCount;
		
		public static bool isShowAD = true;
		
		/// <summary>
		/// Blocks cleared over all games, saved as totalCount and loaded from it on first start.
		/// </summary>
		public static int totalCount
		{
			get
			{
				return _totalCount;
			}
			set
			{
				_totalCount = value;
			}
		}
	
}
