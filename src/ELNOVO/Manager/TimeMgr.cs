using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net;

namespace ELNOVO.Manager
{
	//To this class you can ask for the online time of the current launch.
	public class TimeMgr : MonoBehaviour {

		static public TimeMgr Inst = null;
		// NTP server asked at launch; the start and tests point it at a local responder.
		static public string sNtpServer = "time.apple.com";
		static public int iNtpPort = 123;

		public void Awake()
		{
			Inst = this;
			// Init reads Inst, so Inst must be assigned first.
			Init ();
		}

		private DateTime launchDateTime;
		private DateTime initialLaunchDateTime;
		private DateTime lastRewardedDateTime;
		private int onlineLocalTimeDifference;

		private const string INITIAL_LAUNCH_DATE_TIME = "INITIAL_LAUNCH_DATE_TIME";
		private const string LAST_LAUNCH_DATE_TIME = "LAST_LAUNCH_DATE_TIME";
		private const string ONLINE_LOCAL_TIME_DIFFERENCE = "ONLINE_LOCAL_TIME_DIFFERENCE";
		private const string LAST_REWARD_DATE_TIME = "LAST_REWARD_DATE_TIME";
		static DateTime epoch = new DateTime (1970, 1, 1);

		//Ask the NTP server for the time and calibrate it with the saved local time difference
		public void Init()
		{
			Socket socket = null;
			try
			{
				//Собираем запрос
				var ntpData = new byte[48];
				// First byte of the 48-byte NTP client request; the rest stay zero.
				ntpData[0] = 0x1B;

				var addresses = System.Net.Dns.GetHostEntry(sNtpServer).AddressList;
				var ep = new IPEndPoint(addresses[0], iNtpPort);
				// The socket takes the address's family, so an IPv6 answer connects too.
				socket = new Socket(ep.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
				
				socket.Connect(ep);
				// A reply missing after 1000 ms throws and lands in the catch.
				socket.ReceiveTimeout = 1000;
				socket.Send(ntpData);
				socket.Receive(ntpData);
				socket.Close();

				//Считываем ответ
				ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | ntpData[43];
				// Bytes 40-47 hold the server transmit time: whole seconds and a 32-bit fraction.
				ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | ntpData[47];
				
				// Fraction scaled to milliseconds, e.g. 0x80000000 gives 500.
				var milliseconds = (intPart * 1000ul) + (fractPart * 1000ul / 0x100000000ul);

				launchDateTime = new DateTime(1900, 1, 1).AddMilliseconds(milliseconds);

				LoadInitialTimeData();
				// First launch: store the local-minus-NTP offset and the start times.
				if(Inst.initialLaunchDateTime == DateTime.MinValue)
				{
					SaveInitialTimeData();
				}

				// Shifts NTP time onto the local clock, e.g. NTP 12:00 with a local clock at 21:00
				// gives an offset of 32400 s and 21:00 here.
				launchDateTime = launchDateTime.AddSeconds(onlineLocalTimeDifference);

				//save the result in cache
				ES2.Save<DateTime>(launchDateTime, LAST_LAUNCH_DATE_TIME);

			}
			catch (Exception exp)
			{
				Debug.Log ("Could not get NTP time");
				Debug.Log (exp);
				if (socket != null) socket.Close();
				// MinValue marks the time as unknown; CanRewardBeenGiven then refuses a reward.
				launchDateTime = DateTime.MinValue;
			}
		}

		public static int GetDaysPassedSinceFirstLaunch()
		{
			// Whole days only, e.g. 1 day 23 h gives 1.
			return Inst.launchDateTime.Subtract (Inst.initialLaunchDateTime).Days;
		}
		
		public static bool CanRewardBeenGiven()
		{
			if (Inst.launchDateTime == DateTime.MinValue) {
				return false;
			}
			if (Inst.lastRewardedDateTime == DateTime.MinValue) {
				return true;
			}
			return Inst.lastRewardedDateTime.Date != Inst.launchDateTime.Date;
		}

		public static void SetLastRewardedDateTime()
		{
			Inst.lastRewardedDateTime = Inst.launchDateTime;
			ES2.Save<DateTime> (Inst.lastRewardedDateTime, LAST_REWARD_DATE_TIME);
		}
		public static DateTime GetLaunchDateTime()
		{
			return Inst.launchDateTime;
		}
		
		public static DateTime GetInitialLaunchDateTime()
		{
			return Inst.initialLaunchDateTime;
		}

		private void SaveInitialTimeData()
		{
			onlineLocalTimeDifference = (int)DateTime.Now.Subtract (launchDateTime).TotalSeconds;
			initialLaunchDateTime = launchDateTime.Add (new TimeSpan (0, 0, onlineLocalTimeDifference));
			lastRewardedDateTime = DateTime.MinValue;
			
			ES2.Save<int> (onlineLocalTimeDifference, ONLINE_LOCAL_TIME_DIFFERENCE);
			ES2.Save<DateTime> (initialLaunchDateTime, INITIAL_LAUNCH_DATE_TIME);
			ES2.Save<DateTime> (Inst.lastRewardedDateTime, LAST_REWARD_DATE_TIME);
		}

		private void LoadInitialTimeData()
		{
			onlineLocalTimeDifference = ES2.Exists (ONLINE_LOCAL_TIME_DIFFERENCE) ? ES2.Load<int> (ONLINE_LOCAL_TIME_DIFFERENCE) : 0;
			initialLaunchDateTime = ES2.Exists (INITIAL_LAUNCH_DATE_TIME) ? ES2.Load<DateTime> (INITIAL_LAUNCH_DATE_TIME) : DateTime.MinValue;
			lastRewardedDateTime = ES2.Exists (LAST_REWARD_DATE_TIME) ? ES2.Load<DateTime> (LAST_REWARD_DATE_TIME) : DateTime.MinValue;
		}


		//convert DateTime to UnixTime stamp
		public static long UnixTimeStamp {
			get {
				// Measured from the UTC clock, so it does not follow the device time zone.
				return (long)(DateTime.UtcNow.Subtract (epoch)).TotalSeconds;
			}
		}
	}
}
