using Dalsaza.system.Server;

namespace Dalsaza.Tool.Request
{
    /// <summary>
    /// A PUT of a JSON body to the game center, sent as Post sends it.
    /// </summary>
    public class Put : Post
    {
        public Put()
        {
            method = GameCenter.PutString;
        }
    }
}
