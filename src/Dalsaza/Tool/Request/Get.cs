using System.Collections;
using Dalsaza.system.Server;
using UnityEngine;
using UnityEngine.Networking;

namespace Dalsaza.Tool.Request
{
    /// <summary>
    /// A GET to the game center; result is the body of the answer (empty when none came).
    /// </summary>
    public class Get
    {
        public string result;

        public IEnumerator Send(string _url, string _key)
        {
            // UnityWebRequest.Get comes with a DownloadHandlerBuffer.
            using (UnityWebRequest request = UnityWebRequest.Get(_url))
            {
                request.SetRequestHeader(GameCenter.ContentType, GameCenter.ApplicationJson);
                if (!string.IsNullOrEmpty(_key))
                    request.SetRequestHeader(GameCenter.AuthorizationUser, _key);

                yield return request.SendWebRequest();

                if (request.result != UnityWebRequest.Result.Success)
                    Debug.LogError("GET " + _url + " : " + request.error);
                result = request.downloadHandler.text;
            }
        }
    }
}
