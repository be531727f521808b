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
		
		//总游戏局数
		private static int _ttc;
		
		public static bool isShowAD = true;
		
		/// <summary>
		/// Count of games played, loaded from save data on first start.
		/// </summary>
		public static int totalCount
		{
			get
			{
				return _ttc;
			}
			set
			{
				_ttc = value;
			}
		}
	
}
