/*
 * Holds the game-server configuration and the player's access token as static state, and keeps one
 * persistent instance that starts the login and leaderboard components. Awake lets the first
 * instance survive scene loads and reads the saved token. It then has UserController sign in as a
 * guest when no token is stored. The token comes back through the key setter, which persists it.
 * LeaderBord and UserController build their requests from url_Main and key, and the nested classes
 * describe the JSON of the sign-in response.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class GameCenter : MonoBehaviour
    {
        public static GameCenter instance;
        public static readonly int delaySend = 60;
        public static readonly int GameID = 1;
        /// <summary>
        /// Base address comes from the GAMECENTER_URL environment variable when it is set, else
        /// from the built-in default. Trailing slashes are trimmed and exactly one is added back,
        /// so a value ending in two slashes still yields one. Relative paths such as games/score
        /// can then be appended directly.
        /// </summary>
        public static readonly string url_Main = (Environment.GetEnvironmentVariable("GAMECENTER_URL") ?? "https://gamecenter.example/").TrimEnd('/') + "/";
        public static readonly string url_Guest = "http://203.0.113.10:8011/auth/guest/signin";
        public static readonly string url_SendScore = "http://203.0.113.10:8011/games/score";
        public static readonly string url_Register = "https://api.gamecenter.example/api/user/register";
        public static readonly string url_Activity = "https://api.gamecenter.example/api/gameanalytic/activity";
        public static readonly string url_GameAnalytic = "https://api.gamecenter.example/api/gameanalytic/multi";
        public static readonly string url_SaveDataUser = "https://api.gamecenter.example/api/data/user/set";
        public static readonly string url_LoadDataUser = "https://api.gamecenter.example/api/data/user/get";
        public static readonly string url_SaveDataGame = "https://api.gamecenter.example/api/data/game/set";
        public static readonly string url_LoadDataGame = "https://api.gamecenter.example/api/data/game/get";
        public static readonly string url_ChekVersion = "https://api.gamecenter.example/api/game/version/chek";
        public static readonly string url_GetAds = "https://api.gamecenter.example/api/game/ads/get";
        public static readonly string url_SetDataAds = "https://api.gamecenter.example/api/game/ads/setData";
        public static readonly string ApplicationJson = "application/json";
        public static readonly string PostString = "POST";
        public static readonly string PutString = "PUT";

        public static readonly string AuthorizationUser = "Authorization";
        public static readonly string ContentType = "Content-Type";

        /// <summary>
        /// The getter returns the stored token with a Bearer prefix, ready for an Authorization
        /// header. The setter stores the raw token and writes it to PlayerPrefs, so it survives
        /// restarts and makes IsRegister true when it is non-empty.
        /// </summary>
        public static string key
        {
            get
            {
                return "Bearer " + _key;
            }
            set
            {
                _key = value;
                print("Key updated");
                PlayerPrefs.SetString("ldknawoin_159", _key);
            }
        }
        private static string _key;
        [Header("-> Data")]
        public bool dontDestory;
        /// <summary>
        /// True once a non-empty token has been saved; PlayerPrefs.GetString returns an empty
        /// string when the key is missing.
        /// </summary>
        public static bool IsRegister
        {
            get
            {
                return PlayerPrefs.GetString("ldknawoin_159") != string.Empty;
            }
        }
        /// <summary>
        /// Set by UserController while the guest sign-in request is in flight.
        /// </summary>
        public static bool loading;
        [Header("-> LeaderBord")]
        public LeaderBord leaderBord;
        [Header("-> User")]
        public UserController user;
        [Header("-> Loading")]
        public Image progesbarLoading_img;
        public Text version_txt;
        public Text playerId_txt;
        public Text loading_txt;
        /// <summary>
        /// The first instance becomes the singleton and loads the saved token into _key before
        /// user.Init checks IsRegister. A later duplicate is destroyed only when its own
        /// dontDestory flag is set. In both branches leaderBord.Init still runs on the object being
        /// awakened.
        /// </summary>
        public void Awake()
        {
            print("-----------< Game Server >----------");
            if (instance != null)
            {
                if (dontDestory)
                    Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                _key = PlayerPrefs.GetString("ldknawoin_159");
                instance = this;
                user.Init();
            }

            leaderBord.Init();

        }

        /// <summary>
        /// Response of the guest sign-in call, which Newtonsoft.Json fills into these properties by
        /// name; UserController reads status and data.access_token.
        /// </summary>
        public class Root
        {
            public string status { get; set; }
            public string message { get; set; }
            public Data data { get; set; }
        }
        public class Data
        {
            public string access_token { get; set; }
            public Game game { get; set; }
            public User user { get; set; }
            public UserGameProfile user_game_profile { get; set; }
        }
        public class Game
        {
            public int id { get; set; }
            public string name { get; set; }
            public int player_count { get; set; }
            public bool score_1 { get; set; }
            public bool score_2 { get; set; }
            public bool score_3 { get; set; }
            public bool score_4 { get; set; }
            public bool score_5 { get; set; }
            public string mandatory_update { get; set; }
            public string current_version { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
        }
        public class User
        {
            public int id { get; set; }
            public string username { get; set; }
            public string device_id { get; set; }
            public object unique_id { get; set; }
            public object data { get; set; }
            public string role { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
        }
        public class UserGameProfile
        {
            public object data { get; set; }
            public DateTime updated_at { get; set; }
            public DateTime created_at { get; set; }
        }
        /// <summary>
        /// Request body for guest sign-in: the device's unique identifier and GameID.
        /// </summary>
        public class ConfigUSer
        {
            public string device_id;
            public int game_id;
        }
    }
}
