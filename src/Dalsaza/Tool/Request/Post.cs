/*
 * Sends a JSON body to a game-center URL as a coroutine, using the verb in method, and keeps the
 * answer's body in result; Put only swaps the verb.
 */
using System.Collections;
using System.Text;
using Dalsaza.system.Server;
using UnityEngine;
using UnityEngine.Networking;

namespace Dalsaza.Tool.Request
{
    /// <summary>
    /// A POST of a JSON body to the game center; result is the body of the answer (empty when none
    /// came).
    /// </summary>
    public class Post
    {
        public string result;
        protected string method = GameCenter.PostString;

        public IEnumerator Send(string _url, string _json, string _key)
        {
            using (UnityWebRequest request = new UnityWebRequest(_url, method))
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(_json));
                // The constructor above adds no download handler; without this one, reading the
                // body below would fail.
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader(GameCenter.ContentType, GameCenter.ApplicationJson);
                if (!string.IsNullOrEmpty(_key))
                    request.SetRequestHeader(GameCenter.AuthorizationUser, _key);

                // result is set only after this resumes, so callers must let the coroutine finish
                // before reading it.
                yield return request.SendWebRequest();

                // A failure is only logged; result still takes whatever body came.
                if (request.result != UnityWebRequest.Result.Success)
                    Debug.LogError(method + " " + _url + " : " + request.error);
                result = request.downloadHandler.text;
            }
        }
    }
}
