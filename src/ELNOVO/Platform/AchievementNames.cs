using UnityEngine;

namespace ELNOVO.Platform
	{
		/// <summary>
		/// Ids handed to the game service. Only the string values reach the service, so changing a
		/// value changes which achievement is reported.
		/// </summary>
		public class AchievementNames{
			/// <summary>
			/// 아이 라이크 잇
			/// </summary>
			public const string I_like_it		= "ACHIEVEMENT_ID_I_LIKE_IT";
			/// <summary>
			/// 레이트 레이트 
			/// </summary>
			public const string Late_rate		= "ACHIEVEMENT_ID_LATE_RATE";
			/// <summary>
			/// 디스 이즈 컴피티션 
			/// </summary>
			public const string This_is_competition = "ACHIEVEMENT_ID_THIS_IS_COMPETITION";
			/// <summary>
			/// 홀 오브 패밀 
			/// </summary>
			public const string Hole_of_fame 	= "ACHIEVEMENT_ID_HOLE_OF_FAME";
			/// <summary>
			/// 쉐어링 이즈 케어링 
			/// </summary>
			public const string Sharing_is_caring = "ACHIEVEMENT_ID_SHARING_IS_CARING";
			/// <summary>
			/// 동영상은 광부 
			/// </summary>
			public const string	Video_miner		= "ACHIEVEMENT_ID_VIDEO_MINER";
			/// <summary>
			/// 동영상의 연금술사 
			/// </summary>
			public const string	Video_alchemist	= "ACHIEVEMENT_ID_VIDEO_ALCHEMIST";
		}
	}
