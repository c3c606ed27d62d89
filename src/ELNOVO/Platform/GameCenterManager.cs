/*
 * Wraps NPBinding.GameServices for sign-in, score reporting and the leaderboard UI. Each operation
 * that needs a signed-in user first checks LocalUser.IsAuthenticated. If the user is signed out,
 * it stores one follow-up action in _authSuccessCallback and calls tryAuthenticate. When sign-in
 * succeeds, authProcessed runs that stored action and reports the result through
 * Analytics.Inst.onSocialAuth. Start only sets Inst and clears the flags.
 */
using UnityEngine;


namespace ELNOVO.Platform
{    
    public class GameCenterManager : MonoBehaviour 
    {

        #region [ Callbacks ]
		public delegate void PlatformEvent();

		public event PlatformEvent onScoreReported;
		public event PlatformEvent onAchievementReported;

        /// <summary>
        /// Holds a single action. A later assignment replaces the earlier one, so if reportScore
        /// and then showLeaderBoard are called before sign-in completes, only the leaderboard is
        /// shown.
        /// </summary>
        PlatformEvent _authSuccessCallback;
        // The score reportScore was given while signed out; reportScoreCallback sends it.
        long _pendingScore;
		#endregion



		/// <summary>
		/// Refreshed from the service by initialize and tryAuthenticate.
		/// </summary>
		private bool isAvailable = false;   // check whether feature is supported on device
        private bool bInit=false;

        public static GameCenterManager Inst;
        void Start()
        {
            Inst = this;
            isAvailable = false;
            bInit = false;
        }

        /// <summary>
        /// Starts sign-in only when the service is available and the user is not already signed in.
        /// </summary>
        void initialize()
        {
            isAvailable = NPBinding.GameServices.IsAvailable();

            if (isAvailable == true)
            {
                if (NPBinding.GameServices.LocalUser.IsAuthenticated)
                {
                    Debug.Log("Social auth already done");
                }
                else
                {
                    Debug.Log("Social auth trying...");
                    tryAuthenticate();
                }
            }       
        }

        void tryAuthenticate()
        {
            Debug.Log("tryAuthenticate 1");
            isAvailable = NPBinding.GameServices.IsAvailable();
            if (isAvailable == true)
            {
                Debug.Log("tryAuthenticate 2");
                NPBinding.GameServices.LocalUser.Authenticate(authProcessed);
            }
        }
        /// <summary>
        /// On failure, it only logs the error; the stored action does not run and Analytics is not
        /// told, so onSocialAuth is called only with true here.
        /// </summary>
        void authProcessed(bool _success, string _error)
        {
            Debug.Log("authProcessed");
            if (_success)
            {
                if (_authSuccessCallback != null)
                {
                    _authSuccessCallback();
                }

                Analytics.Inst.onSocialAuth(_success);
                Debug.Log("authProcessed success");
            }
            else
            {
                Debug.Log("authProcessed fail");
                Debug.Log(_error);
            }
        }

        public void reportScore(int _score)
        {
            // Both int overloads widen to long and share one leaderboard, so a time in
            // milliseconds is reported as a plain score.
            reportScore((long)_score);
        }

        public void reportTimeScore( int _timeAsMiliseconds ){
            reportScore((long)_timeAsMiliseconds);
		}
        



        /// <summary>
        /// When signed in, it reports the score and opens the HIGH_SCORE leaderboard on success.
        /// When signed out, it keeps the score for after sign-in. For example, reportScore(1200)
        /// while signed out stores 1200; after sign-in, reportScoreCallback calls this again, now
        /// signed in, and 1200 is reported.
        /// </summary>
        public void reportScore(long _score)
        {
			if( NPBinding.GameServices.LocalUser.IsAuthenticated ){
				string _id = "YOUR_LEADERBOARD_ID";

				NPBinding.GameServices.ReportScoreWithGlobalID(_id, _score, (bool _success, string _error) => {
					if (_success == true){
						Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", _id));
						Debug.Log(string.Format("New score= {0}.", _score));

						showLeaderBoard(LeaderboardNames.HIGH_SCORE );
                    }else{
						Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", _id));
						Debug.Log(string.Format("Error= {0}.", _error.ToString()));
                    }
				});
            }else{
				// After sign-in, the score passed in here is reported.
				_pendingScore = _score;
				_authSuccessCallback = reportScoreCallback;
                tryAuthenticate();
            }
        }

        void reportScoreCallback()
        {
            reportScore( _pendingScore );
        }

        

        /// <summary>
        /// Raises onScoreReported only when there are subscribers, whatever the value of _success.
        /// </summary>
        void onReportScoreCompleted(bool _success)
        {
            if (onScoreReported != null)
            {
                onScoreReported();
            }
        }

        


        /// <summary>
        /// When signed out, the requested name is dropped: after sign-in,
        /// showDefaultLeaderBoardOnAuth always opens HIGH_SCORE.
        /// </summary>
        public void showLeaderBoard( string _leaderboardName = null)
        {
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                showLeaderBoardActually(_leaderboardName);
            }
            else
            {
                _authSuccessCallback = showDefaultLeaderBoardOnAuth;
                tryAuthenticate();
            }
        }

        void showDefaultLeaderBoardOnAuth()
        {
            showLeaderBoardActually(LeaderboardNames.HIGH_SCORE );
        }

        /// <summary>
        /// Does nothing if the user is not signed in; a null name falls back to HIGH_SCORE, and the
        /// all-time scope is used.
        /// </summary>
        public void showLeaderBoardActually(string _leaderboardName = null)
        {
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                if (_leaderboardName == null)
                {
                    _leaderboardName = LeaderboardNames.HIGH_SCORE;
                }

                NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(_leaderboardName, VoxelBusters.NativePlugins.eLeaderboardTimeScope.ALL_TIME, onLeaderboardClosed);
            }
        }

        void onLeaderboardClosed(string _error)
        {
        }
    }
}
