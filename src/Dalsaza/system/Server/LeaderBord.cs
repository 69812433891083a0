/*
 * Sends scores to the game server and fetches a leaderboard for the player's league. SendScore
 * issues a PUT whose body fills only the chosen score field, and the server's stored record lands
 * in data. ShowLeaderBord first picks the league from the high score, then GETs the top
 * countplayer entries of that league ordered by the score type. ShowData fills pooled rows plus a
 * separate row for the player. Init must set up the pool before any rows are shown.
 */
using Newtonsoft.Json;
using RTLTMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalsaza.Tool.Request;
using Dalsaza.Tool.ObjectPool;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class LeaderBord : MonoBehaviour
    {
        public const string url_SendScore = "games/score";
        public const string url_LeaderBord = "games/leader-boards?game_id={0}&count={1}&order_by_key={2}&league={3}";

        public Data data;

        [Header("-> UI")]
        public GameObject leaderBord_Panel;
        [Header("-> UI")]
        public GameObject loading_Panel;
        public Image leageIcon_img;
        public LeaderBordShower userShower;
        public ObjectPool<LeaderBordShower> poolShower;

        public Leage leage;
        public Leage[] leages;

        public int countplayer = 10;
        public DataLeaderBord dataLeader;

        
        public ObscuredInt score;

        public void Init()
        {
            poolShower.Init();


        }

        /// <summary>
        /// Scans every league and keeps the last one whose half-open range [x, y) holds the score;
        /// the final league also takes any score at or above its upper bound. With ranges [0,100)
        /// and [100,300), both 150 and 450 give the second league. A score below the first lower
        /// bound gives null.
        /// </summary>
        public Leage FindLeage(int _score)
        {
            Leage _leage = null;
            for (int i = 0; i < leages.Length; i++)
            {
                // A score past the top league's range belongs to the top league.
                if (leages[i].Chek(_score) || (i == leages.Length - 1 && _score >= leages[i].score.y))
                {
                    _leage = leages[i];
                }
            }
            return _leage;

        }

        /// <summary>
        /// Matches by name and returns the next entry in leages, or null when the league is last or
        /// not present.
        /// </summary>
        internal Leage FindNextLeage(Leage leage)
        {
            for (int i = 0; i < leages.Length; i++)
            {
                if (leages[i].name == leage.name && (i + 1) < leages.Length)
                {
                    return leages[i + 1];
                }
            }
            return null;
        }

        [ContextMenu("Send Score ")]
        public void SendScoreTest()
        {
            SendScore(UnityEngine.Random.Range(0, 500),ScoreType.score_1);
        }
        public void SendScore(ObscuredInt _value, ScoreType _type)
        {
            print("Score : "+_value);
            StartCoroutine(sendScore(_value,_type));
        }




        /// <summary>
        /// Builds a Score with only the field named by _type filled and the others left at zero,
        /// then PUTs it with the bearer key. On a successful status the returned record is kept in
        /// data.
        /// </summary>
        private IEnumerator sendScore(ObscuredInt _value, ScoreType _type)
        {
            Score scoreData = new Score();
            scoreData.game_id = GameCenter.GameID;
            switch (_type)
            {
                case ScoreType.score_1: scoreData.score_1 = _value; break;
                case ScoreType.score_2: scoreData.score_2 = _value; break;
                case ScoreType.score_3: scoreData.score_3 = _value; break;
                case ScoreType.score_4: scoreData.score_4 = _value; break;
                case ScoreType.score_5: scoreData.score_5 = _value; break;
            }
            Put put = new Put();
            yield return put.Send(GameCenter.url_Main + url_SendScore, JsonConvert.SerializeObject(scoreData), GameCenter.key);
            print(put.result);
            Root data = JsonConvert.DeserializeObject<Root>(put.result);
            if (data.status == "successful")
            {
                this.data = data.data;
            }
        }




        [ContextMenu("Show Leader Bord")]
        public void ShowLeaderBordTest()
        {
            leaderBord_Panel.SetActive(true);
            ShowLeaderBord(500, ScoreType.score_1);
        }
        /// <summary>
        /// League and score are stored before the request starts, because the coroutine reads leage
        /// for the query and ShowData reads score for the player's row.
        /// </summary>
        public void ShowLeaderBord(ObscuredInt _highScore, ScoreType _type)
        {
            leage = FindLeage(_highScore);
            score = _highScore;
            StartCoroutine(leadeBord(_type));
        }
        private IEnumerator leadeBord(ScoreType _type)
        {
            loading_Panel.SetActive(true);
            Get get = new Get();
            // string.Format runs over url_Main plus the template, so the base address must contain
            // no braces. The placeholders take the game id, the row count, the enum name as the
            // ordering key and the league name.
            yield return get.Send(string.Format(GameCenter.url_Main + url_LeaderBord, GameCenter.GameID, countplayer,_type.ToString(),leage.name), GameCenter.key);
            RootLeaderBord data = JsonConvert.DeserializeObject<RootLeaderBord>(get.result);
            if (data.status == "successful")
            {
                dataLeader = data.data;
                ShowData();
            }
            // Hidden whether or not the status was successful.
            loading_Panel.SetActive(false);
        }
        /// <summary>
        /// Hides every pooled row, then shows one per returned entry with rank i + 1 taken from
        /// list order. Last comes the player's row, labelled ME, with the stored score and the
        /// server's userRank.
        /// </summary>
        public void ShowData()
        {
            poolShower.HideAll();
            for (int i = 0; i < dataLeader.league.Count; i++)
                poolShower.EmptyObject.Show(dataLeader.league[i], i + 1);
            userShower.Show("ME", score, dataLeader.userRank);
        }







        [Serializable]
        public class DataLeaderBord
        {
            public List<LeagueLeaderBord> league;
            public DateTime updated_at;
            public int userRank;
        }
        /// <summary>
        /// One leaderboard row; only score_1 is mapped, and that is the value each row displays.
        /// </summary>
        [Serializable]
        public class LeagueLeaderBord
        {
            public UserLeaderBord user;
            public int score_1;
        }
        [Serializable]
        public class RootLeaderBord
        {
            public string status;
            public string message;
            public DataLeaderBord data;
        }
        [Serializable]
        public class UserLeaderBord
        {
            public int id;
            public string username;
            public string data;
        }





        [Serializable]
        public class Data
        {
            public int id;
            public int user_id;
            public int game_id;
            public int score_1;
            public object score_2;
            public object score_3;
            public object score_4;
            public object score_5;
            public DateTime created_at;
            public DateTime updated_at;
        }
        [SerializeField]
        public class Root
        {
            public string status;
            public string message;
            public Data data;
        }
        [SerializeField]
        public class Score
        {
            public int game_id;
            public int score_1;
            public int score_2;
            public int score_3;
            public int score_4;
            public int score_5;
        }
        [SerializeField]
        public class LeaderBordData
        {
            public int game_id;
            public int count;
            public string order_by_key;
            public string league;
        }
        [Serializable]
        public class Leage
        {
            public string name;
            public Sprite icon;
            public Vector2Int score;
            public int multyplie = 1;
            public bool Chek(int _score)
            {
                // Lower bound inclusive, upper bound exclusive.
                return _score >= score.x && _score < score.y;
            }
        }

        public enum ScoreType
        {
            score_1,
            score_2,
            score_3,
            score_4,
            score_5,
        }






    }
}
