/*
 * One leaderboard row that the object pool reuses: Show fills the name, score and rank labels and
 * activates the object, Hide deactivates it, and GetState reports an active row as in use.
 */
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;

namespace Dalsaza.system.Server
{
    public class LeaderBordShower : MonoBehaviour , ObjectPoolInterface
    {
        public RTLTextMeshPro name_txt;
        public RTLTextMeshPro score_txt;
        public RTLTextMeshPro rank_txt;
        /// <summary>
        /// Pool-row overload; it displays the entry's score_1.
        /// </summary>
        public void Show(LeaderBord.LeagueLeaderBord _user,int _rank)
        {
            gameObject.SetActive(true);
            name_txt.text = _user.user.username;
      
            score_txt.text = _user.score_1.ToString();
            rank_txt.text = _rank.ToString();
        }
        public void Show(string _user, int _score, int _rank)
        {
            gameObject.SetActive(true);
            name_txt.text = _user;
            score_txt.text = _score.ToString();
            rank_txt.text = _rank.ToString();
        }
        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
