/*
 * Signs the device in as a guest when no token is stored, and hands the returned access token to
 * GameCenter, which persists it.
 */
using System.Collections;
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class UserController : MonoBehaviour
    {
        public const string url_Guest = "auth/login/guest";
  
        [Header("-> UI")]

        public GameObject registerPanel;
        public Button bazarR_btn;
        public Button myketR_btn;

        public void Init()
        {
            if (!GameCenter.IsRegister)
            {
                StartCoroutine(Guest());
            }
        }
        /// <summary>
        /// Posts the device id and GameID with an empty token, holding GameCenter.loading true for
        /// the duration. On a successful status the GameCenter.key setter saves the token.
        /// Otherwise nothing is stored, so the next Init tries again.
        /// </summary>
        private IEnumerator Guest()
        {
            GameCenter.loading = true;
            GameCenter.ConfigUSer config = new GameCenter.ConfigUSer()
            {
                device_id = SystemInfo.deviceUniqueIdentifier,
                game_id = GameCenter.GameID
            };
            Post post = new Post();
            yield return post.Send(GameCenter.url_Main + url_Guest, JsonConvert.SerializeObject(config),"");
            GameCenter.Root root = JsonConvert.DeserializeObject<GameCenter.Root>(post.result);
            print(root.status);
            if (root.status == "successful")
            {
                GameCenter.key = root.data.access_token;
            }
            GameCenter.loading = false;
        }


}
}
