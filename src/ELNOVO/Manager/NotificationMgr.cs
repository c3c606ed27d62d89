using UnityEngine;

using System;


using VoxelBusters.NativePlugins;
#if UNITY_IOS
using NotificationServices							= VoxelBusters.NativePlugins.NotificationService;
using NotificationType								= VoxelBusters.NativePlugins.UserNotificationType;
#endif

namespace ELNOVO.Manager
{
	public class NotificationMgr : MonoBehaviour {

		public const int DAY_IN_SECONDS 									= 60*60*24;

		// 싱글 톤 클래스 할당
		public static NotificationMgr Inst;

		void Awake() {
			Inst = this;
		}

		public void SetNoti()
		{
			Debug.Log ("SetNoti");
			CrossPlatformNotification _notification 			= new CrossPlatformNotification();
			_notification.FireDate 							= DateTime.Now.AddSeconds(DAY_IN_SECONDS);
			_notification.RepeatInterval						= eNotificationRepeatInterval.NONE;

			string Title = string.Empty;
			if (ELNOVO.Global.GLOBAL.sLocale.Equals ("Korean")) {
				Title = "퍼즐 게임이 가득한 동물의 집";
				_notification.AlertBody 					= "저택에서 동물들이 기다리고 있어요!";
			} else if (ELNOVO.Global.GLOBAL.sLocale.Equals ("Russian")) {
				Title = "Дом животных с головоломками";
				_notification.AlertBody 					= "Животные ждут в особняке!";
			} else if (ELNOVO.Global.GLOBAL.sLocale.Equals ("Portuguese")) {
				Title = "Casa de animais";
				_notification.AlertBody 					= "Animais estão esperando na mansão!";
			} else {
				Title = "Animal house";
				_notification.AlertBody 					= "Animals are waiting. Let's build a house!";
			}

			CrossPlatformNotification.AndroidSpecificProperties _androidProperties 		= new CrossPlatformNotification.AndroidSpecificProperties();
			_androidProperties.ContentTitle 				= Title;
			_androidProperties.LargeIcon 					= "icon_l";

			_notification.AndroidProperties 				= _androidProperties;
			NPBinding.NotificationService.ScheduleLocalNotification(_notification);
		}
	}
}
